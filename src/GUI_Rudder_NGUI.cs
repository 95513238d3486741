/*
 * Eases the shared rudder input toward -1 or 1 while a Rewired rudder button is held, and
 * otherwise toward targetValue. NGUI presses raise targetValue by Value, and releases lower it
 * again.
 */
using Rewired;
using UnityEngine;

public class GUI_Rudder_NGUI : MonoBehaviour
{
	/// <summary>
	/// Static, so every instance adds into the same target. Each Start resets it to 0.
	/// </summary>
	static protected float targetValue = 0;
	
	private int playerId;
	private Player player;
	public float Value = 1f;
    
    private void Awake()
	{
		player = ReInput.players.GetPlayer(playerId);
	}

	private void Start()
	{
		targetValue = 0;
	}
    
	// Update is called once per frame
	void Update ()
	{
		if (Master.Paused)
			return;

		if (player.GetButton("Left Rudder") || player.GetButton("Right Rudder"))
		{
            if (player.GetButton("Left Rudder"))
            {
                // Lerp with Time.deltaTime closes a fraction of the remaining gap each frame, for
                // example about 1/60 at 60 fps.
                InputManager.ActiveInputManager.setRudder(Mathf.Lerp(InputManager.ActiveInputManager.Rudder, -1f, Time.deltaTime));
            }
            else if (player.GetButton("Right Rudder"))
            {
                InputManager.ActiveInputManager.setRudder(Mathf.Lerp(InputManager.ActiveInputManager.Rudder, 1f, Time.deltaTime));
            }
		}
		else
		{
			InputManager.ActiveInputManager.setRudder(Mathf.Lerp(InputManager.ActiveInputManager.Rudder, targetValue, Time.deltaTime));
		}
	}
    
	public void OnPress (bool val) 
	{
		if (val) 
		{
			targetValue += Value;
		}
		else
		{
			targetValue -= Value;
		}
	}
}
