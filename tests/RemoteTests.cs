/*
 * Tests for the remote-control menus, built on GameTest's fresh menu scene: the server view, the
 * remote (client) view, and the remote briefing, pause, win and replay views. The helpers step
 * engine frames, sleeping 10 ms between them, until a condition holds. Each test sets its own port
 * offset from 47300, with discovery on loopback. Dispose shuts both network ends after every test.
 * ClientFollowsServer runs this assembly again as a separate server process and reads its output.
 */
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;
using VT = Level.CameraViewType;

public class RemoteTests : GameTest, IDisposable
{
	const string Help = "\n\nBoth devices must be on the same network.";
	static RNetworkManager Net => RNetworkManager.instance;
	static MenuMaster M => MenuMaster.instance;
	static Vector3 Calibration => InputManager.ActiveInputManager.Calibration;
	static T Open<T>(string name) where T : MenuView { M.LoadView(name); return (T)ActiveView; }
	/// <summary>
	/// Stops early once c is true, so Pump(150, () =&gt; false) always steps all 150 frames (at
	/// least 1.5 s of sleep) and is used as a fixed delay.
	/// </summary>
	static void Pump(int n, Func<bool> c) { for (int i = 0; i < n && !c(); i++) { Engine.Frame(); Thread.Sleep(10); } }
	/// <summary>
	/// Gives up after 1500 frames, at least 15 s of sleep, then asserts so a timeout fails the
	/// test.
	/// </summary>
	static void Wait(Func<bool> c) { Pump(1500, c); Assert.True(c()); }
	static void Press(string button) { Click(ActiveView.transform.Find(button)); }
	/// <summary>
	/// Port(3) gives 47303, keeping each test's traffic apart from the others.
	/// </summary>
	static void Port(int p) { RNetworkManager.Port = 47300 + p; RNetworkManager.DiscoveryAddress = "127.0.0.1"; }
	/// <summary>
	/// Runs server and client in this one process and returns only once the client knows a server
	/// address and Master reports remote control.
	/// </summary>
	static void Connect(int p) { Port(p); Net.RStartServer(); Net.RStartClient(); Wait(() => Net.ServerIP != "" && Master.RemoteControlled); }
	/// <summary>
	/// xUnit calls this after each test, so both ends are closed even when an assertion fails
	/// partway.
	/// </summary>
	public void Dispose() { Net.RCloseServer(); Net.RStopClient(); }

	[Fact]
	public void Server()
	{
		Port(1);
		var v = Open<MenuViewServer>("Server");
		M.LoadView("Server");
		Assert.Equal("Waiting for a remote on " + Network.player.ipAddress + Help, v.LblText.text);
		Net.RStartClient();
		Wait(() => Master.RemoteControlled);
		// One more frame lets the view update its label after the flag has changed.
		Engine.Frame();
		Assert.EndsWith("\n\nRemote control from 127.0.0.1", v.LblText.text);
		Net.RStopClient();
		Wait(() => !Master.RemoteControlled);
		Engine.Frame();
		Assert.EndsWith(Help, v.LblText.text);
		v.Back();
		Assert.Equal("Settings", ActiveView.name);
		// A UdpClient bound to a port still in use throws, so this checks that leaving the view
		// released the port.
		new System.Net.Sockets.UdpClient(RNetworkManager.Port).Close();
	}

