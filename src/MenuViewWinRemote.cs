/*
 * Shows the results screen in remote-controlled sessions. It displays the stored loading texture,
 * hands Home and Replay to the network manager, and has Restart reload the current scene at normal
 * speed.
 */
using UnityEngine;

public class MenuViewWinRemote : MenuView {

	public UITexture Background;

	public override void InitView() {
		
		base.InitView();

		Background.mainTexture = Master.LoadingTexture;
	}

	public void Home() {

		RNetworkManager.instance.LoadNetworkMenuServer ();
		
		Master.ActiveMenu = string.Empty;
		MenuUtils.StartActivityIndicator();

		Application.LoadLevel("menu");

	}

	public void Restart() {

		Time.timeScale = 1f;
		Application.LoadLevel(Application.loadedLevelName);
		
	}

	public void Replay() {

		RNetworkManager.instance.LoadReplayServer();

	}
}
