/*
 * Drives the results screen shown after a level ends. InitView restores normal time, resets the
 * timer and enables Next only when the play box has a following ID. Update then waits two seconds,
 * calls activate to fill in the summary, fades the panel in over one second, and finally disables
 * itself and requests an ad. activate builds different texts for challenges, missions, tutorials,
 * one specific box ID and all other boxes. Home, Restart, Next and Replay each log an analytics
 * event, and all four do nothing while remote controlled.
 */
using UnityEngine;

public class MenuViewWin : MenuView {

	public GameObject SummaryGo;
	public UIPanel SummaryPanel;
	public GameObject MissionResult;
	public GameObject ChallengeResult;
	public UIButton BtnNext;

	public UILabel FullTitleAndNumber;

	public ChallengerResultManager challengerResultManager;
	public UILabelWriter challengerTitle;
	public UILabelWriter challengerResultDesc;
	public UILabelWriter challengerResult;
	public UILabelWriter totalStars;

	public UILabel missionTitle;
	public UILabelWriter briefingText;
	public MenuWeatherManager menuWeatherManager;

	protected float timeElapsed = 0;
	protected bool activated = false;

	public override void InitView() {

		base.InitView();

		Time.timeScale = 1;

		timeElapsed = 0;

		if (string.IsNullOrEmpty(Master.SelectedPlayBox.nextID))
		{ 
			BtnNext.isEnabled=false;
		}
		else
		{
			BtnNext.isEnabled=true;
		}
		// If the summary is already up, for example after Replay has activated it, it is shown at
		// full opacity right away and the timed fade is skipped.
		if (SummaryGo.activeSelf) {
			SummaryPanel.alpha=1;
			enabled = false;
		}
	}

	void Update ()
	{
		// The timeline runs as a wait from 0 to 2 s, then a fade from 2 to 3 s with alpha set to
		// elapsed minus 2 (2.4 s gives 0.4). From 3 s onward alpha is 1 and the component disables
		// itself, so this last branch and its ad run once per enable.
		if (timeElapsed < 2f) {
			timeElapsed += Time.deltaTime;
		} else if (timeElapsed < 3f) {
			if (!activated) {
				activate();
			}

			timeElapsed += Time.deltaTime;
			SummaryPanel.alpha = Mathf.Min(1f, timeElapsed - 2f);
		} else {
			SummaryPanel.alpha = 1f;
			enabled = false;

			AdController.Instance.ShowInterstitial("game_end_old");


		}
	}

