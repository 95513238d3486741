using UnityEngine;
using System;
using System.Linq;
using Billing;

/// <summary>
/// Buys through the billing service and keeps what was bought in PlayerPrefs; a bundle also owns
/// its members.
/// </summary>
public class StoreManager : MonoBehaviour
{
	public static StoreManager instance;

	void Awake()
	{
		instance = this;
		// Lives on the Manager object, which stays loaded across scenes.
		DontDestroyOnLoad(gameObject);
	}

	public void PurchaseProduct(string id, bool showMessage, Action onSuccess, Action onFail)
	{
		StoreItem item = Master.StoreItems.First(a => a.ID == id);
		BillingService.Purchase(item.ProductID, paid => {
			if (paid)
			{
				Record(item);
				if (onSuccess != null)
					onSuccess();
			}
			else
			{
				if (showMessage)
					MenuInfoBox.showMessageIfInstanceAvailable(Localization.Get("STORE_FAILED"), Localization.Get("STORE_FAILED_desc"));
				if (onFail != null)
					onFail();
			}
		});
	}

	public void RestorePurchases(Action onDone)
	{
		foreach (string productID in BillingService.Restore())
			foreach (StoreItem item in Master.StoreItems.Where(a => a.ProductID == productID))
				Record(item);
		if (onDone != null)
			onDone();
	}

	static void Record(StoreItem item)
	{
		PlayerPrefs.SetInt("Purchased_" + item.ID, 1);
		foreach (string member in item.Scenarios.Split(';'))
			if (member.Length > 0)
				PlayerPrefs.SetInt("Purchased_" + member, 1);
	}
}
