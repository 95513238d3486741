/*
 * Flies levels through the game's level, aircraft and menu objects and checks flight physics,
 * cockpit controls, target marks, mission steps, the briefing and result views, replays and
 * in-flight messages. Short helpers keep the checks compact: Go enters a level and starts it from
 * the briefing, Tap holds keys for one frame, At places an object relative to the aircraft, and
 * Win sets up a quick victory. Eq compares tuples by value, so many results are checked in one
 * assert.
 */
using UnityEngine;
using Xunit;
using static Xunit.Assert;

public class LevelTests : GameTest
{
	static Level L => Level.ActiveLevel;
	static Aircraft Air => L.ActiveAircraft;
	static Rewired.Player P => Rewired.ReInput.players.GetPlayer(0);
	static MenuViewStart Start => (MenuViewStart)ActiveView;
	static string Text(UILabelWriter w) => w.label.text;
	static void Eq(object a, object b) => Equal(a, b);
	static void F() => Engine.Frame();
	/// <summary>
	/// Rounds to three decimals so float results compare exactly.
	/// </summary>
	static float R(float f) => System.MathF.Round(f, 3);
	/// <summary>
	/// Offsets are from the aircraft's current position, not world coordinates.
	/// </summary>
	static void At(Component c, float x, float y, float z) => c.transform.position = Air.transform.position + new Vector3(x, y, z);

	static MenuViewStart Go(string id)
	{
		EnterLevel(id);
		Start.StartLevel();
		return Start;
	}

	/// <summary>
	/// Keys are pressed together, held for exactly one frame, then released.
	/// </summary>
	static void Tap(params string[] keys)
	{
		foreach (string k in keys) P.Press(k);
		F();
		foreach (string k in keys) P.Release(k);
	}

	// At z 1750 both steps complete: the waypoint, then the recon.
	static MenuViewWin Win(string id)
	{
		Go(id);
		// With the engine off and almost no speed, the aircraft stays where it is placed.
		Air.Power = 0f;
		Air.Speed = 1f;
		At(Air, 0f, 0f, 1750f);
		// Stops after 600 frames at most; the cast then fails if the level did not end in the win
		// view.
		for (int i = 0; i < 600 && Master.GameState == eGameState.PLAYING; i++) F();
		return (MenuViewWin)ActiveView;
	}

	[Fact]
	public void Flaps()
	{
		Go("0101");
		Run(4);
		// Precision 1 rounds both values to one decimal. Cruise settles at 100, and flaps at 40
		// slow it to 87.7 after four more seconds.
		Equal(100f, Air.Speed, 1);
		Air.SetFlaps(40f);
		Run(4);
		Equal(87.7f, Air.Speed, 1);
	}

	[Fact]
	public void Wings()
	{
		Master.Aircraft = "TORNADO";
		EnterLevel("0202");
		var a = (Aircraft_TORNADO)Air;
		var snd = a.goAudioFlaps.GetComponent<AudioSource>();
		var sh = L.Shadow.GetComponent<Projector>();
		a.AnimWingsDown();
		Start.StartLevel();
		// Wing calls made before the start and while paused must leave the wings UP.
		Master.Paused = true;
		a.AnimWingsUp();
		Master.Paused = false;
		Eq(eGearState.UP, a.WingsState);
		// The aileron is tilted so the sweep can be seen to zero its x angle while keeping y.
		a.goAileronLeft.transform.localEulerAngles = new Vector3(20f, 5f, 0f);
		a.AnimWingsDown();
		// As soon as the sweep starts, the second shadow, stall speed 80, speed factor 0.9 and the
		// flap sound all apply.
		Eq((a.Shadow_TOR_b, 80f, 0.9f, true), (sh.material, a.StallSpeed, a.SpeedFactorH, snd.isPlaying));
		Run(2);
		// Two seconds give -20 and 4.2 give the full -40, about 10 per second. Once down, the
		// sound stops, aileron rudder turns on and stall speed drops to 70.
		Equal(-20f, a.WingsAngle, 0);
		Run(2.2f);
		Eq((eGearState.DOWN, -40f, true, 70f, false), (a.WingsState, a.WingsAngle, a.AileronRudder, a.StallSpeed, snd.isPlaying));
		Eq(new Vector3(0f, 5f, 0f), a.goAileronLeft.transform.localEulerAngles);
		// Sweeping back with flaps at 10 ends UP at 0 with stall speed 68 and an aerodynamic
		// coefficient of 0.0252.
		a.SetFlaps(10f);
		a.AnimWingsUp();
		Eq((a.Shadow_TOR_a, 0.8f), (sh.material, a.SpeedFactorV));
		Run(4.2f);
		Eq((eGearState.UP, 0f, false, 68f, false, 25.2f), (a.WingsState, a.WingsAngle, a.AileronRudder, a.StallSpeed, snd.isPlaying, R(a.CoefficienteAerodinamica * 1000f)));
	}

