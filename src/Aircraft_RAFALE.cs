/*
 * SetFlaps runs the base call and then uses the flap value to pick one of five bands. StallSpeed
 * falls in steps of 4, from 74 below 5 to 58 at 32.5 and up. CoefficienteAerodinamica becomes
 * MaxPower/MaxSpeed² times 1, 1.05, 1.1, 1.2 or 1.3.
 */
using UnityEngine;

public class Aircraft_RAFALE : Aircraft {

    public override void SetFlaps(float Value)
    {
        base.SetFlaps(Value);
        if (Value < 5)
        {
            StallSpeed = 74f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed);
        }
        else if (Value >= 5 && Value < 12.5)
        {
            StallSpeed = 70f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.05f;
        }
        else if (Value >= 12.5 && Value < 20)
        {
            StallSpeed = 66f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.1f;
        }
        else if (Value >= 20 && Value < 32.5)
        {
            StallSpeed = 62f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.2f;
        }
        else if (Value >= 32.5)
        {
            StallSpeed = 58f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.3f;
        }
    }
}
