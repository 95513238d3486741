/*
 * Pause menu for a remotely controlled game: Resume and Calibrate go to the active input manager,
 * Exit ends the network client, and Restart reloads the level.
 */
using UnityEngine;

// MenuView for pause in remote controlled game
public class MenuViewPauseRemote : MenuView
{
	public UIButton GoRestart;
	public UITexture Background;
	public override void InitView()
	{
		base.InitView();
		Background.mainTexture = Master.LoadingTexture;
		// Restart is disabled only in competition play once 10 seconds have passed; at 12 seconds
		// it is greyed out.
		GoRestart.isEnabled = Master.SelectedPlayBox.playBoxType != PlayBox.PlayBoxType.Competition || StateManager.ActiveStateManager.LevelTime < 10f;
	}


	public void Resume()
	{
		InputManager.ActiveInputManager.SetResumed();
	}

	public void Exit()
	{
		RNetworkManager.instance.EndClient();
	}

	public void Restart()
	{
		// Restores normal time speed before the level is reloaded.
		Time.timeScale = 1.0f;
		if(Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Competition)
			MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
		else
			Application.LoadLevel(Application.loadedLevelName);
	}

	public void Calibrate()
	{
		InputManager.ActiveInputManager.SetCalibration();
		Resume();
	}
}
