/*
 * Server screen for remote control: it starts the server if one is not running, and Back closes
 * it.
 */
using UnityEngine;

//MenuView that server remote service
public class MenuViewServer : MenuView
{
	public UILabel LblText;
	public override void InitView()
	{
		base.InitView();
		if(!NetworkMain.IsServer)
			RNetworkManager.instance.RStartServer();
		LblText.text = string.Format(Localization.Get("serverhelp"), Network.player.ipAddress) + "\n\n" + Localization.Get("networkhelp");
	}
	
	public void Back()
	{
		RNetworkManager.instance.RCloseServer();
		MenuMaster.instance.LoadView("Settings");
	}

	/// <summary>
	/// The label is rebuilt every frame. While remote controlled, it shows the connected client's
	/// IP; otherwise it shows the generic help text.
	/// </summary>
	void Update()
	{
		if(Master.RemoteControlled)
			LblText.text = string.Format(Localization.Get("serverhelp"), Network.player.ipAddress) + "\n\n" + string.Format(Localization.Get("networkhelp2"), RNetworkManager.instance.clientIP);
		else
			LblText.text = string.Format(Localization.Get("serverhelp"), Network.player.ipAddress) + "\n\n" + Localization.Get("networkhelp");
	}
}
