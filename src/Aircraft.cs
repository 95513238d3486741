using UnityEngine;

/// <summary>
/// Base aircraft. While playing, speed follows engine power against drag, where drag is
/// CoefficienteAerodinamica times speed squared; the aircraft flies along its heading and pitch,
/// which the rudder and the device tilt steer.
/// </summary>
public class Aircraft : MonoBehaviour
{
	public float MaxPower = 200f;
	public float MaxSpeed = 100f;
	public float StallSpeed;
	public float CoefficienteAerodinamica;
	public float SpeedFactorH = 1f;
	public float SpeedFactorV = 1f;
	public float Flaps;
	public float WingsAngle;
	public eGearState WingsState = eGearState.UP;
	public bool AileronRudder;

	/// <summary>
	/// Throttle, 0 to 1.
	/// </summary>
	public float Power = 1f;
	public float Speed;

	public GameObject goAudioFlaps;
	public GameObject goAileronLeft;
	public GameObject goAileronRight;
	public EngineManager[] goEngineManager = new EngineManager[0];

	protected virtual void Awake()
	{
		// Stall speed and drag come from the flap setting from the start.
		SetFlaps(Flaps);
	}

	public virtual void SetFlaps(float Value)
	{
		Flaps = Value;
	}

	public void SetWings(float angle)
	{
		WingsAngle = angle;
	}

	public virtual void AnimWingsDown()
	{
	}

	public virtual void AnimWingsUp()
	{
	}

	protected virtual void FixedUpdate()
	{
		if (Master.GameState != eGameState.PLAYING || Master.Replay)
			return;

		// Broken engines give no power; an aircraft without engine managers has full power.
		int running = 0;
		foreach (EngineManager engine in goEngineManager)
			if (engine.Running)
				running++;
		float power = Power * MaxPower * (goEngineManager.Length == 0 ? 1f : (float)running / goEngineManager.Length);

		// Rates: full rudder turns 30 degrees a second and each unit of tilt (y) away from the
		// calibration pitches 45 degrees a second, times SpeedFactorH and SpeedFactorV; below
		// StallSpeed the aircraft sinks 10 m/s; the vertical engine turns the power into lift instead
		// of thrust, up to 20 m/s at full power.
		InputManager input = InputManager.ActiveInputManager;
		Vector3 angles = transform.localEulerAngles;
		angles.y += input.Rudder * 30f * SpeedFactorH * Time.deltaTime;
		angles.x += (Input.acceleration - input.Calibration).y * 45f * SpeedFactorV * Time.deltaTime;
		transform.localEulerAngles = angles;

		bool vertical = StateManager.ActiveStateManager.Vertical;
		Speed = Mathf.Max(0f, Speed + ((vertical ? 0f : power) - CoefficienteAerodinamica * Speed * Speed) * Time.deltaTime);
		Vector3 position = transform.position + transform.forward * Speed * Time.deltaTime;
		if (vertical)
			position.y += power / MaxPower * 20f * Time.deltaTime;
		if (Speed < StallSpeed)
			position.y -= 10f * Time.deltaTime;
		position.y = Mathf.Max(0f, position.y);
		transform.position = position;
	}
}
