using UnityEngine;

/// <summary>
/// Remote-controlled briefing; it only resumes input and never starts the mission itself.
/// </summary>
public class MenuViewStartRemote : MenuView {

	public UITexture Background;

	public override void InitView ()
	{
		base.InitView ();
	}

	void endblur()
	{
		Master.LoadingTexture = Background.mainTexture;
	}

	/// <summary>
	/// One-shot guard so calibration and resume run only once.
	/// </summary>
	private bool started = false;
	public void StartLevel()
	{
		if (!started)
		{
			started = true;

			InputManager.ActiveInputManager.SetCalibration();
			InputManager.ActiveInputManager.SetResumed();
		}

	}

	/// <summary>
	/// Once started, the device's back key pauses the level and opens the remote pause.
	/// </summary>
	void Update()
	{
		if (started && Input.GetKeyDown(KeyCode.Escape))
		{
			Master.Paused = true;
			Time.timeScale = 0f;
			MenuMaster.instance.LoadView("PauseRemote");
		}
	}
}
