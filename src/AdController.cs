using System;

/// <summary>
/// Shows interstitials while ads are on; the closing callback runs when the ad hides, or at once
/// when no ad is shown.
/// </summary>
public class AdController
{
	static AdController instance;
	string lastTag = string.Empty;
	Action onClosed;

	public static AdController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AdController();
				HeyzapAd.Init(instance.OnAdEvent);
			}
			return instance;
		}
	}

	public string GetLastTag()
	{
		return lastTag;
	}

	public void ShowInterstitial(string tag)
	{
		ShowInterstitial(tag, null);
	}

	public void ShowInterstitial(string tag, Action onClosed)
	{
		lastTag = tag;
		this.onClosed = onClosed;
		if (!Master.Ads || !HeyzapAd.ShowInterstitial())
			Closed();
	}

	void OnAdEvent(string state, string tag)
	{
		if (state == "hide")
			Closed();
	}

	void Closed()
	{
		Action callback = onClosed;
		onClosed = null;
		if (callback != null)
			callback();
	}
}