	[Fact]
	public void Controls()
	{
		Go("0101");
		var t = Air.transform;
		Run(0.1f);
		// Height is still 0 after 0.1 s.
		Eq(0f, t.position.y);
		// stalled, right rudder: turns right and sinks
		Air.Power = 0f;
		Air.Speed = 50f;
		At(Air, 0f, 100f, 0f);
		P.Press("Right Rudder");
		Run(1);
		P.Release("Right Rudder");
		True(t.localEulerAngles.y > 10f && t.position.x > 2f);
		Equal(90f, t.position.y, 0);
		// the vertical engine lifts; tilt pitches the nose down into a dive
		StateManager.ActiveStateManager.Vertical = true;
		Air.Power = 1f;
		Run(1);
		// With the vertical engine at full power the sink is undone, and the aircraft is back at
		// 100 within a second.
		Equal(100f, t.position.y, 0);
		StateManager.ActiveStateManager.Vertical = false;
		Air.Speed = 100f;
		// Acceleration is set relative to the stored calibration, so the tilt input does not
		// depend on what the calibration holds.
		Input.acceleration = InputManager.ActiveInputManager.Calibration + Vector3.up;
		Run(0.5f);
		True(t.localEulerAngles.x > 20f && t.position.y < 95f);
	}

	[Fact]
	public void Engines()
	{
		Go("0101");
		// The fuel switch cuts speed to 70.7 within four seconds; the engine switch aimed at
		// engine 1 brings it back to 100.
		Find<SingleControlManager_SwitchVertical>("FuelSwitch").OnSwitchClick();
		Run(4);
		Equal(70.7f, Air.Speed, 1);
		Find<GUI_EngineSwitch>("EngineSwitch").engineIndex = 1;
		Find<SingleControlManager_SwitchVertical>("EngineSwitch").OnSwitchClick();
		Run(4);
		Equal(100f, Air.Speed, 1);
	}

	[Fact]
	public void Radar()
	{
		Go("0101");
		int n = 0;
		var l = Find<SingleControlManager>("Launch");
		var r = Find<SingleControlManager>("Radar");
		l.GetComponentInChildren<UIButton>().onClick.Add(() => n++);
		// Round 0 is normal, round 1 is paused and round 2 has both controls disabled. Only round
		// 0 may act, so n stays 1 and the target stays RECON after all three.
		for (int i = 0; i < 3; i++)
		{
			Master.Paused = i == 1;
			l.ControlsDisabled = r.ControlsDisabled = i == 2;
			Tap("Catapult", "Change target");
			Eq((1, "RECON", "RECON"), (n, RW_NavigationManager.instance.CurrentTargetTag.Name, Find<GUIText>("TargetID").text));
		}
	}

