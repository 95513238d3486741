/*
 * Extends ObjectFrame with public aircraft fields only: control axes, power, gear, flaps, and wing
 * and engine angles. It has no behavior of its own.
 */
using UnityEngine;

public class ObjectFrameAircraft : ObjectFrame
{
    public eAereoState StatoAereo;
    public float AsseH;
    public float AsseV;
    public float Potenza;
    public float Airbrake;
    public float Altitude;
    public bool Vertical;
    public float JATOPower;
    public bool HookVisible;
    public bool RefuelVisible;
    public eGearState GearState;
    public bool Agganciato;
    public float EnginesAngle;
    public float WingsAngle;
    public float Flaps;
}
