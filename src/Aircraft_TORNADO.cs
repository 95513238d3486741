/*
 * The wings sweep between 0 and WingAngle degrees. AnimWingsUp or AnimWingsDown sets a target
 * state, the shadow material, the speed factors and an extra aerodynamic factor. FixedUpdate then
 * steps WingsAngle at 10 degrees per second until it passes the target. On arrival it snaps the
 * angle, toggles AileronRudder and calls SetFlaps(Flaps) again, which rebuilds StallSpeed and
 * CoefficienteAerodinamica with the new factor.
 */
using UnityEngine;

public class Aircraft_TORNADO : Aircraft
{
    public Material Shadow_TOR_a;
    public Material Shadow_TOR_b;
    /// <summary>
    /// This is the target for the down state: FixedUpdate lowers WingsAngle until it drops below
    /// this value, then snaps the angle to it.
    /// </summary>
    public float WingAngle = -40f;
    /// <summary>
    /// FixedUpdate steps the angle only while this flag is set.
    /// </summary>
    private bool moving;
    /// <summary>
    /// Multiplier for the flapped bands of SetFlaps: 1 after AnimWingsDown, 1.2 after AnimWingsUp.
    /// </summary>
    private float coefficienteAerodinamicaTornado = 1f;

    protected override void Awake()
    {
        base.Awake();

        SetWings(0f);
    }

    public override void SetFlaps(float Value)
    {
        base.SetFlaps(Value);
        if (Value < 5)
        {
            StallSpeed = 70f;
            // The lowest band uses the plain ratio. Only bands from 5 up also multiply by
            // coefficienteAerodinamicaTornado; for example, after AnimWingsUp the 20–32.5 band
            // gives 1.2 × 1.2 = 1.44 times the ratio.
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed);
        }
        else if (Value >= 5 && Value < 12.5)
        {
            StallSpeed = 68f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.05f * coefficienteAerodinamicaTornado;
        }
        else if (Value >= 12.5 && Value < 20)
        {
            StallSpeed = 66f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.1f * coefficienteAerodinamicaTornado;
        }
        else if (Value >= 20 && Value < 32.5)
        {
            StallSpeed = 64f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.2f * coefficienteAerodinamicaTornado;
        }
        else if (Value >= 32.5)
        {
            StallSpeed = 62f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.3f * coefficienteAerodinamicaTornado;
        }

    }

    public override void AnimWingsDown()
    {
        // Calls made outside play, or while paused, change nothing.
        if (Master.GameState == eGameState.PLAYING && Master.Paused == false)
        {
            Level.ActiveLevel.Shadow.GetComponent<Projector>().material = Shadow_TOR_b;
            // This StallSpeed holds only during the move; SetFlaps(Flaps) in FixedUpdate replaces
            // it with the band value.
            StallSpeed = 80f;
            coefficienteAerodinamicaTornado = 1f;

            SpeedFactorH = 0.9f;
            SpeedFactorV = 0.9f;

            WingsState = eGearState.TODOWN;

            goAudioFlaps.GetComponent<AudioSource>().Play();
            moving = true;
        }
    }

    public override void AnimWingsUp()
    {
        if (Master.GameState == eGameState.PLAYING && Master.Paused == false)
        {
            Level.ActiveLevel.Shadow.GetComponent<Projector>().material = Shadow_TOR_a;
            StallSpeed = 70f;
            coefficienteAerodinamicaTornado = 1.2f;

            SpeedFactorH = 0.8f;
            SpeedFactorV = 0.8f;

            WingsState = eGearState.TOUP;

            goAudioFlaps.GetComponent<AudioSource>().Play();
            moving = true;
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (moving == true)
        {
            switch (WingsState)
            {
                case eGearState.TOUP:
                    // The move ends only once the angle passes 0, so it can overshoot by one step
                    // before SetWings(0) snaps it back. From -40 the sweep takes about 4 seconds.
                    if (WingsAngle > 0f)
                    {
                        AileronRudder = false;
                        WingsState = eGearState.UP;
                        moving = false;
                        SetWings(0f);
                        // The flaps are reapplied after the new factor was set, so the coefficient
                        // reflects the wing position.
                        SetFlaps(Flaps);
                        goAudioFlaps.GetComponent<AudioSource>().Stop();
                    }
                    else
                    {
                        SetWings(WingsAngle += Time.deltaTime * 10);
                    }
                    break;
                case eGearState.TODOWN:
                    if (WingsAngle < this.WingAngle)
                    {
                        AileronRudder = true;
                        WingsState = eGearState.DOWN;
                        moving = false;
                        SetWings(this.WingAngle);
                        goAileronLeft.transform.localEulerAngles = new Vector3(0f, goAileronLeft.transform.localEulerAngles.y, goAileronLeft.transform.localEulerAngles.z);
                        goAileronRight.transform.localEulerAngles = new Vector3(0f, goAileronRight.transform.localEulerAngles.y, goAileronRight.transform.localEulerAngles.z);
                        SetFlaps(Flaps);
                        goAudioFlaps.GetComponent<AudioSource>().Stop();
                    }
                    else
                    {
                        SetWings(WingsAngle -= Time.deltaTime * 10);
                    }
                    break;
            }
        }
    }
}
