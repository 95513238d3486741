/*
 * Remote-control client screen: it starts the client search, and Update waits for a server IP,
 * then goes to Home a second later.
 */
using UnityEngine;

// MenuView for remote control client
public class MenuViewRemote : MenuView
{
	public UILabel LblText;
	bool connected;
	public override void InitView()
	{
		base.InitView();
		connected = false;
		RNetworkManager.instance.RStartClient();
		LblText.text = string.Format(Localization.Get("serversearch"), Network.player.ipAddress) + "\n\n" + Localization.Get("networkhelp");
	}

	public void Back()
	{
		RNetworkManager.instance.RStopClient();
		// Cancels a pending delayed Home so it cannot override the Settings view.
		CancelInvoke("Home");
		MenuMaster.instance.LoadView("Settings");
	}

	/// <summary>
	/// The connected flag ensures the label update and the delayed Home call happen only once per
	/// connection.
	/// </summary>
	void Update()
	{
		if(!string.IsNullOrEmpty(RNetworkManager.instance.ServerIP) && !connected)
		{
			connected = true;
			LblText.text = string.Format(Localization.Get("connectedto"), RNetworkManager.instance.ServerIP);
			Invoke("Home", 1.0f);
		}
	}

	public void Home()
	{ MenuMaster.instance.LoadView("Home"); }
}