	[Fact]
	public void Client()
	{
		Port(2);
		Net.RStartServer();
		var v = Open<MenuViewRemote>("Remote");
		Assert.Equal("Searching for a game to control... This device: " + Network.player.ipAddress + Help, v.LblText.text);
		Wait(() => Net.ServerIP != "");
		Engine.Frame();
		Assert.Equal("Connected to 127.0.0.1", v.LblText.text);
		// Back within the second cancels the delayed Home
		v.Back();
		// About 55 frames of 0.02 s each.
		Run(1.1f);
		Assert.Equal("Settings", ActiveView.name);
		M.LoadView("Remote");
		Wait(() => Net.ServerIP != "");
		Engine.Frame();
		// 0.9 s after connecting the view is still Remote, and after 0.2 s more it is Home, so the
		// delayed Home fires between those times.
		Run(0.9f);
		Assert.Equal("Remote", ActiveView.name);
		Run(0.2f);
		Assert.Equal("Home", ActiveView.name);
		// a second visit while connected: the server serves the new connection
		M.LoadView("Remote");
		Wait(() => Net.ServerIP != "");
		var m = M;
		Net.LoadNetworkMenuServer();
		// Ends when MenuMaster.instance is a different object from the one captured before the
		// call.
		Wait(() => M != m);
	}

	[Fact]
	public void ClientWithoutServer()
	{
		Port(3);
		var v = Open<MenuViewRemote>("Remote");
		// No server is running, so the full 150 frames pass without finding an address.
		Pump(150, () => false);
		Assert.Equal("", Net.ServerIP);
		v.Back();
		Assert.Equal("Settings", ActiveView.name);
		Assert.False(NetworkMain.IsClient);
		// a stopped search must not connect beside the new one
		M.LoadView("Remote");
		Net.RStartServer();
		Pump(150, () => false);
		var m = M;
		Net.LoadNetworkMenuServer();
		Wait(() => M != m);
	}

	// The example plays the server in a second process; this one follows it.
	[Fact]
	public void ClientFollowsServer()
	{
		Port(7);
		// Passes the mode and port as arguments to the second process.
		var server = Process.Start(new ProcessStartInfo("dotnet", typeof(Scenes).Assembly.Location + " server " + RNetworkManager.Port) { RedirectStandardOutput = true });
		// Reading stdout asynchronously keeps the child from stalling on a full pipe.
		var output = server.StandardOutput.ReadToEndAsync();
		try
		{
			M.LoadView("Remote");
			// Cleared so the wait below only passes once a new texture is set.
			Master.LoadingTexture = null;
			Wait(() => ActiveView is MenuViewStartRemote && Master.SelectedPlayBox.ID == "0301");
			// the briefing's blur leaves the level image for the remote views' background
			var blurred = ((MenuViewStartRemote)ActiveView).Background;
			Wait(() => Master.LoadingTexture != null);
			Assert.Same(blurred.mainTexture, Master.LoadingTexture);
			Press("Go");
			Input.PressKey(KeyCode.Escape);
			Engine.Frame();
			// One assertion checks the view name, the paused flag and timeScale 0.
			Assert.Equal(("PauseRemote", true, 0f), (ActiveView.name, Master.Paused, Time.timeScale));
			Assert.Same(Master.LoadingTexture, ((MenuViewPauseRemote)ActiveView).Background.mainTexture);
			float t = StateManager.ActiveStateManager.LevelTime;
			Wait(() => StateManager.ActiveStateManager.LevelTime > t);
			Press("Resume");
			Wait(() => ActiveView is MenuViewWinRemote);
			Assert.Same(blurred.mainTexture, ((MenuViewWinRemote)ActiveView).Background.mainTexture);
			Press("Replay");
			Wait(() => ActiveView is MenuViewReplayRemote);
			Press("Back");
			Wait(() => ActiveView is MenuViewWinRemote);
			Press("Home");
			// Home ends the server process, and its output must show that the replay was reached
			// in scene3.
			Assert.True(server.WaitForExit(10000));
			Assert.Contains("scene3: Replay", output.Result);
		}
		finally { if (!server.HasExited) server.Kill(); }
	}

	[Fact]
	public void Briefing()
	{
		EnterLevel("0301");
		var v = Open<MenuViewStartRemote>("StartRemote");
		Master.Paused = true;
		Input.acceleration = Vector3.one;
		v.StartLevel();
		Assert.False(Master.Paused);
		Assert.Equal(Vector3.one, Calibration);
		Master.Paused = true;
		// A zero reading leaves the game paused and the earlier calibration unchanged.
		Input.acceleration = Vector3.zero;
		v.StartLevel();
		Assert.True(Master.Paused);
		Assert.Equal(Vector3.one, Calibration);
	}

