// The start: runs the frame loop from the first scene through the menu into a level and back, pressing what a player would press and printing what the views show.
// With "server" or "remote" (and a port), it plays one of two devices in remote play instead.
using System;
using System.Linq;
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	static void Run(float seconds)
	{
		for (float t = 0f; t < seconds; t += 0.02f) Engine.Frame(0.02f);
	}

	static void Press(string name, string child = null)
	{
		GameObject go = GameObject.Find(name);
		if (child != null) go = go.transform.Find(child).gameObject;
		Console.WriteLine("> press " + name + (child == null ? string.Empty : "/" + child));
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	static void Show(GameObject root)
	{
		Console.WriteLine("== " + Application.loadedLevelName + ": " + root.name);
		foreach (UILabel label in root.GetComponentsInChildren<UILabel>().Where(l => l.text.Length > 0))
			Console.WriteLine("   " + label.name + ": " + label.text.Replace("\n", " / "));
	}

	static MenuView View { get { return MenuMaster.instance.ActiveMenuView; } }
	static bool In(string view) { return View != null && View.name == view; }

	static MenuView shown;

	/// <summary>Runs frames at about ten times real speed, so the other device keeps up, and shows each view that opens, until the condition holds.</summary>
	static void Live(Func<bool> until)
	{
		for (DateTime end = DateTime.Now.AddMinutes(1); !until(); Thread.Sleep(2))
		{
			if (DateTime.Now > end) throw new TimeoutException();
			Engine.Frame(0.02f);
			if (View != shown && View != null) Show((shown = View).gameObject);
		}
	}

	/// <summary>The server flies a mission while the remote follows it, pauses, and drives its result and replay back to the menu.</summary>
	static void RemotePlay(bool server)
	{
		SceneManager.LoadScene("menu");
		Engine.Frame();
		MenuMaster.instance.LoadView(server ? "Server" : "Remote");
		if (server)
		{
			Live(() => Master.RemoteControlled);
			Master.SelectedPlayBox = PlayBox.PlayBoxes.First(b => b.ID == "0301");
			MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
			Live(() => In("Start"));
			Press("Go");
			Live(() => Application.loadedLevelName == "menu");
			return;
		}
		Live(() => In("StartRemote") && Master.LoadingTexture != null);
		Press("Go");
		Console.WriteLine("> press Escape");
		Input.PressKey(KeyCode.Escape);
		float time = 0f;
		Live(() => (time = StateManager.ActiveStateManager.LevelTime) > 2f);
		Texture background = ((MenuViewPauseRemote)View).Background.mainTexture;
		Console.WriteLine(string.Format("== paused: {0}, time scale {1}, the server's level time {2:0.0} s, background: {3}", Master.Paused, Time.timeScale, time, background == Master.LoadingTexture ? "the briefing's blur" : "none"));
		Press("Resume");
		Live(() => In("WinRemote"));
		Press("Replay");
		Live(() => In("ReplayRemote"));
		Press("Back");
		Live(() => In("WinRemote"));
		Press("Home");
		Live(() => Application.loadedLevelName == "menu");
	}

	static void Main(string[] args)
	{
		Scenes.Register();
		RNetworkManager.DiscoveryAddress = IPAddress.Loopback.ToString();
		if (args.Length > 0)
		{
			if (args.Length > 1) RNetworkManager.Port = int.Parse(args[1]);
			RemotePlay(args[0] == "server");
			return;
		}
		SceneManager.LoadScene("config");
		// The config arrives on another thread: frames run about real time until the privacy dialog shows.
		while (GameObject.Find("Accept") == null) { Thread.Sleep(10); Engine.Frame(0.02f); }
		Show(GameObject.Find("RemoteConfig"));
		Press("Accept");
		Run(1f);
		Show(MenuMaster.instance.ActiveMenuView.gameObject);

		Press("TileCanyon", "Button");
		Run(0.5f);
		Show(MenuMaster.instance.ActiveMenuView.gameObject);
		Press("Slot0", "Buy");
		Run(0.5f);
		Show(GameObject.Find("InfoBox"));
		Press("Back");
		Run(0.5f);
		Console.WriteLine("== back in " + MenuMaster.instance.ActiveMenuView.name);

		MenuMaster.instance.LoadView("Career");
		Master.SelectedPlayBox = PlayBox.PlayBoxes.First(b => b.ID == "0301");
		Loading loading = UnityEngine.Object.FindObjectsOfType<Loading>(true)[0];
		loading.gameObject.SetActive(true);
		Run(0.5f);
		loading.StartLoading();
		Show(loading.gameObject);
		Press("Play");
		Run(2f);

		Show(MenuMaster.instance.ActiveMenuView.gameObject);
		Press("Go");
		for (int i = 0; i < 120 * 50 && Master.GameState == eGameState.PLAYING; i++) Engine.Frame(0.02f);
		Console.WriteLine(string.Format("== flew {0:0} m in {1:0.0} s", Level.ActiveLevel.ActiveAircraft.transform.position.z, Level.ActiveLevel.LevelTime));
		Run(5f);
		Show(MenuMaster.instance.ActiveMenuView.gameObject);
		Press("Home");
		Run(1f);
		Show(MenuMaster.instance.ActiveMenuView.gameObject);
	}
}
