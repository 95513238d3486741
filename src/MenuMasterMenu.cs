/*
 * Prepares the menu scene: resets time scale, unloads unused assets, loads play boxes, creates
 * Manager if absent and opens the stored menu or StartView. Clips 0 and 1 play until
 * IntroMusicPlayed is set, clip 1 afterwards; a rate popup follows two seconds later.
 */
using UnityEngine;
using System.Collections;

public class MenuMasterMenu : MenuMaster
{
	protected override void Start()
	{
		MenuUtils.StopActivityIndicator();
		
		Time.timeScale = 1.0f;
		Resources.UnloadUnusedAssets();
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		PlayBox.LoadPlayBoxes();
		
		if (GameObject.Find("Manager") == null)
			Instantiate(Resources.Load("Menu/Manager"));
		
		if (string.IsNullOrEmpty(Master.ActiveMenu))
		{
			if (!string.IsNullOrEmpty(StartView))
				LoadView(StartView);
		}
		else
			LoadView(Master.ActiveMenu);
		
		if (!Master.IntroMusicPlayed){
			Master.IntroMusicPlayed = true;
			MenuMusic.instance.PlayClips(0, 1);
		} else {
			MenuMusic.instance.PlayClip(1);
		}
		StartCoroutine(ShowRatePopup());
	}
	
	IEnumerator ShowRatePopup() {
		yield return new WaitForSeconds(2);
		PaperPlaneTools.RateBox.Instance.Show();
	}
}
