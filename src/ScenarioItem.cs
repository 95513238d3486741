/*
 * Reports whether a scenario is owned by reading its "Purchased_" PlayerPrefs key.
 */
using UnityEngine;

public class ScenarioItem
{
	public string ID;

	public bool isPurchased
	{
		get { return PlayerPrefs.GetInt("Purchased_" + ID, 0) == 1; }
	}
}