	[Fact]
	public void Pause()
	{
		Connect(4);
		Master.LoadingTexture = new Texture2D(1, 1);
		EnterLevel("0401");
		var v = Open<MenuViewPauseRemote>("PauseRemote");
		Assert.Same(Master.LoadingTexture, v.Background.mainTexture);
		Assert.True(v.GoRestart.isEnabled);
		var level = Level.ActiveLevel;
		// At 10.5 s restart keeps the same level, while at 9 s it loads a new one.
		level.LevelTime = 10.5f;
		M.LoadView("PauseRemote");
		Click(v.GoRestart);
		Assert.Same(level, Level.ActiveLevel);
		level.LevelTime = 9f;
		M.LoadView("PauseRemote");
		Time.timeScale = 0f;
		Handheld.StopActivityIndicator();
		Click(v.GoRestart);
		Assert.True(Handheld.activityIndicatorShown);
		Assert.NotSame(level, Level.ActiveLevel);
		Assert.Equal("scene4", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		EnterLevel("0301");
		level = Level.ActiveLevel;
		// In level 0301, restart still loads a new level at 20 s.
		level.LevelTime = 20f;
		v = Open<MenuViewPauseRemote>("PauseRemote");
		Assert.True(v.GoRestart.isEnabled);
		Master.Paused = true;
		Input.acceleration = Vector3.up;
		v.Calibrate();
		// Resetting acceleration after Calibrate shows the calibration kept the reading taken
		// during the call.
		Input.acceleration = Vector3.zero;
		Assert.Equal(Vector3.up, Calibration);
		Assert.False(Master.Paused);
		Click(v.GoRestart);
		Assert.NotSame(level, Level.ActiveLevel);
		Open<MenuViewPauseRemote>("PauseRemote").Exit();
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.False(NetworkMain.IsClient);
		Wait(() => !Master.RemoteControlled);
	}

	[Fact]
	public void Result()
	{
		Connect(5);
		EnterLevel("0301");
		var level = Level.ActiveLevel;
		Time.timeScale = 0f;
		Open<MenuViewWinRemote>("WinRemote").Restart();
		Assert.NotSame(level, Level.ActiveLevel);
		Assert.Equal(1f, Time.timeScale);
		Open<MenuViewWinRemote>("WinRemote").Replay();
		Wait(() => ActiveView.name == "Replay");
		// Set beforehand so the check after Home shows that Home clears it.
		Master.ActiveMenu = "Settings";
		Handheld.StopActivityIndicator();
		Open<MenuViewWinRemote>("WinRemote").Home();
		Assert.True(Handheld.activityIndicatorShown);
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Equal("", Master.ActiveMenu);
		var m = M;
		Wait(() => M != m);
	}

	[Fact]
	public void Replay()
	{
		Connect(6);
		EnterLevel("0301");
		((MenuViewStart)ActiveView).StartLevel();
		Run(1f);
		var l = (Level_Replay)Level.ActiveLevel;
		M.LoadView("Replay");
		Run(0.6f);
		var r = Find<MenuViewReplayRemote>("ReplayRemote");
		r.PlayPause();
		r.View();
		Wait(() => l.CameraView != VT.Chase);
		int i = l.replayIndex;
		Run(0.2f);
		// After PlayPause, 0.2 s of frames leave the replay index where it was.
		Assert.Equal(i, l.replayIndex);
		r.Restart();
		Wait(() => l.replayIndex < i);
		Run(0.2f);
		// The lower bound of 10 matches the ten or so 0.02 s frames that Run(0.2f) steps after the
		// restart.
		Assert.InRange(l.replayIndex, 10, i - 1);
		r.Back();
		// Back ends the replay and leaves the End view active.
		Wait(() => !Master.Replay);
		Assert.Equal("End", ActiveView.name);
	}
}
