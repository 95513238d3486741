using UnityEngine;
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine.SceneManagement;

/// <summary>
/// Remote control of a game by a second device. The server answers discovery (UDP) and takes one
/// remote (TCP) on Port; the client finds it by asking DiscoveryAddress, connects and sends its
/// commands one line each, which the server carries out on its own views. The server tells its
/// client, the same way, each scene it loads, each view it opens and its level time while it
/// plays; the client follows.
/// </summary>
public class RNetworkManager : MonoBehaviour
{
	public static RNetworkManager instance;
	public static int Port = 25001;
	/// <summary>
	/// Where the client asks for servers: the local network's broadcast unless set.
	/// </summary>
	public static string DiscoveryAddress = IPAddress.Broadcast.ToString();

	public string ServerIP = string.Empty;
	public string clientIP = string.Empty;

	const string Discover = "RDISCOVER";
	const string Answer = "RSERVER";
	TcpListener listener;
	UdpClient discovery;
	TcpClient remote;
	TcpClient connection;
	StreamWriter writer;
	StreamWriter toClient;
	float nextLevelTime;
	volatile Thread search;
	readonly ConcurrentQueue<Action> mainThread = new ConcurrentQueue<Action>();

	void Awake()
	{
		instance = this;
		SceneManager.sceneLoaded += (scene, mode) => Tell("Scene " + scene.name + " " + (Master.SelectedPlayBox == null ? string.Empty : Master.SelectedPlayBox.ID));
	}

	void Update()
	{
		Action action;
		while (mainThread.TryDequeue(out action))
			action();
		if (Master.GameState == eGameState.PLAYING && Time.time >= nextLevelTime)
		{
			nextLevelTime = Time.time + 1f;
			Tell("Time " + Level.ActiveLevel.LevelTime.ToString(CultureInfo.InvariantCulture));
		}
	}

	public void RStartServer()
	{
		NetworkMain.IsServer = true;
		listener = new TcpListener(IPAddress.Any, Port);
		listener.Start();
		discovery = new UdpClient(Port);
		new Thread(AnswerDiscovery) { IsBackground = true }.Start(discovery);
		new Thread(Serve) { IsBackground = true }.Start(listener);
	}

	void AnswerDiscovery(object udp)
	{
		UdpClient socket = (UdpClient)udp;
		byte[] answer = Encoding.ASCII.GetBytes(Answer);
		try
		{
			while (true)
			{
				IPEndPoint from = null;
				if (Encoding.ASCII.GetString(socket.Receive(ref from)) == Discover)
					socket.Send(answer, answer.Length, from);
			}
		}
		catch (Exception)
		{
			// Closed by RCloseServer.
		}
	}