	[Fact]
	public void Rudder()
	{
		EnterLevel("0101");
		var st = StateManager.ActiveStateManager;
		var sw = Find<SingleControlManager_SwitchVertical>("Vertical");
		// The key flips both the switch and the state. After the state is reset, re-enabling the
		// switch resyncs it to unchecked.
		Tap("Vert. engine");
		True(sw.Checked && st.Vertical);
		st.Vertical = false;
		sw.gameObject.SetActive(false);
		sw.gameObject.SetActive(true);
		False(sw.Checked);
		var im = InputManager.ActiveInputManager;
		P.Press("Left Rudder");
		Run(2);
		P.Release("Left Rudder");
		// Held for two seconds, the rudder nears but does not reach -1, so it ramps rather than
		// jumps. The on-screen right pedal mirrors this, and releasing it brings the rudder back
		// to about 0.
		InRange(im.Rudder, -0.999f, -0.9f);
		var rr = Find<GUI_Rudder_NGUI>("RudderRight");
		rr.OnPress(true);
		Run(2);
		InRange(im.Rudder, 0.9f, 1f);
		rr.OnPress(false);
		Run(2);
		InRange(im.Rudder, -0.05f, 0.05f);
	}

	[Fact]
	public void Mark()
	{
		EnterLevel("0101");
		var p = Find<GUITargetMark>("TargetMark");
		var t = RW_NavigationManager.instance.CurrentTargetTag;
		var wp = Find<GUITexture>("Waypoint");
		var tg = Find<GUITexture>("Target");
		var d = Find<GUIText>("TargetDistance");
		// 3704 ahead reads 2.0, which matches 3704 / 1852, the metres in two nautical miles. A
		// target on screen puts the mark at the viewport centre 0.5, 0.5.
		At(t, 0f, 0f, 3704f);
		Start.StartLevel();
		F();
		Eq((true, true, "2.0", 0.5f, 0.5f), (wp.enabled, d.enabled, d.text, p.transform.position.x, p.transform.position.y));
		// A close air target swaps the waypoint icon for the target icon.
		t.IsAirTarget = true;
		At(t, 0f, 0f, 100f);
		F();
		Eq((false, true), (wp.enabled, tg.enabled));
		// off screen: above, behind-right; then from the cockpit camera
		foreach (var (x, y, z, ex, ey) in new[] { (0f, 3000f, 10f, 0.5f, 1f), (1000f, 0f, -100f, 1f, 0.5f), (0f, 0f, 3704f, 0f, 0.5f) })
		{
			// Off screen the mark is clamped to the viewport edge: top centre for above, right
			// edge for behind-right, left edge when the cockpit camera sits 5000 to the right.
			// InitCamera makes the mark use that camera, and off screen only the waypoint icon
			// shows.
			if (z > 3000f)
			{
				L.CameraView = Level.CameraViewType.Cockpit;
				L.CockpitCamera.transform.localPosition = new Vector3(5000f, 0f, 0f);
				p.InitCamera();
			}
			At(t, x, y, z);
			F();
			Eq((true, false, ex, ey), (wp.enabled, tg.enabled, R(p.transform.position.x), R(p.transform.position.y)));
		}
		// Once the game is won, both the icon and the distance hide.
		Master.GameState = eGameState.WIN;
		F();
		False(wp.enabled || d.enabled);
	}

	[Fact]
	public void Recon()
	{
		Go("0101");
		Air.Power = 0f;
		// At 1400 ahead the recon step has begun with 10 s left and an empty bar. Nearer, at 1100,
		// six seconds bring the timer to 4, and 4.1 s more end the mission in a win with 300
		// points.
		At(Air, 0f, 0f, 1400f);
		Run(1);
		var s = (LevelStep_Recoinssance)L.CurrentStep;
		var bar = s.TimeBar.transform;
		Eq((true, 10f, 0f), (s.TimeBar.activeSelf, s.RecoinssanceTimeLeft, bar.localScale.x));
		At(Air, 0f, 0f, 1100f);
		Run(6);
		Equal(4f, s.RecoinssanceTimeLeft, 1);
		Equal(0.09f, bar.localScale.x, 2);
		Run(4.1f);
		Eq((eGameState.WIN, false, 300f), (Master.GameState, s.TimeBar.activeSelf, L.Score));
	}

