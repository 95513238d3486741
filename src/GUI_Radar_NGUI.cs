/*
 * Lets the Rewired "Change target" button click the child UIButton through SendMessage. This is
 * skipped while paused or while the SingleControlManager_Button has its controls disabled.
 * playerId is never set, so player 0 is used.
 */
using Rewired;
using UnityEngine;

public class GUI_Radar_NGUI : MonoBehaviour
{
	private SingleControlManager_Button control_switch;

    private int playerId;
    private Player player;

    private void Awake()
    {
        player = ReInput.players.GetPlayer(playerId);

        control_switch = this.gameObject.GetComponent<SingleControlManager_Button>();
    }

	// Update is called once per frame
	void Update ()
    {
        if (Master.Paused)
            return;

        if (player.GetButtonDown("Change target") && control_switch.ControlsDisabled == false)
            control_switch.GetComponentInChildren<UIButton>().SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
