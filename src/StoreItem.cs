using UnityEngine;

/// <summary>
/// A product of the store. It is owned once StoreManager has recorded its purchase.
/// </summary>
public class StoreItem
{
	public string ID;
	public string ProductID;
	public string Scenarios;
	public string FormattedPrice;

	public bool isPurchased
	{
		get { return PlayerPrefs.GetInt("Purchased_" + ID, 0) == 1; }
	}
}
