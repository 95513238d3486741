using UnityEngine;

// MenuView used when preferences are reset
public class MenuViewReset : MenuView
{
	public void Back()
	{
		MenuMaster.instance.LoadView("Settings");
	}

	public void Reset()
	{
		// Settings view is reloaded after the reset so it shows the reset values.
		Master.ResetPrefs();
		MenuMaster.instance.LoadView("Settings");
	}
}
