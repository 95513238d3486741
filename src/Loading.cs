/*
 * Runs the pre-game start panel. StartLoading stores a blurred screen texture, enables the
 * buttons, shows the panel and hides the menu beneath it. Back either fades the panel out within
 * the menu scene and restores the menu, or returns to the menu scene with the right menu chosen.
 * Play and Continue set the selected play box's Continue flag, then StartPlay fades the panel out
 * and loads that play box's scene.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
	public StartPanelManager	startPanelManager;
	public GameObject			FirstControlFocus;
	public UIWidget				LoadingText;
	public UIButton	backButton;
	public UIButton	startButton;
	
	public void	StartLoading()
	{
		ScreenBlurBase	blur = GetComponentInChildren<ScreenBlurBase>();
		
		if (blur != null)
			Master.LoadingTexture = blur.GetBlurredTexture();
		
		startButton.isEnabled = true;
		backButton.isEnabled = true;
		
		// Set controller focus for first button
		if (FirstControlFocus != null && Master.InputKeyboard)
		{
			UICamera.currentScheme = UICamera.ControlScheme.Controller;
			UICamera.selectedObject = FirstControlFocus;
		}
		
		// Display and init PanelManager
		startPanelManager.gameObject.SetActive(true);
		startPanelManager.gameObject.SendMessage("StartFade", SendMessageOptions.DontRequireReceiver);
		startPanelManager.init(true);
		
		showMenuUnder(false);
	}
	
	public void Back(){
		if (Application.loadedLevelName == "menu") {
			//The next line fixes a problem with the popup being displayed under the backbutton.
			backButton.isEnabled = false;
			startButton.isEnabled = false;
			StartCoroutine(hide ());
		} else {
			//The next line fixes a problem with the flightsimulator missions selectview not showing because of 
			//the challengeview being "active"
			if (Master.SelectedPlayBox.sceneName == "scene6") {
				Master.ActiveMenu = "FlightSimulator";
			} else {
				Master.ActiveMenu = "Career";
			}
			Master.SelectedPlayBox = null;
			MenuMaster.PlaySceneLevel("menu");

		}

	}
	
	IEnumerator hide()
	{
		float	time = Time.realtimeSinceStartup;
		float	basePos = 0.0f;
		
		while (basePos < 1.0f)
		{
			// basePos is the elapsed real time divided by 0.25 s and clamped, so 0.1 s in gives
			// 0.4 and alpha 0.6; the menu is restored only after the fade reaches 1, then this
			// object deactivates.
			basePos = Mathf.Clamp01((Time.realtimeSinceStartup - time) / 0.25f);
			
			startPanelManager.gameObject.transform.GetComponent<UIPanel>().alpha = 1.0f - basePos;
			yield return new WaitForSeconds(0.03333333f);
		}
		
		showMenuUnder(true);
		startPanelManager.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}
	
	void showMenuUnder(bool show)
	{
		MenuMaster.instance.ActiveMenuView.gameObject.SetActive(show);
		if (MenuMaster.instance.ActiveMenuView.Main != null)
			MenuMaster.instance.ActiveMenuView.Main.SetActive(show);
	}
	
	public void Play()
	{
		Master.SelectedPlayBox.Continue = false;
		RAnalytics.DesignEvents("PLAY","Start", Master.GetGAMissionType(), Master.GetGAMissionID(), null);
		StartCoroutine(StartPlay());
	}
	
	public void Continue()
	{
		Master.SelectedPlayBox.Continue = true;
		StartCoroutine(StartPlay());
	}
	
	/// <summary>
	/// The loading text's alpha rises while the panel's falls, both driven by the same 0.25 s
	/// real-time ratio; input calibration is set just before the selected scene loads.
	/// </summary>
	IEnumerator StartPlay()
	{
		//The next line prevents the user from "killing" the start of a game.
		backButton.isEnabled = false;
		startButton.isEnabled = false;
		
		float	time = Time.realtimeSinceStartup;
		float	basePos = 0.0f;
		
		LoadingText.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		LoadingText.gameObject.SetActive(true);
		
		while (basePos < 1.0f)
		{
			basePos = Mathf.Clamp01((Time.realtimeSinceStartup - time) / 0.25f);
			
			LoadingText.color = new Color(1.0f, 1.0f, 1.0f, basePos);
			startPanelManager.gameObject.transform.GetComponent<UIPanel>().alpha = 1.0f - basePos;
			yield return new WaitForSeconds(0.03333333f);
		}
		
		startPanelManager.gameObject.SetActive(false);
		InputManager.ActiveInputManager.SetCalibration();
		MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
	}
}