	void Serve(object tcp)
	{
		TcpListener server = (TcpListener)tcp;
		try
		{
			while (true)
			{
				TcpClient client = server.AcceptTcpClient();
				remote = client;
				string ip = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
				StreamWriter tell = new StreamWriter(client.GetStream()) { AutoFlush = true };
				mainThread.Enqueue(() => { clientIP = ip; Master.RemoteControlled = true; toClient = tell; });
				try
				{
					StreamReader reader = new StreamReader(client.GetStream());
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						string command = line;
						mainThread.Enqueue(() => Execute(command));
					}
				}
				catch (IOException)
				{
					// The remote went away.
				}
				mainThread.Enqueue(() => { clientIP = string.Empty; Master.RemoteControlled = false; toClient = null; });
			}
		}
		catch (Exception)
		{
			// Closed by RCloseServer.
		}
	}

	void Execute(string command)
	{
		MenuViewReplay replay = MenuMaster.instance.ActiveMenuView as MenuViewReplay;
		switch (command)
		{
		case "ReplayBack": if (replay != null) replay.Back(); break;
		case "ReplayRestart": if (replay != null) replay.Restart(); break;
		case "ReplayPlayPause": if (replay != null) replay.PlayPause(); break;
		case "ReplayView": if (replay != null) replay.View(); break;
		case "LoadReplay": MenuMaster.instance.LoadView("Replay"); break;
		case "LoadNetworkMenu":
			Master.ActiveMenu = string.Empty;
			MenuMaster.PlaySceneLevel("menu");
			break;
		}
	}

	/// <summary>
	/// Server: one line to the connected client, if any.
	/// </summary>
	void Tell(string message)
	{
		try
		{
			if (toClient != null)
				toClient.WriteLine(message);
		}
		catch (IOException)
		{
			// The remote went away.
		}
	}

	public void LoadViewClient(string view)
	{
		Tell("View " + view);
	}

	/// <summary>
	/// Client: follows the server into its scene with its play box, opens the remote variant of
	/// each view it opens, and takes its level time. A device that serves follows no one.
	/// </summary>
	void Follow(string message)
	{
		if (NetworkMain.IsServer)
			return;
		string[] part = message.Split(' ');
		switch (part[0])
		{
		case "Scene":
			Master.SelectedPlayBox = PlayBox.PlayBoxes.Find(b => b.ID == part[2]);
			if (Application.loadedLevelName != part[1])
				MenuMaster.PlaySceneLevel(part[1]);
			break;
		case "View":
			if (MenuMaster.instance.transform.Find(part[1] + "Remote") != null)
				MenuMaster.instance.LoadView(part[1] + "Remote");
			break;
		case "Time":
			if (Level.ActiveLevel != null)
				Level.ActiveLevel.LevelTime = float.Parse(part[1], CultureInfo.InvariantCulture);
			break;
		}
	}

	public void RCloseServer()
	{
		NetworkMain.IsServer = false;
		Master.RemoteControlled = false;
		clientIP = string.Empty;
		toClient = null;
		if (listener != null) listener.Stop();
		if (discovery != null) discovery.Close();
		if (remote != null) remote.Close();
	}

	public void RStartClient()
	{
		// A connection left from an earlier visit is closed, so the server serves the new one.
		RStopClient();
		NetworkMain.IsClient = true;
		search = new Thread(Search) { IsBackground = true };
		search.Start();
	}

	/// <summary>
	/// Asks for a server once a second until one answers, then connects to it.
	/// </summary>
	void Search()
	{
		using (UdpClient udp = new UdpClient())
		{
			udp.EnableBroadcast = true;
			udp.Client.ReceiveTimeout = 1000;
			byte[] ask = Encoding.ASCII.GetBytes(Discover);
			while (search == Thread.CurrentThread)
			{
				try
				{
					udp.Send(ask, ask.Length, DiscoveryAddress, Port);
					IPEndPoint from = null;
					if (Encoding.ASCII.GetString(udp.Receive(ref from)) != Answer)
						continue;
					TcpClient client = new TcpClient();
					client.Connect(from.Address, Port);
					connection = client;
					writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
					string ip = from.Address.ToString();
					mainThread.Enqueue(() => ServerIP = ip);
					Listen(client);
					return;
				}
				catch (SocketException)
				{
					// No server yet.
					Thread.Sleep(200);
				}
			}
		}
	}

	/// <summary>
	/// Client: queues each line the server tells until the connection closes.
	/// </summary>
	void Listen(TcpClient client)
	{
		try
		{
			StreamReader reader = new StreamReader(client.GetStream());
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				string message = line;
				mainThread.Enqueue(() => { if (connection == client) Follow(message); });
			}
		}
		catch (Exception)
		{
			// Closed by RStopClient, or the server went away.
		}
	}

	public void RStopClient()
	{
		search = null;
		NetworkMain.IsClient = false;
		ServerIP = string.Empty;
		writer = null;
		if (connection != null) connection.Close();
		connection = null;
	}

	/// <summary>
	/// Leaves remote control and goes back to the menu.
	/// </summary>
	public void EndClient()
	{
		RStopClient();
		Master.ActiveMenu = string.Empty;
		MenuMaster.PlaySceneLevel("menu");
	}

	void Send(string command)
	{
		if (writer != null)
			writer.WriteLine(command);
	}

	public void ReplayBackServer() { Send("ReplayBack"); }
	public void ReplayRestartServer() { Send("ReplayRestart"); }
	public void ReplayPlayPauseServer() { Send("ReplayPlayPause"); }
	public void ReplayViewServer() { Send("ReplayView"); }
	public void LoadReplayServer() { Send("LoadReplay"); }
	public void LoadNetworkMenuServer() { Send("LoadNetworkMenu"); }
}
