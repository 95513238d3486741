/*
 * Shows the current ads flag on its slider whenever the panel is enabled, and its buttons open the
 * settings view or an ad test suite.
 */
using UnityEngine;

public class MenuViewUnlocker : MenuView {

	[SerializeField]
	public UISlider mSldUnlockAirplanes;
	[SerializeField]
	public UISlider mSldSubscription;
	[SerializeField]
	public UISlider mSldUnlockMissions;
	[SerializeField]
	public UISlider mSldAds;

	void OnEnable()
	{
		mSldAds.value = Master.Ads ? 1 : 0;
	}

	void OnDisable()
	{
	}

	public void Settings()
	{
		MenuMaster.instance.LoadView("Settings");
	}


	public void TestAd()
	{
		HeyzapAd.ShowTestSuite();
	}
}