	void activate()
	{
		// An already active summary means the texts were filled before, so they are not rebuilt by
		// a second call from Update or Replay.
		if (SummaryGo.activeSelf) return;

		activated = true;

		SummaryGo.SetActive(true);

		SummaryPanel.gameObject.SetActive(true);

		if (Master.SelectedPlayBox.playBoxType== PlayBox.PlayBoxType.Challenge) {

			ChallengeResult.SetActive (true);
			MissionResult.SetActive (false);

			string baseStringCode="challenge_result_";
			// The description key uses the medal checks without arguments, while the title key
			// tests this run's score. A suffix for the record status is added afterwards.
			if (Master.SelectedPlayBox.hasGold ())
				baseStringCode+="gold";
			else if (Master.SelectedPlayBox.hasSilver ())
				baseStringCode+="silver";
			else if (Master.SelectedPlayBox.hasBronze ())
				baseStringCode+="bronze";
			else
				baseStringCode+="fail";

			string baseStringUlitimeTitle="challenge_result_";
			if (Master.SelectedPlayBox.hasGold(Master.SelectedPlayBox.score))
				baseStringUlitimeTitle+="gold_title";
			else if (Master.SelectedPlayBox.hasSilver (Master.SelectedPlayBox.score))
				baseStringUlitimeTitle+="silver_title";
			else if (Master.SelectedPlayBox.hasBronze(Master.SelectedPlayBox.score))
				baseStringUlitimeTitle+="bronze_title";
			else
				baseStringUlitimeTitle+="fail_title";




			// A record of 0 counts as no previous result. Otherwise a positive compareValue means
			// this score beats the record, which also adds _newrecord to the title key. For
			// example, a silver run that beats the record gives challenge_result_silver_newrecord.
			if (Master.SelectedPlayBox.record==0)
			{
				baseStringCode+="_first";
			}
			else if (Master.SelectedPlayBox.compareValue(Master.SelectedPlayBox.score,Master.SelectedPlayBox.record)>0)  
			{
				baseStringCode+="_newrecord";
				baseStringUlitimeTitle+="_newrecord";
				
			}
			else
				baseStringCode+="_norecord";

			challengerTitle.setText(Master.SelectedPlayBox.TitleAndNumber,true);

			challengerResult.setText(Master.SelectedPlayBox.formatValue(Master.SelectedPlayBox.score)+"\n"+Localization.Get(baseStringUlitimeTitle),true);
			challengerResultDesc.setText(Localization.Get(baseStringCode)+ getNewThrophyString(),true);


			challengerResultManager.init(Master.SelectedPlayBox,true);


			// LoadRecord runs after the record comparison and the result manager init, so both of
			// them saw the record as it was before this reload.
			Master.SelectedPlayBox.LoadRecord();

			totalStars.setText(string.Format("{0}/{1}",PlayBox.GetTotalStars(),360),true);
		
		}
		else if (Master.SelectedPlayBox.playBoxType==PlayBox.PlayBoxType.Mission) {

			string baseStringCode="mission_result_success";

				
			// Missions use the challenge result layout rather than MissionResult.
			ChallengeResult.SetActive (true);
			MissionResult.SetActive (false);


			FullTitleAndNumber.text = "[b]DEBRIEFING[/b] "+Master.SelectedPlayBox.FullTitleAndNumber;

			string missionDescription=string.Empty;

			challengerTitle.setText(Master.SelectedPlayBox.TitleAndNumber,true);

			challengerResult.setText(Master.SelectedPlayBox.formatValue(Master.SelectedPlayBox.score)+"\n"+ Localization.Get(baseStringCode),true);

			challengerResultManager.init(Master.SelectedPlayBox,true);

			Master.SelectedPlayBox.LoadRecord();

			// Unlike the challenge text, these mission stats read record after LoadRecord, so they
			// show the reloaded value.
			missionDescription=string.Format (Localization.Get("mission_stats"),Master.SelectedPlayBox.formatValue(Master.SelectedPlayBox.score),Master.SelectedPlayBox.formatValue(Master.SelectedPlayBox.record));

			challengerResultDesc.setText(missionDescription + getNewThrophyString(),true);

			missionTitle.text=Localization.Get(baseStringCode);

			menuWeatherManager.initFromWeatherCondition(Master.SelectedPlayBox.weather,false);

			totalStars.setText(string.Format("{0}/{1}",PlayBox.GetTotalStars(),360),true);

		}
		else if (Master.SelectedPlayBox.playBoxType==PlayBox.PlayBoxType.Tutorials)
		{
			
			string baseStringCode="mission_result_success";

			
			ChallengeResult.SetActive (false);
			MissionResult.SetActive (true);
			
			FullTitleAndNumber.text = "[b]DEBRIEFING[/b] "+Master.SelectedPlayBox.FullTitleAndNumber;

			missionTitle.text=Localization.Get(baseStringCode);


			briefingText.setText(Master.SelectedPlayBox.BoxDescription,false);

			menuWeatherManager.initFromWeatherCondition(Master.SelectedPlayBox.weather,false);
		}
        else if (Master.SelectedPlayBox.ID == "0604")
        {

            // This ID is only checked after the type checks, so a box of type Challenge, Mission
            // or Tutorials with this ID takes those branches instead.
            string baseStringCode = "mission_result_success";


            ChallengeResult.SetActive(false);
            MissionResult.SetActive(true);

            FullTitleAndNumber.text = "[b]DEBRIEFING[/b] " + Master.SelectedPlayBox.FullTitleAndNumber;

            missionTitle.text = Localization.Get(baseStringCode);


            // The distance is the flight plan total times 0.54, the time is LevelTime divided by
            // 60, and all numbers are formatted with Master.AppCulture.
            string missionDescription=string.Format(Master.AppCulture,Localization.Get("missionofweek_result_success"),RW_Main.FlightPlan.TotalDistance * 0.54f, Level.ActiveLevel.LevelTime / 60f,Level.ActiveLevel.Score);

            briefingText.setText(missionDescription,false);

            if (Master.WeatherEngine == "random")
            {
               
                menuWeatherManager.initRandom(false);
            }
            else
                menuWeatherManager.initFromWeatherCondition(Master.SelectedPlayBox.weather, false);
        }
        else
        {

			string baseStringCode="mission_result_success";
			
			
			ChallengeResult.SetActive (false);
			MissionResult.SetActive (true);
			
			FullTitleAndNumber.text = "[b]DEBRIEFING[/b] "+Master.SelectedPlayBox.FullTitleAndNumber;
			
			missionTitle.text=Localization.Get(baseStringCode);
			
			

			briefingText.setText(Master.SelectedPlayBox.BoxDescription,false);

            if (Master.WeatherEngine == "random")
            {

                menuWeatherManager.initRandom(false);
            }
            else
                menuWeatherManager.initFromWeatherCondition(Master.SelectedPlayBox.weather, false);
        }

	}

