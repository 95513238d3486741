using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

/// <summary>
/// Switches between the MenuView children of this object, one active at a time.
/// </summary>
public class MenuMaster : MonoBehaviour
{
	public static MenuMaster instance;
	public string StartView = string.Empty;
	public MenuView ActiveMenuView;

	/// <summary>
	/// The view shown before the active one; reloading the active view keeps it.
	/// </summary>
	string previousView = string.Empty;

	void Awake()
	{
		instance = this;
	}

	protected virtual void Start()
	{
		// The indicator started by PlaySceneLevel stops once the level's menu starts.
		MenuUtils.StopActivityIndicator();
		// A remote client's level (on a device that does not serve) opens its remote start view.
		if (!string.IsNullOrEmpty(StartView))
			LoadView(NetworkMain.IsClient && !NetworkMain.IsServer ? StartView + "Remote" : StartView);
	}

	public void LoadView(string name)
	{
		MenuView view = GetComponentsInChildren<MenuView>(true).First(v => v.name == name);
		if (ActiveMenuView != null)
		{
			if (ActiveMenuView != view)
				previousView = ActiveMenuView.name;
			ActiveMenuView.CloseView();
		}
		ActiveMenuView = view;
		view.InitView();
		if (NetworkMain.IsServer)
			RNetworkManager.instance.LoadViewClient(name);
	}

	public void Back()
	{
		LoadView(previousView);
	}

	public static void PlaySceneLevel(string scene)
	{
		MenuUtils.StartActivityIndicator();
		SceneManager.LoadScene(scene);
	}
}
