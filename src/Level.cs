using UnityEngine;

/// <summary>
/// Runs the mission of the loaded level: its steps in order; when the last one completes the
/// level is won.
/// </summary>
public class Level : MonoBehaviour
{
	public static Level ActiveLevel;

	public enum CameraViewType { Cockpit, SeatBirdAero, Chase }

	public CameraViewType CameraView = CameraViewType.Chase;
	public GameObject CockpitCamera;
	public GameObject MainCamera;
	public GameObject Shadow;
	public Aircraft ActiveAircraft;
	public LevelStep[] Steps;
	/// <summary>
	/// Types out the message of each step as it begins.
	/// </summary>
	public MenuMessage Message;

	public LevelStep CurrentStep;
	public float LevelTime;
	public float Score;
	int stepIndex;

	public bool IsTutorial
	{
		get { return Master.SelectedPlayBox != null && Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Tutorials; }
	}

	protected virtual void Awake()
	{
		ActiveLevel = this;
		Master.GameState = eGameState.NONE;
	}

	public void StartMission()
	{
		Master.GameState = eGameState.PLAYING;
		LevelTime = 0f;
		Score = 0f;
		PlayBox.AchievementsUnlocked.Clear();
		BeginStep(0);
	}

	void BeginStep(int index)
	{
		stepIndex = index;
		CurrentStep = Steps[index];
		CurrentStep.BeginStep();
		if (!string.IsNullOrEmpty(CurrentStep.Message))
			Message.DisplayMessage(Localization.Get(CurrentStep.Message), CurrentStep.MessageDuration);
	}

	public void StepCompleted(LevelStep step)
	{
		Score += step.Points;
		if (stepIndex + 1 < Steps.Length)
			BeginStep(stepIndex + 1);
		else
			Win();
	}

	/// <summary>
	/// The play box gets its score (the time where lower is better); a better one is saved as its
	/// record, a medal it did not have before joins the achievements, and a competition keeps the
	/// score as the next LandScore.
	/// </summary>
	void Win()
	{
		Master.GameState = eGameState.WIN;
		PlayBox box = Master.SelectedPlayBox;
		box.LoadRecord();
		box.score = box.lowerIsBetter ? LevelTime : Score;

		int stars = box.GetStars(box.score);
		if (stars > box.GetStars(box.record))
			PlayBox.AchievementsUnlocked.Add(Localization.Get("medal_" + stars) + " - " + box.TitleAndNumber);

		if (box.record == 0f || box.compareValue(box.score, box.record) > 0)
			PlayerPrefs.SetFloat("Record_" + box.ID, box.score);

		if (box.playBoxType == PlayBox.PlayBoxType.Competition)
		{
			int next = 1;
			while (PlayerPrefs.HasKey("LandScore" + next))
				next++;
			if (next <= 10)
				PlayerPrefs.SetInt("LandScore" + next, (int)box.score);
		}

		MenuMaster.instance.LoadView("Win");
	}

	void Start()
	{
		ApplyCameraView();
	}

	/// <summary>
	/// The cockpit camera shows the Cockpit and SeatBirdAero views, the main camera the outside one.
	/// </summary>
	protected void ApplyCameraView()
	{
		CockpitCamera.SetActive(CameraView != CameraViewType.Chase);
		MainCamera.SetActive(CameraView == CameraViewType.Chase);
	}

	protected virtual void FixedUpdate()
	{
		if (Master.GameState == eGameState.PLAYING && !Master.Paused)
			LevelTime += Time.deltaTime;
	}

	public void LoadNextLevel()
	{
		Master.SelectedPlayBox = PlayBox.PlayBoxes.Find(b => b.ID == Master.SelectedPlayBox.nextID);
		MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
	}

	public virtual void InitReplay(int part)
	{
	}

	public virtual void StartReplay()
	{
	}

	public virtual void StopReplay()
	{
	}

	public virtual void PlayPauseReplay()
	{
	}

	public virtual void NextReplayCamera()
	{
	}
}
