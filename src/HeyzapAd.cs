/*
 * Static helpers over the Heyzap SDK: Init starts it and can attach a display listener, while
 * ShowInterstitial returns whether an interstitial was actually shown.
 */
using UnityEngine;
using System;
using Heyzap;

class HeyzapAd
{
	
	public static void Init(Action<string,string> onAdEventChangeCallback = null)
	{
		HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);

        // Without a callback no listener is set, so ad display events go unobserved.
        if (onAdEventChangeCallback != null)
        {
            HZInterstitialAd.AdDisplayListener listener = new HZInterstitialAd.AdDisplayListener(onAdEventChangeCallback);
            HZInterstitialAd.SetDisplayListener(listener);
        }
	}

    public static void ShowTestSuite()
    {
        Debug.Log("Show MediationTestSuite");
        HeyzapAds.ShowMediationTestSuite();
    }


    public static bool ShowInterstitial()
    {
        if (HZInterstitialAd.IsAvailable())
        {
            Debug.LogFormat("INTRO - Show ad");
            HZInterstitialAd.Show();
            return true;
        }
        else
        {
            Debug.LogFormat("INTRO - Ad not available");
            // An unavailable ad is recorded as an analytics event under AdController's last tag
            // before returning false.
            RAnalytics.DesignEvents("AD", AdController.Instance.GetLastTag(), "NotAvailable", null, null);
            return false;
        }
    }
}
