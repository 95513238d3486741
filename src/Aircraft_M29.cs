/*
 * After the base call, SetFlaps sorts the flap value into five bands: below 5, 5–12.5, 12.5–20,
 * 20–32.5, and 32.5 up. Each band sets StallSpeed, from 80 down to 72, and sets
 * CoefficienteAerodinamica to MaxPower/MaxSpeed² scaled by 1 to 1.3.
 */
using UnityEngine;

public class Aircraft_M29 : Aircraft
{
    public override void SetFlaps(float Value)
    {
        base.SetFlaps(Value);
        if (Value < 5)
        {
            StallSpeed = 80f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed);
        }
        else if (Value >= 5 && Value < 12.5)
        {
            StallSpeed = 78f;
            // Example: MaxPower 200, MaxSpeed 10 and Value 8 give 2 × 1.05 = 2.1.
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.05f;
        }
        else if (Value >= 12.5 && Value < 20)
        {
            StallSpeed = 76f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.1f;
        }
        else if (Value >= 20 && Value < 32.5)
        {
            StallSpeed = 74f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.2f;
        }
        else if (Value >= 32.5)
        {
            StallSpeed = 72f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.3f;
        }
    }
}
