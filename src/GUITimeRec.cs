using UnityEngine;

// Serve per la visualizzazione del rettangolo verde nella missione di ricognizione.
public class GUITimeRec : MonoBehaviour
{
	void OnEnable ()
    {
		transform.localScale = new Vector3(0.0f, 0.015f, 1.0f);
	}

	void FixedUpdate()
	{
        // Fraction of the 10 seconds elapsed, so 4 seconds left gives 0.6. This assumes the
        // current step is a recon step, or the cast throws.
        float progress = (10f - ((LevelStep_Recoinssance)Level.ActiveLevel.CurrentStep).RecoinssanceTimeLeft) / 10f;

        // At 0.6 the bar width is 0.09. The full width is 0.15.
        transform.localScale = new Vector3(progress * 0.15f, 0.015f, 1f);
	}
}
