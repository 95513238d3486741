using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test from a fresh menu scene, as the game has it after the intro.</summary>
public abstract class GameTest
{
	protected readonly List<string> Log = new List<string>();

	protected GameTest()
	{
		Scenes.Register();
		PlayerPrefs.DeleteAll();
		Master.ActiveMenu = string.Empty;
		Master.SelectedPlayBox = null;
		Master.RemoteControlled = false;
		Master.Paused = false;
		Master.Replay = false;
		Time.timeScale = 1f;
		Application.logMessageReceived += (text, stack, type) => Log.Add(text);
		SceneManager.LoadScene("menu");
		Engine.Frame();
	}

	protected static void Run(float seconds)
	{
		for (float t = 0f; t < seconds; t += 0.02f) Engine.Frame(0.02f);
	}

	protected static T Find<T>(string name) where T : Component
	{
		return Array.Find(UnityEngine.Object.FindObjectsOfType<T>(true), c => c.name == name);
	}

	protected static void Click(Component c)
	{
		c.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	protected static MenuView ActiveView { get { return MenuMaster.instance.ActiveMenuView; } }

	/// <summary>Loads a level scene for the play box from the menu, as Loading does, and runs its first frame.</summary>
	protected static void EnterLevel(string boxID)
	{
		Master.SelectedPlayBox = PlayBox.PlayBoxes.Find(b => b.ID == boxID);
		MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
		Engine.Frame();
	}
}