	[Fact]
	public void Briefing()
	{
		Master.LoadingTexture = null;
		EnterLevel("0301");
		var v = Start;
		// With no loading texture, the background uses the in-game blur.
		True(v.Background.GetComponent<ScreenBlurInGame>().enabled);
		Run(3);
		Eq((true, true, 1f, 0f, "Fog", "game_start"), (v.Settings.activeSelf, v.Settings1.activeSelf, v.SldControls.value, v.SldMode.value, v.menuWeatherManager.LblWeather.text, AdController.Instance.GetLastTag()));
		Eq("[b]Recon // Su-47[/b]\nPhotograph the target and come home.", Text(v.briefingText));
		Eq("[b]BRIEFING[/b] Mission 1. Recon", v.FullTitleAndNumber.text);
		// StartLevel reads both sliders into the control modes, unpauses, sets timeScale back to 1
		// and takes the current tilt as calibration.
		v.SldControls.value = 0f;
		v.SldMode.value = 1f;
		Input.acceleration = Vector3.one;
		Master.Paused = true;
		Time.timeScale = 0f;
		v.StartLevel();
		Eq((false, true, false, 1f, Vector3.one), (Master.ControlModeFull, Master.ControlModeSimulation, Master.Paused, Time.timeScale, InputManager.ActiveInputManager.Calibration));
		Run(1);
		// A second StartLevel once running must not restart the level, so its time stays past 0.9
		// s.
		v.StartLevel();
		True(L.LevelTime > 0.9f);
	}

	[Fact]
	public void BriefingCases()
	{
		// Five old landing scores, 1 to 5, and a record of 500. The 300-point win is saved as the
		// sixth score, but the record stays at 500.
		for (int i = 1; i < 6; i++) PlayerPrefs.SetInt("LandScore" + i, i);
		PlayerPrefs.SetFloat("Record_0401", 500f);
		Win("0401");
		Eq((300, 500f), (PlayerPrefs.GetInt("LandScore6"), PlayerPrefs.GetFloat("Record_0401")));
		var v = Go("0401");
		// Scores are listed newest first: five lines in the first label and the oldest in the
		// second.
		Eq("[FFFFFF]06: [b]300[/b] pts\n[FFFFFF]05: [b]5[/b] pts\n[FFFFFF]04: [b]4[/b] pts\n[FFFFFF]03: [b]3[/b] pts\n[FFFFFF]02: [b]2[/b] pts\n", v.LblText1.text);
		Eq("01: [b]1[/b] pts\n", v.LblText2.text);
		// With simulation preset, the settings stay hidden and full control mode is switched on as
		// well.
		Master.ControlModeSimulation = true;
		False(Go("0101").Settings.activeSelf);
		True(Master.ControlModeFull && Master.ControlModeSimulation);
		// Remote control, fixed weather and the Rafale hide both settings panels, give Cloudy
		// weather and put the aircraft's name in the briefing.
		Master.RemoteControlled = true;
		Master.WeatherEngine = "fixed";
		Master.Aircraft = "RAFALE";
		v = Go("0604");
		Run(2);
		Eq((false, false, "Cloudy"), (v.Settings.activeSelf, v.Settings1.activeSelf, v.menuWeatherManager.LblWeather.text));
		Eq("[b]Mission of the week // Rafale[/b]\nFly this week's route.", Text(v.briefingText));
	}

	[Fact]
	public void Result()
	{
		var v = Win("0301");
		// The summary stays hidden at 1.9 s, is fading in at 2.5 s and is fully shown by 5.1 s,
		// when the end-ad tag and the challenge result are checked.
		Run(1.9f);
		False(v.SummaryGo.activeSelf);
		Run(0.6f);
		InRange(v.SummaryPanel.alpha, 0.3f, 0.8f);
		Run(2.6f);
		Eq((1f, "game_end_old", true, false, false), (v.SummaryPanel.alpha, AdController.Instance.GetLastTag(), v.ChallengeResult.activeSelf, v.MissionResult.activeSelf, v.BtnNext.isEnabled));
		Eq("[b]DEBRIEFING[/b] Mission 1. Recon", v.FullTitleAndNumber.text);
		Eq("300 pts\nMISSION ACCOMPLISHED", Text(v.challengerResult));
		// Home returns to Career, clears the selected mission and logs a design event.
		Click(Find<UIButton>("Home"));
		Eq(("Career", true), (Master.ActiveMenu, Master.SelectedPlayBox == null));
		Contains("DesignEvent PLAY:ResultsMenu:Mission:0301_Menu", Log);
	}