	/// <summary>
	/// Returns the new medal description when PlayBox holds any unlocked achievements, and an empty
	/// string otherwise, so callers can append it unconditionally.
	/// </summary>
	public string getNewThrophyString()
	{

		if (PlayBox.AchievementsUnlocked.Count >0)
			return string.Format( Localization.Get("result_newtrophy"),PlayBox.GetMedalDescription());
		else
			return string.Empty;
	}

	public void Home() {
		if (Master.RemoteControlled)
			return;
		RAnalytics.DesignEvents("PLAY","ResultsMenu",Master.GetGAMissionType(),Master.GetGAMissionID()+"_Menu");
		// The menu change runs inside the ad callback, so nothing happens until ShowInterstitial
		// invokes it.
		AdController.Instance.ShowInterstitial("game_end",()=>{

			// Leaving scene6 opens the flight simulator menu, and any other scene opens the career
			// menu. SelectedPlayBox is cleared only after its sceneName has been read.
			if (Master.SelectedPlayBox.sceneName=="scene6")
				Master.ActiveMenu="FlightSimulator";
			else

				Master.ActiveMenu = "Career";
			Master.SelectedPlayBox = null;
			MenuMaster.PlaySceneLevel("menu");
			
		});


     

	}

	public void Restart() {
		if (Master.RemoteControlled)
			return;
		RAnalytics.DesignEvents("PLAY","ResultsRestart",Master.GetGAMissionType(),Master.GetGAMissionID()+"_Retry");
		AdController.Instance.ShowInterstitial("game_end",()=>{
			
			
			// Before reloading the same scene, this frees unused assets, restores normal time,
			// picks a new random aircraft if the box asks for one, and recalibrates input.
			Resources.UnloadUnusedAssets();
			Time.timeScale = 1f;

			if (Master.SelectedPlayBox.randomAircraft)
				Master.Aircraft=Master.GetRandomAircraft();

			InputManager.ActiveInputManager.SetCalibration();


			MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);


		});

     
	}

	public void Next() {
		if (Master.RemoteControlled)
			return;
		RAnalytics.DesignEvents("PLAY","ResultsNext",Master.GetGAMissionType(),Master.GetGAMissionID()+"_Next");
		AdController.Instance.ShowInterstitial("game_end",()=>{

			Time.timeScale = 1f;
			
			Level.ActiveLevel.LoadNextLevel();
			
		});


    }


	public void Replay() {
		if (Master.RemoteControlled)
			return;

		RAnalytics.DesignEvents("PLAY","ResultsReplay",Master.GetGAMissionType(),Master.GetGAMissionID()+"_Replay");

		// Fills in and shows the summary immediately, so it is already complete when the replay
		// view opens.
		activate ();
		SummaryPanel.alpha = 1f;
		MenuMaster.instance.LoadView("Replay");
		
	}
}
