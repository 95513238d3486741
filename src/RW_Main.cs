using UnityEngine;

public class RW_Main
{
	public class FlightPlanData
	{
		public TargetTag[] Targets = new TargetTag[0];

		/// <summary>
		/// Kilometres from target to target along the plan.
		/// </summary>
		public float TotalDistance
		{
			get
			{
				float metres = 0f;
				for (int i = 1; i < Targets.Length; i++)
					metres += (Targets[i].transform.position - Targets[i - 1].transform.position).magnitude;
				return metres / 1000f;
			}
		}
	}

	public static FlightPlanData FlightPlan = new FlightPlanData();
}
