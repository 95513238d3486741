// Plain stand-in for the Heyzap ad service (not this project's): no ad is ready until the host or a test fetches one; a shown ad reports "show" then "hide".
using System;
using UnityEngine;

namespace Heyzap
{
	public static class HeyzapAds
	{
		public static void Start(string publisherId, int options) { Debug.Log("Heyzap started"); }
		public static void ShowMediationTestSuite() { Debug.Log("Heyzap mediation test suite shown"); }
	}

	public static class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string state, string tag);
		static AdDisplayListener listener;
		static bool ready;

		/// <summary>Loads one ad, as the service would after a fetch.</summary>
		public static void Fetch() { ready = true; }
		public static bool IsAvailable() { return ready; }
		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }

		public static void Show()
		{
			if (!ready) return;
			ready = false;
			if (listener != null) { listener("show", string.Empty); listener("hide", string.Empty); }
		}
	}
}

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>Plain stand-in for the standard image-effect base: it holds the effect's material.</summary>
	public class ImageEffectBase : MonoBehaviour
	{
		Material effectMaterial;
		protected Material material { get { return effectMaterial ?? (effectMaterial = new Material()); } }
	}
}

namespace PaperPlaneTools
{
	/// <summary>Plain stand-in for the native rating dialog: showing it is logged.</summary>
	public class RateBox
	{
		public static readonly RateBox Instance = new RateBox();
		public void Show() { Debug.Log("RateBox prompt shown"); }
	}
}

/// <summary>Plain stand-in for the analytics service: each design event is logged as one "A:B:C" event, null parts left out.</summary>
public static class RAnalytics
{
	public static void DesignEvents(string a, string b, string c = null, string d = null, string e = null)
	{
		Debug.Log("DesignEvent " + string.Join(":", System.Linq.Enumerable.Where(new[] { a, b, c, d, e }, p => p != null)));
	}
}

namespace Billing
{
	/// <summary>Plain stand-in for the store's billing service: a purchase is paid only for a product that a test marked paid; restore returns those.</summary>
	public static class BillingService
	{
		static readonly System.Collections.Generic.HashSet<string> paid = new System.Collections.Generic.HashSet<string>();
		public static void MarkPaid(string productId) { paid.Add(productId); }
		public static void Purchase(string productId, Action<bool> result) { result(paid.Contains(productId)); }
		public static string[] Restore() { return new System.Collections.Generic.List<string>(paid).ToArray(); }
	}
}
