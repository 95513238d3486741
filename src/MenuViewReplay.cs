/*
 * Replay screen for the active level. InitView sets Master.Replay, starts replay 0 and shows the
 * camera label. The buttons restart the replay, pause it, cycle the camera, or start replays 0–4.
 * Back stops playback, clears the flag, freezes time and opens the Win or End view depending on
 * the game state. Update moves a progress thumb across the screen.
 */
using UnityEngine;

// MenuView for shower replay
public class MenuViewReplay : MenuView
{
	public UILabel CameraTitle;
	public Transform ThumbReplay;
	public GameObject BtnRecStart;
	public GameObject BtnRecStop;

	bool recording;


	UIRoot mRoot;

	public override void InitView()
	{
		base.InitView();
		mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
		recording = false;
		BtnRecStart.SetActive(false);
		BtnRecStop.SetActive(false);

		Master.Replay = true;
		Level.ActiveLevel.InitReplay(0);
		Level.ActiveLevel.StartReplay();
		ShowCameraTitle();
	}

	void ShowCameraTitle()
	{
		CameraTitle.text = Localization.Get("camera_" + Level.ActiveLevel.CameraView);
	}

	public void Back()
	{
		Level.ActiveLevel.StopReplay();
		Master.Replay = false;
		// Time stays frozen while the Win or End view is shown.
		Time.timeScale = 0;
		if(Master.GameState == eGameState.WIN)
			MenuMaster.instance.LoadView("Win");
		else
			MenuMaster.instance.LoadView("End");
	}

	public void Restart()
	{
		Level.ActiveLevel.InitReplay(0);
		Level.ActiveLevel.StartReplay();
	}

	public void PlayPause()
	{
		Level.ActiveLevel.PlayPauseReplay();
	}

	public void View()
	{
		Level.ActiveLevel.NextReplayCamera();
		ShowCameraTitle();
	}

    /// <summary>
    /// Each replay_playN button starts the replay at index N−1.
    /// </summary>
    public void replay_play1Click()
    {
        Level.ActiveLevel.InitReplay(0);
        Level.ActiveLevel.StartReplay();
    }

    public void replay_play2Click()
    {
        Level.ActiveLevel.InitReplay(1);
        Level.ActiveLevel.StartReplay();
    }

    public void replay_play3Click()
    {
        Level.ActiveLevel.InitReplay(2);
        Level.ActiveLevel.StartReplay();
    }

    public void replay_play4Click()
    {
        Level.ActiveLevel.InitReplay(3);
        Level.ActiveLevel.StartReplay();
    }

    public void replay_play5Click()
    {
        Level.ActiveLevel.InitReplay(4);
        Level.ActiveLevel.StartReplay();
    }

	void Update()
	{
		// update replay thumb
		if(!NetworkMain.IsClient)
		{
			// Converts the screen width into UI units: with a root scale of 0.002 and a 16:9
			// screen, 1/0.002·2·1.778 ≈ 1778.
			float scrollWidth = 1f / mRoot.transform.localScale.x * 2f * Screen.width / Screen.height;

			// The float cast avoids integer division. This assumes the active level is a
			// Level_Replay.
			float percent = (float)((Level_Replay)Level.ActiveLevel).replayIndex / ((Level_Replay)Level.ActiveLevel).ReplayFrameCount;
			// This keeps a 24-unit margin on each side: at 0% x ≈ −865, at 100% x ≈ +865.
			ThumbReplay.localPosition = new Vector3(
				-scrollWidth/2f + 24f + (scrollWidth - 48f) * percent,
				ThumbReplay.localPosition.y,
				ThumbReplay.localPosition.z);
		}
	}

	public void RecStart()
	{
	}

	public void RecStop()
	{
	}
}
