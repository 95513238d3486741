using UnityEngine;

/// <summary>
/// One step of a mission: it completes when the aircraft comes within its target's OnDistance.
/// Its message, if any, is typed out when it begins.
/// </summary>
public class LevelStep : MonoBehaviour
{
	public TargetTag Target;
	public string Message = string.Empty;
	public float MessageDuration = 5f;
	public float Points;

	public virtual void BeginStep()
	{
	}

	protected bool IsCurrent()
	{
		return Level.ActiveLevel.CurrentStep == this && Master.GameState == eGameState.PLAYING;
	}

	protected bool InRange()
	{
		return (Level.ActiveLevel.ActiveAircraft.transform.position - Target.transform.position).magnitude <= Target.OnDistance;
	}

	protected void Complete()
	{
		Level.ActiveLevel.StepCompleted(this);
	}

	protected virtual void FixedUpdate()
	{
		if (IsCurrent() && InRange())
			Complete();
	}
}
