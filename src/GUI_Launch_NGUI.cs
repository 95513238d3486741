/*
 * Lets the Rewired "Catapult" button press this object's NGUI button by sending OnClick to the
 * child UIButton. This is skipped while the game is paused or while the control manager has its
 * controls disabled.
 */
using Rewired;
using UnityEngine;

public class GUI_Launch_NGUI : MonoBehaviour
{
	private SingleControlManager control_switch;

    private int playerId;
    private Player player;

    private void Awake()
    {
        player = ReInput.players.GetPlayer(playerId);

        control_switch = this.gameObject.GetComponent<SingleControlManager>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Master.Paused)
            return;

        if (player.GetButtonDown("Catapult") && control_switch.ControlsDisabled == false)
            control_switch.GetComponentInChildren<UIButton>().SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
