/*
 * Replay controls for a remote device: each button sends the matching replay command through
 * RNetworkManager instead of driving the local level.
 */
using UnityEngine;

// MenuView for shower replay that controls another replay (via UNET)
public class MenuViewReplayRemote : MenuView
{
	public UITexture Background;
	public override void InitView()
	{
		base.InitView();
		Background.mainTexture = Master.LoadingTexture;
	}

	public void Back()
	{
		RNetworkManager.instance.ReplayBackServer();
	}

	public void Restart()
	{
		RNetworkManager.instance.ReplayRestartServer();
	}

	public void PlayPause()
	{
		RNetworkManager.instance.ReplayPlayPauseServer();
	}

	public void View()
	{
		RNetworkManager.instance.ReplayViewServer();
	}
}
