/*
 * Ties a vertical-engine switch to StateManager and InputManager. The switch takes the stored
 * Vertical state on Start and on each later re-enable, and the Rewired "Vert. engine" button
 * toggles it. OnSwitch pushes its Checked value to InputManager.SetVertical.
 */
using Rewired;
using UnityEngine;

public class GUI_Vertical_NGUI : MonoBehaviour
{
	private SingleControlManager_SwitchVertical control_switch;

    private int playerId;
    private Player player;

    private void Awake()
    {
        player = ReInput.players.GetPlayer(playerId);

        control_switch = this.gameObject.GetComponent<SingleControlManager_SwitchVertical>();
    }

	private void Start()
	{
		control_switch.Checked = StateManager.ActiveStateManager.Vertical;
	}

	private void OnEnable()
	{
		// OnEnable runs before Start, so this guard leaves the first enable to Start.
		if (InputManager.ActiveInputManager != null && control_switch.Inizialized == true)
		{
			control_switch.Checked = StateManager.ActiveStateManager.Vertical;
		}
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Master.Paused)
            return;

        if (player.GetButtonDown("Vert. engine"))
            control_switch.OnSwitchClick();
    }

	public void OnSwitch ()
    {
        InputManager.ActiveInputManager.SetVertical(control_switch.Checked);
    }
}
