// The start: runs the frame loop from the first scene through the menu into a level and back, pressing what a player would press and printing what the views show.
using System;
using System.Linq;
using System.Net;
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

	static void Main()
	{
		Scenes.Register();
		RNetworkManager.DiscoveryAddress = IPAddress.Loopback.ToString();
		SceneManager.LoadScene("config");
		Run(1f);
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
