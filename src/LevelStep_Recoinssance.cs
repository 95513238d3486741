using UnityEngine;

/// <summary>
/// Recon step: the aircraft must stay within its target's OnDistance for 10 seconds in all; the
/// time bar shows while the step runs.
/// </summary>
public class LevelStep_Recoinssance : LevelStep
{
	public float RecoinssanceTimeLeft = 10f;
	public GameObject TimeBar;

	public override void BeginStep()
	{
		RecoinssanceTimeLeft = 10f;
		TimeBar.SetActive(true);
	}

	protected override void FixedUpdate()
	{
		if (!IsCurrent())
			return;
		if (InRange())
			RecoinssanceTimeLeft = Mathf.Max(0f, RecoinssanceTimeLeft - Time.deltaTime);
		if (RecoinssanceTimeLeft <= 0f)
		{
			TimeBar.SetActive(false);
			Complete();
		}
	}
}
