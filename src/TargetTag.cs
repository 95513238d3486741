using UnityEngine;

public class TargetTag : MonoBehaviour
{
	public string Name = string.Empty;
	/// <summary>
	/// Metres within which the target counts as reached.
	/// </summary>
	public float OnDistance = 500f;
	public bool IsAirTarget;
}
