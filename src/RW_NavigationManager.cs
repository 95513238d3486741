using UnityEngine;

/// <summary>
/// Holds the level's targets in flight-plan order and the one currently marked on screen.
/// </summary>
public class RW_NavigationManager : MonoBehaviour
{
	public static RW_NavigationManager instance;
	public TargetTag[] Targets;
	public GUITargetMark TargetMark;
	int index;

	public TargetTag CurrentTargetTag
	{
		get { return Targets[index]; }
	}

	void Awake()
	{
		instance = this;
		RW_Main.FlightPlan.Targets = Targets;
	}

	void Start()
	{
		TargetMark.SetTargetTag(CurrentTargetTag);
	}

	/// <summary>
	/// Marks the next target of the plan, after the last the first again.
	/// </summary>
	public void NextTarget()
	{
		index = (index + 1) % Targets.Length;
		TargetMark.SetTargetTag(CurrentTargetTag);
	}
}
