/*
 * Prepares the pre-flight briefing screen and starts the level from it. InitView sets the
 * background, shows the control-mode sliders from Master's current settings, lists saved
 * competition scores, sets up the menu weather and writes the briefing text, then requests an
 * interstitial ad. StartLevel later writes the slider values back into Master before starting the
 * mission, so whatever the user chose in between is what the level runs with. A started flag makes
 * StartLevel act only once per instance.
 */
using UnityEngine;
using System;
using System.Linq;

public class MenuViewStart : MenuView {

	public UITexture Background;
	public GameObject Settings;
	public GameObject Settings1;
	public UISlider SldControls;
	public UISlider SldMode;

	public UILabel FullTitleAndNumber;
	public UILabelWriter briefingText;
	public UILabel LblText1;
	public UILabel LblText2;
	public MenuWeatherManager menuWeatherManager;


	/// <summary>
	/// Plays menu music clip index 2 when the component first starts, separately from InitView.
	/// </summary>
	void Start () {

		MenuMusic.instance.PlayClip(2);
	}

	public override void InitView ()
	{

		base.InitView ();

		// Reuses a texture stored earlier by endblur when there is one; otherwise it turns on the
		// blur component on the background instead.
		if (Master.LoadingTexture != null)
		{
			Background.mainTexture = Master.LoadingTexture;
		}
		else
		{
			Background.GetComponent<ScreenBlurInGame>().enabled = true;
		}

		// The sliders are only shown outside tutorials and remote-controlled sessions, but
		// StartLevel reads them back whenever the level is not a tutorial.
		if (!Level.ActiveLevel.IsTutorial && !Master.RemoteControlled)
		{
			Settings.SetActive(true);

			// Each slider acts as a two-state switch, with 1 for full controls or simulation mode
			// and 0 for the other setting.
			SldControls.value = Master.ControlModeFull ? 1 : 0;
			SldMode.value = Master.ControlModeSimulation ? 1 : 0;
		}
		else
		{
			Settings.SetActive(false);
		}

		Settings1.SetActive(!Master.RemoteControlled && !Master.IsStandalone);
	
		


		if (Master.SelectedPlayBox.playBoxType==PlayBox.PlayBoxType.Competition) {




			int eventNumber=0;
			// Counts consecutive saved scores. Keys LandScore1 to LandScore10 are checked in order
			// and the scan stops at the first missing one, so with keys 1 to 3 present eventNumber
			// is 3 even if key 5 exists.
			for (int a=1;a<=10;a++)
			{
				if (!PlayerPrefs.HasKey("LandScore"+a.ToString())) break;
				eventNumber=a;
			}
			
			int cont=1;
			// Lists scores newest first, with the first five going to LblText1 and the rest to
			// LblText2. With eventNumber 7, events 7 down to 3 fill LblText1 and events 2 and 1
			// fill LblText2. Text is appended to whatever the labels already hold.
			for (int a=eventNumber;a>=1;a--)
			{
				int score=PlayerPrefs.GetInt("LandScore"+a.ToString(),0);
				
				if (cont>5)
					LblText2.text+=string.Format (Master.AppCulture,"{0:00}: [b]{1:#,##0}[/b] pts\n",a,score);
				else
					LblText1.text+=string.Format (Master.AppCulture,"[FFFFFF]{0:00}: [b]{1:#,##0}[/b] pts\n",a,score);
				cont++;
				
				
			}


			// A competition uses random weather regardless of the play box's own weather.
			menuWeatherManager.initRandom (false);
		}
		else if (Master.SelectedPlayBox.playBoxType==PlayBox.PlayBoxType.FreeFlight || Master.SelectedPlayBox.playBoxType== PlayBox.PlayBoxType.FlightSimulator) {


			// Free flight and simulator boxes follow the global weather engine setting, and every
			// other type uses the box's own weather condition.
			if (Master.WeatherEngine=="random") {

				menuWeatherManager.initRandom (false);
			} else
				menuWeatherManager.initFromWeatherCondition (Master.SelectedPlayBox.weather, false);
		} else
			menuWeatherManager.initFromWeatherCondition (Master.SelectedPlayBox.weather, false);
	




		// When the box names an aircraft, the title uses that aircraft from Master.Aircrafts.
		// Competitions without one show only the description, and other boxes use the currently
		// selected aircraft.
		if (!String.IsNullOrEmpty(Master.SelectedPlayBox.aircraft)) {
			AircraftItem actAircraft=Master.Aircrafts.FirstOrDefault (a => a.ID==Master.SelectedPlayBox.aircraft);
			briefingText.setText (string.Format("[b]{0} // {1}[/b]\n{2}",Master.SelectedPlayBox.Title,actAircraft.Name,Master.SelectedPlayBox.BoxDescription),true);
		}
		else
		{
			if (Master.SelectedPlayBox.playBoxType==PlayBox.PlayBoxType.Competition)
			{
				briefingText.setText (Master.SelectedPlayBox.BoxDescription,true);
			}
			else
			{
				AircraftItem actAircraft=Master.SelectedAircraftItem;
				briefingText.setText (string.Format("[b]{0} // {1}[/b]\n{2}",Master.SelectedPlayBox.Title,actAircraft.Name,Master.SelectedPlayBox.BoxDescription),true);
			}
		}
		FullTitleAndNumber.text = "[b]BRIEFING[/b] " + Master.SelectedPlayBox.FullTitleAndNumber;

		AdController.Instance.ShowInterstitial("game_start");
	}

	/// <summary>
	/// Stores the current background texture in Master.LoadingTexture, so the next InitView here
	/// skips the blur and other views can show the same image.
	/// </summary>
	void endblur()
	{
		Master.LoadingTexture = Background.mainTexture;
	}


	private bool started = false;
	public void StartLevel()
	{
		// The flag keeps repeated calls from starting the mission more than once.
		if (!started)
		{
			started = true;
			// In tutorials the control mode settings are left untouched, because their sliders are
			// hidden and were never initialised.
			if (!Level.ActiveLevel.IsTutorial)
			{
				// The exact comparison turns each slider back into a boolean, so any value short
				// of 1 counts as off.
				Master.ControlModeFull = SldControls.value == 1f;

				Master.ControlModeSimulation = SldMode.value == 1f;
			}

			// Calibration is set before the mission starts, and input is resumed only after
			// StartMission.
			InputManager.ActiveInputManager.SetCalibration();

			Level.ActiveLevel.StartMission();

			InputManager.ActiveInputManager.SetResumed();
		}
	}
}
