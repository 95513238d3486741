/*
 * After base.SetFlaps, the flap value selects one of five bands bounded at 5, 12.5, 20 and 32.5.
 * StallSpeed drops by 2 per band, from 80 to 72. CoefficienteAerodinamica is MaxPower/MaxSpeed²
 * times 1, 1.05, 1.1, 1.2 or 1.3.
 */
using UnityEngine;

public class Aircraft_SU47 : Aircraft {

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
