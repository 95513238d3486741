using UnityEngine;

/// <summary>
/// On/off switch; each click toggles it and sends OnSwitch with the new state to its object.
/// </summary>
public class SingleControlManager_SwitchVertical : SingleControlManager
{
	public bool Checked;
	public bool Inizialized;

	void Start()
	{
		Inizialized = true;
	}

	public void OnSwitchClick()
	{
		Checked = !Checked;
		SendMessage("OnSwitch", Checked, SendMessageOptions.DontRequireReceiver);
	}
}