	[Fact]
	public void ResultCases()
	{
		var v = Win("0202");
		// The first gold win reports a new trophy; winning again gives no new record.
		Run(5);
		Eq("300 pts\nGOLD", Text(v.challengerResult));
		EndsWith("\nNew trophy: Gold - 2. Low pass", Text(v.challengerResultDesc));
		v = Win("0202");
		Run(5);
		Eq(("No new record. Gold medal.", "3/360"), (Text(v.challengerResultDesc), Text(v.totalStars)));
		// Master.Aircraft is read after the restart, so the assert only needs the aircraft's type
		// to match whatever value it holds by then.
		Master.Aircraft = "none";
		Click(Find<UIButton>("Restart"));
		F();
		Eq(("scene2", "Aircraft_" + Master.Aircraft), (Application.loadedLevelName, Air.GetType().Name));
		v = Win("0604");
		Run(5);
		// For 0604 the result appears in the briefing label as distance, time and score.
		Eq("Distance: 0.5 nm\nTime: 0.2 min\nScore: 300", Text(v.briefingText));
		v = Win("0101");
		// Remote control blocks all four buttons, so the view does not change.
		Master.RemoteControlled = true;
		foreach (string b in new[] { "Home", "Restart", "Next", "Replay" }) Click(Find<UIButton>(b));
		Same(v, ActiveView);
		Master.RemoteControlled = false;
		// Next opens mission 0102's start view with the busy indicator off.
		Click(v.BtnNext);
		F();
		Eq(("0102", "Start", false), (Master.SelectedPlayBox.ID, ActiveView.name, Handheld.activityIndicatorShown));
	}

	[Fact]
	public void Replay()
	{
		Win("0301");
		var lv = (Level_Replay)L;
		int n = lv.ReplayFrameCount;
		Click(Find<UIButton>("Replay"));
		var v = (MenuViewReplay)ActiveView;
		Eq((true, "Chase", true, false), (Master.Replay, v.CameraTitle.text, L.MainCamera.activeSelf, L.CockpitCamera.activeSelf));
		// 0.19 s of replay reaches frame 10, with the aircraft back near the win spot at 1750.
		Run(0.19f);
		Eq(10, lv.replayIndex);
		InRange(Air.transform.position.z, 1750f, 1751f);
		// play3 jumps to frame 2n/5 + 1. With n = 500 that is frame 201, and the thumb sits at
		// -296 + 592 × 201 / 500 ≈ -58.0.
		v.replay_play3Click();
		F();
		Eq(2 * n / 5 + 1, lv.replayIndex);
		Equal(-296f + 592f * lv.replayIndex / n, v.ThumbReplay.localPosition.x, 2);
		// While paused, 0.2 s leaves the frame unchanged; View switches to the cockpit camera.
		v.PlayPause();
		Run(0.2f);
		v.View();
		Eq((2 * n / 5 + 1, "Cockpit", false, true), (lv.replayIndex, v.CameraTitle.text, L.MainCamera.activeSelf, L.CockpitCamera.activeSelf));
		// Back ends the replay and returns to the win view with its summary fully shown.
		v.Back();
		Eq((false, "Win", 1f), (Master.Replay, ActiveView.name, ((MenuViewWin)ActiveView).SummaryPanel.alpha));
	}

	[Fact]
	public void Message()
	{
		Go("0101");
		var m = L.Message;
		var a = m.GetComponent<AudioSource>();
		// The text is typed out with a sound, and after 0.25 s ten characters show. A paused frame
		// with timeScale 0 still adds one character and stops the sound. Once unpaused, the rest
		// arrives within 0.3 s, and the message hides within 5 s more.
		Run(0.25f);
		Eq(("Fly to the", true), (m.Label.text, a.isPlaying));
		Master.Paused = true;
		Time.timeScale = 0f;
		F();
		Eq(("Fly to the ", false), (m.Label.text, a.isPlaying));
		Master.Paused = false;
		Run(0.3f);
		Eq(("Fly to the waypoint.", false), (m.Label.text, a.isPlaying));
		Run(5);
		False(m.gameObject.activeSelf);
	}
}
