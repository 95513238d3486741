/*
 * Each instance stores itself in a static field on Awake, so the most recently woken one is the
 * one other code reads for rudder and tilt calibration; its setters also change the state
 * manager's vertical flag and unpause the game.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
	public static InputManager ActiveInputManager;
	public float Rudder;
	/// <summary>
	/// Device tilt taken as level by the last calibration.
	/// </summary>
	public Vector3 Calibration;

	void Awake()
	{
		ActiveInputManager = this;
	}

	public void setRudder(float value)
	{
		Rudder = value;
	}

	public void SetVertical(bool value)
	{
		StateManager.ActiveStateManager.Vertical = value;
	}

	public void SetCalibration()
	{
		Calibration = Input.acceleration;
	}

	public void SetResumed()
	{
		Master.Paused = false;
		Time.timeScale = 1f;
	}
}
