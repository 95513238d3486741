// The host's part: builds the scenes and prefabs that Unity would load from its scene and asset files.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
	/// <summary>
	/// On its first frame Start loads the menu scene, so the intro scene passes straight on to the
	/// menu.
	/// </summary>
	class Intro : MonoBehaviour { void Start() { SceneManager.LoadScene("menu"); } }

	/// <summary>
	/// Guards Register: a second call would add another sceneLoaded handler and build every scene's
	/// objects twice.
	/// </summary>
	static bool registered;

	/// <summary>Registers the prefabs and builds each scene when the game loads it.</summary>
	public static void Register()
	{
		if (registered) return;
		registered = true;
		// Both prefabs are built once, inactive, at registration and stay registered under these
		// paths for every later load.
		Resources.RegisterPrefab("Menu/Manager", Manager());
		Resources.RegisterPrefab("Menu/MoreItem", MoreItem());
		// Runs after each scene load and builds that scene's objects by its name; any name not
		// listed here, such as a play box's scene name, gets the flight level.
		SceneManager.sceneLoaded += (scene, mode) => {
			switch (scene.name)
			{
			case "config": Config(); break;
			case "intro": new GameObject("Intro", typeof(Intro)); break;
			case "menu": Menu(); break;
			default: LevelScene(); break;
			}
		};
	}

	/// <summary>
	/// Creates a named object under parent's transform, or at the scene root when parent is null,
	/// and returns the new component, through which callers reach the object. With active false the
	/// component goes onto an inactive object, so in Unity its Awake waits until the object becomes
	/// active in the hierarchy.
	/// </summary>
	public static T Add<T>(Component parent, string name, bool active = true) where T : Component
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The name matters: Program finds buttons by it through GameObject.Find and transform.Find
	/// before sending OnClick.
	/// </summary>
	public static UIButton Button(Component parent, string name, Action onClick)
	{
		var b = Add<UIButton>(parent, name);
		b.onClick.Add(onClick);
		return b;
	}

	/// <summary>
	/// Only fields declared on the object's runtime type are found; an unknown name makes GetField
	/// return null, so SetValue throws.
	/// </summary>
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>
	/// Mono clip at 44100 samples a second, not streamed: Clip("menu", 60) holds 44100 × 60 =
	/// 2,646,000 samples.
	/// </summary>
	static AudioClip Clip(string name, int seconds) { return AudioClip.Create(name, 44100 * seconds, 1, 44100, false); }

	/// <summary>Prefabs are built inactive, so nothing wakes before they are instantiated.</summary>
	static GameObject Inactive(string name, params Type[] types)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	static GameObject Manager()
	{
		var m = Inactive("Manager", typeof(StoreManager), typeof(MenuMusic), typeof(RNetworkManager), typeof(InputManager));
		// The clips are set in this order, with lengths of 3, 60 and 30 seconds.
		m.GetComponent<MenuMusic>().Clips = new[] { Clip("intro", 3), Clip("menu", 60), Clip("briefing", 30) };
		return m;
	}

	static GameObject MoreItem()
	{
		// Children added under box stay inactive in the hierarchy along with the inactive root.
		var item = Inactive("MoreItem", typeof(UIButton));
		var box = item.AddComponent<MoreBox>();
		box.TexIcon = Add<UITexture>(box, "Icon");
		box.LblName = Add<UILabel>(box, "Name");
		box.LblDescription = Add<UILabel>(box, "Description");
		return item;
	}

	static void Config()
	{
		// Every part of the privacy dialog hangs under this one RemoteConfig object, which reaches
		// each part through a field.
		var rc = Add<RemoteConfig>(null, "RemoteConfig");
		rc.ConfigUrlPrefix = new Uri(System.IO.Path.Combine(AppContext.BaseDirectory, "ConfigServer")).AbsoluteUri;
		rc.goPrivacyText = Add<UILabel>(rc, "PrivacyText").gameObject;
		rc.goLogo = Add<UISprite>(rc, "Logo").gameObject;
		// Accept and Link call RemoteConfig's own methods; the labels made a few lines down are
		// children of these buttons.
		rc.goAcceptButton = Button(rc, "Accept", rc.AcceptPrivacy).gameObject;
		rc.goLinkButton = Button(rc, "Link", rc.GoToPrivacyLink).gameObject;
		rc.titleLabel = Add<UILabel>(rc, "Title");
		rc.linkLabel = Add<UILabel>(rc.goLinkButton.transform, "Label");
		rc.acceptLabel = Add<UILabel>(rc.goAcceptButton.transform, "Label");
	}

	static T View<T>(MenuMaster master, string name) where T : MenuView
	{
		// Every view starts inactive as a child of the master, under the name that StartView and
		// LoadView use to pick it.
		return Add<T>(master, name, false);
	}

	static void Menu()
	{
		// Built first because the loading screen's blur further down takes this camera as its
		// source.
		var camera = Add<Camera>(null, "MenuCamera");
		var master = Add<MenuMasterMenu>(null, "MenuMaster");
		master.StartView = "Home";
		master.gameObject.AddComponent<UIRoot>();
		master.gameObject.AddComponent<SocialStartup>();

		var home = View<MenuView>(master, "Home");
		// Each tile is named "Tile" plus its ID, e.g. TileCanyon, with a child Button that calls
		// the tile's ActionClick; Program presses TileCanyon/Button.
		foreach (string id in new[] { "Canyon", "FlightSim", "RAFALE" })
		{
			var tile = Add<ContentBox>(home, "Tile" + id);
			tile.ID = id;
			tile.LblStatus = Add<UILabel>(tile, "Status");
			Button(tile, "Button", tile.ActionClick);
		}
		// Three rank rows, Rank0 to Rank2, with RankIndex 0, 1 and 2.
		for (int i = 0; i < 3; i++)
		{
			var rank = Add<RankItem>(home, "Rank" + i);
			rank.RankIndex = i;
			rank.LblRankText = Add<UILabelWriter>(rank, "Text");
		}
		Add<LiteControl>(home, "LiteBadge");

		View<MenuView>(master, "Career");
		View<MenuView>(master, "FlightSimulator");
		View<MenuView>(master, "Settings");
		View<MenuViewReset>(master, "Reset");

		var store = View<MenuViewStore>(master, "Store");
		store.ScrollView = Add<UIScrollView>(store, "Scroll");
		store.grid = Add<UIGrid>(store.ScrollView, "Grid");
		store.LblAds = Add<UILabel>(store, "LblAds");
		store.BtnBack = Button(store, "Back", store.Back).gameObject;
		store.btnRestore = Button(store, "Restore", store.Restore).gameObject;
		// One StoreBox per entry of Master.StoreItems, in that order, named by its index, so the
		// first is Slot0, whose Buy button Program presses. ToArray builds all boxes at once, and
		// Set fills the view's non-public array with them.
		Set(store, "m_aStoreItems", Master.StoreItems.Select((item, i) => {
			var box = Add<StoreBox>(store.grid, "Slot" + i);
			box.TexIcon = Add<UITexture>(box, "Icon");
			box.LblTitle = Add<UILabel>(box, "Title");
			box.LblDescription = Add<UILabel>(box, "Description");
			box.LblPrice = Add<UILabel>(box, "Price");
			Button(box, "Buy", box.BuyClick);
			return box;
		}).ToArray());

		var more = View<MenuViewMoregames>(master, "Moregames");
		more.ScrollView = Add<UIScrollView>(more, "Scroll");
		// Unlike the store view, this grid field takes the GameObject rather than the UIGrid.
		more.grid = Add<UIGrid>(more.ScrollView, "Grid").gameObject;
		more.BtnBack = Button(more, "Back", more.Home).gameObject;

		var unlocker = View<MenuViewUnlocker>(master, "Unlocker");
		unlocker.mSldUnlockAirplanes = Add<UISlider>(unlocker, "Airplanes");
		unlocker.mSldSubscription = Add<UISlider>(unlocker, "Subscription");
		unlocker.mSldUnlockMissions = Add<UISlider>(unlocker, "Missions");
		unlocker.mSldAds = Add<UISlider>(unlocker, "Ads");

		// transform.Find locates the view just created by name, though it is inactive, so the Text
		// label becomes its child.
		View<MenuViewServer>(master, "Server").LblText = Add<UILabel>(master.transform.Find("Server"), "Text");
		View<MenuViewRemote>(master, "Remote").LblText = Add<UILabel>(master.transform.Find("Remote"), "Text");

		// Built inactive at the scene root, outside the master; Program reaches it with
		// FindObjectsOfType<Loading>(true), which includes inactive objects, and activates it.
		var loading = Add<Loading>(null, "Loading", false);
		var blur = Add<ScreenBlurBase>(loading, "Blur");
		blur.gameObject.AddComponent<UITexture>();
		blur.sourceCamera = camera;
		var panel = Add<StartPanelManager>(loading, "StartPanel", false);
		panel.gameObject.AddComponent<UIPanel>();
		panel.LblTitle = Add<UILabel>(panel, "Title");
		panel.LblDescription = Add<UILabel>(panel, "Description");
		loading.startPanelManager = panel;
		// Play, Back and Continue sit on the start panel; Play is also the control that gets focus
		// first.
		loading.startButton = Button(panel, "Play", loading.Play);
		loading.backButton = Button(panel, "Back", loading.Back);
		Button(panel, "Continue", loading.Continue);
		loading.FirstControlFocus = loading.startButton.gameObject;
		loading.LoadingText = Add<UILabel>(loading, "LoadingText", false);

		// Left active at the root so that GameObject.Find("InfoBox") in Program can reach it,
		// since Find skips inactive objects.
		var info = Add<MenuInfoBox>(null, "InfoBox");
		info.panel = info.gameObject.AddComponent<UIPanel>();
		info.message = Add<UILabel>(info, "Message");
		info.DetailButton = Button(info, "Detail", info.DetailButtonClicked).gameObject;
		info.detailMessage = Add<UILabel>(info, "DetailMessage");
	}

	static void LevelScene()
	{
		// Built for every scene that is not config, intro or menu.
		var level = Add<Level_Replay>(null, "Level");
		PlayBox box = Master.SelectedPlayBox;
		// The type is the selected play box's aircraft when it has one, else Master.Aircraft;
		// "TORNADO" resolves to the class Aircraft_TORNADO in the Game assembly. A name with no
		// such class makes Type.GetType return null.
		string type = box != null && !string.IsNullOrEmpty(box.aircraft) ? box.aircraft : Master.Aircraft;
		var aircraft = (Aircraft)new GameObject("Aircraft_" + type).AddComponent(Type.GetType("Aircraft_" + type + ", Game"));
		// The aircraft's Awake has already run inside AddComponent, before these fields are
		// filled.
		aircraft.goAudioFlaps = Add<AudioSource>(aircraft, "AudioFlaps").gameObject;
		aircraft.goAudioFlaps.GetComponent<AudioSource>().clip = Clip("flaps", 5);
		aircraft.goAileronLeft = new GameObject("AileronLeft");
		aircraft.goAileronRight = new GameObject("AileronRight");
		// Two engines, so Aircraft.FixedUpdate scales power by the running share: with one broken,
		// half of Power × MaxPower.
		aircraft.goEngineManager = new[] { Add<EngineManager>(aircraft, "Engine1"), Add<EngineManager>(aircraft, "Engine2") };
		var tornado = aircraft as Aircraft_TORNADO;
		// Only a Tornado gets the two shadow materials.
		if (tornado != null) { tornado.Shadow_TOR_a = new Material { name = "Shadow_TOR_a" }; tornado.Shadow_TOR_b = new Material { name = "Shadow_TOR_b" }; }
		level.ActiveAircraft = aircraft;
		// Both cameras are children of the aircraft, so they move with it; MainCamera must be set
		// before Blur reads its Camera further down.
		level.MainCamera = Add<Camera>(aircraft, "MainCamera").gameObject;
		level.MainCamera.AddComponent<UIBlur>().enabled = false;
		level.CockpitCamera = Add<Camera>(aircraft, "CockpitCamera").gameObject;
		level.Shadow = Add<Projector>(null, "Shadow").gameObject;

		var t1 = Add<TargetTag>(null, "Waypoint1");
		t1.Name = "WP1";
		t1.transform.position = new Vector3(0f, 0f, 1500f);
		var t2 = Add<TargetTag>(null, "ReconTarget");
		t2.Name = "RECON";
		// Recon time runs only within 800 m of the target at z 2500: on a straight run along z at
		// height 0, from z 1700 to z 3300.
		t2.OnDistance = 800f;
		t2.transform.position = new Vector3(0f, 0f, 2500f);

		var gui = new GameObject("GUI");
		var mark = Add<GUITargetMark>(gui.transform, "TargetMark");
		mark.Waypoint = Add<GUITexture>(mark, "Waypoint").gameObject;
		mark.TargetAquired = Add<GUITexture>(mark, "TargetAquired").gameObject;
		mark.Target = Add<GUITexture>(mark, "Target").gameObject;
		mark.TargetID = Add<GUIText>(mark, "TargetID").gameObject;
		mark.TargetDistance = Add<GUIText>(mark, "TargetDistance").gameObject;
		var nav = Add<RW_NavigationManager>(null, "Navigation");
		// Targets in mission order; the Radar button further down steps through them with
		// NextTarget.
		nav.Targets = new[] { t1, t2 };
		nav.TargetMark = mark;

		var step1 = Add<LevelStep>(level, "Step1");
		step1.Target = t1;
		step1.Message = "step_waypoint";
		// Level.StepCompleted adds these points, so finishing both steps scores 100 + 200 = 300.
		step1.Points = 100f;
		var step2 = Add<LevelStep_Recoinssance>(level, "Step2");
		step2.Target = t2;
		step2.Message = "step_recon";
		step2.Points = 200f;
		// Starts inactive; the recon step shows it when it begins and hides it when it completes.
		step2.TimeBar = Add<GUITimeRec>(gui.transform, "TimeRec", false).gameObject;
		level.Steps = new LevelStep[] { step1, step2 };

		// Inactive until a step's message is typed out through DisplayMessage.
		var message = Add<MenuMessage>(gui.transform, "Message", false);
		message.Label = Add<UILabel>(message, "Label");
		message.Background = message.gameObject.AddComponent<UISprite>();
		message.gameObject.AddComponent<AudioSource>().clip = Clip("typing", 1);
		level.Message = message;

		new GameObject("StateManager", typeof(StateManager));
		Add<SingleControlManager>(gui.transform, "Launch").gameObject.AddComponent<GUI_Launch_NGUI>();
		// Found by name under GUI, so the Launch control gets a child Button; Radar gets one the
		// same way.
		Add<UIButton>(gui.transform.Find("Launch"), "Button");
		Add<SingleControlManager_Button>(gui.transform, "Radar").gameObject.AddComponent<GUI_Radar_NGUI>();
		Button(gui.transform.Find("Radar"), "Button", nav.NextTarget);
		Add<SingleControlManager_SwitchVertical>(gui.transform, "Vertical").gameObject.AddComponent<GUI_Vertical_NGUI>();
		// The two rudder controls carry opposite values, -1 for left and 1 for right.
		Add<GUI_Rudder_NGUI>(gui.transform, "RudderLeft").Value = -1f;
		Add<GUI_Rudder_NGUI>(gui.transform, "RudderRight").Value = 1f;
		Add<SingleControlManager_SwitchVertical>(gui.transform, "EngineSwitch").gameObject.AddComponent<GUI_EngineSwitch>().engineIndex = 0;
		Add<SingleControlManager_SwitchVertical>(gui.transform, "FuelSwitch").gameObject.AddComponent<GUI_FuelSwitch>().engineIndex = 1;
		Add<GUIText>(gui.transform, "Locked").gameObject.AddComponent<LockedControl>();

		// The level's own menu master opens the Start briefing view first; Level.Win later asks
		// MenuMaster.instance for the Win view.
		var master = Add<MenuMaster>(null, "LevelMenu");
		master.StartView = "Start";
		master.gameObject.AddComponent<UIRoot>();
		var start = View<MenuViewStart>(master, "Start");
		start.Background = Add<UITexture>(start, "Background");
		// The Start view's blur is built disabled, while StartRemote's blur further down stays
		// enabled.
		Blur(start.Background, level, start).enabled = false;
		start.Settings = new GameObject("Settings");
		start.Settings.transform.parent = start.transform;
		start.Settings1 = new GameObject("Settings1");
		start.Settings1.transform.parent = start.transform;
		start.SldControls = Add<UISlider>(start.Settings.transform, "Controls");
		start.SldMode = Add<UISlider>(start.Settings.transform, "Mode");
		start.FullTitleAndNumber = Add<UILabel>(start, "Title");
		start.briefingText = Add<UILabelWriter>(start, "Briefing");
		start.LblText1 = Add<UILabel>(start, "Scores1");
		start.LblText2 = Add<UILabel>(start, "Scores2");
		start.menuWeatherManager = Weather(start);
		Button(start, "Go", start.StartLevel);

		var win = View<MenuViewWin>(master, "Win");
		win.SummaryGo = new GameObject("Summary");
		win.SummaryGo.transform.parent = win.transform;
		// The summary starts inactive, and both result groups and the title hang under it, so they
		// stay hidden along with it.
		win.SummaryGo.SetActive(false);
		win.SummaryPanel = win.SummaryGo.AddComponent<UIPanel>();
		win.MissionResult = new GameObject("MissionResult");
		win.MissionResult.transform.parent = win.SummaryGo.transform;
		win.ChallengeResult = new GameObject("ChallengeResult");
		win.ChallengeResult.transform.parent = win.SummaryGo.transform;
		win.BtnNext = Button(win, "Next", win.Next);
		Button(win, "Home", win.Home);
		Button(win, "Restart", win.Restart);
		Button(win, "Replay", win.Replay);
		win.FullTitleAndNumber = Add<UILabel>(win.SummaryGo.transform, "Title");
		var medals = Add<ChallengerResultManager>(win.ChallengeResult.transform, "Medals");
		medals.Gold = new GameObject("Gold");
		medals.Silver = new GameObject("Silver");
		medals.Bronze = new GameObject("Bronze");
		// The medals become children of Medals; ChallengerResultManager.init activates only those
		// the better of score and record earns.
		foreach (GameObject m in new[] { medals.Gold, medals.Silver, medals.Bronze }) m.transform.parent = medals.transform;
		win.challengerResultManager = medals;
		win.challengerTitle = Add<UILabelWriter>(win.ChallengeResult.transform, "ChallengeTitle");
		win.challengerResultDesc = Add<UILabelWriter>(win.ChallengeResult.transform, "ChallengeDesc");
		win.challengerResult = Add<UILabelWriter>(win.ChallengeResult.transform, "ChallengeResult");
		win.totalStars = Add<UILabelWriter>(win.ChallengeResult.transform, "TotalStars");
		win.missionTitle = Add<UILabel>(win.MissionResult.transform, "MissionTitle");
		win.briefingText = Add<UILabelWriter>(win.MissionResult.transform, "MissionText");
		win.menuWeatherManager = Weather(win.MissionResult.transform);

		View<MenuView>(master, "End");
		var replay = View<MenuViewReplay>(master, "Replay");
		replay.CameraTitle = Add<UILabel>(replay, "CameraTitle");
		replay.ThumbReplay = new GameObject("Thumb").transform;
		replay.ThumbReplay.parent = replay.transform;
		// RecStart and RecStop are made at the scene root, not under the replay view.
		replay.BtnRecStart = new GameObject("RecStart");
		replay.BtnRecStop = new GameObject("RecStop");

		var startRemote = View<MenuViewStartRemote>(master, "StartRemote");
		startRemote.Background = Add<UITexture>(startRemote, "Background");
		Blur(startRemote.Background, level, startRemote);
		Button(startRemote, "Go", startRemote.StartLevel);
		var pause = View<MenuViewPauseRemote>(master, "PauseRemote");
		pause.Background = Add<UITexture>(pause, "Background");
		pause.GoRestart = Button(pause, "Restart", pause.Restart);
		// The pause view resumes first, then the master's Back leaves it.
		Button(pause, "Resume", () => { pause.Resume(); master.Back(); });
		var winRemote = View<MenuViewWinRemote>(master, "WinRemote");
		winRemote.Background = Add<UITexture>(winRemote, "Background");
		Button(winRemote, "Home", winRemote.Home);
		Button(winRemote, "Replay", winRemote.Replay);
		var replayRemote = View<MenuViewReplayRemote>(master, "ReplayRemote");
		replayRemote.Background = Add<UITexture>(replayRemote, "Background");
		Button(replayRemote, "Back", replayRemote.Back);
	}

	/// <summary>The briefing's background blurs the level's main camera and tells its view "endblur".</summary>
	static ScreenBlurInGame Blur(UITexture background, Level level, MenuView view)
	{
		var blur = background.gameObject.AddComponent<ScreenBlurInGame>();
		// Needs MainCamera set with a Camera on it, which LevelScene does before both calls here.
		blur.sourceCamera = level.MainCamera.GetComponent<Camera>();
		blur.AtEndTargetObject = view.gameObject;
		blur.AtEndTargetMessage = "endblur";
		return blur;
	}

	static MenuWeatherManager Weather(Component parent)
	{
		// Each weather manager gets its own child Label.
		var weather = Add<MenuWeatherManager>(parent, "Weather");
		weather.LblWeather = Add<UILabel>(weather, "Label");
		return weather;
	}
}
