using UnityEngine;

/// <summary>
/// An in-level control; while ControlsDisabled its keys do nothing.
/// </summary>
public class SingleControlManager : MonoBehaviour
{
	public bool ControlsDisabled;
}
