/*
 * Shows whether the scenario or store item matching ID is purchased, and on click either sends the
 * player to the store view or opens the purchased content. RefreshItem polls every half second
 * while the object is enabled and caches any scenario it finds in si, which ActionClick reuses or
 * looks up again when it is still null.
 */
using UnityEngine;
using System.Linq;

public class ContentBox : MonoBehaviour {
	public UILabel LblStatus;
	public string ID = string.Empty;
	protected ScenarioItem si;
	
	
	void OnEnable () {
		InvokeRepeating("RefreshItem", 0f, 0.5f);
	}

	void OnDisable() {
		CancelInvoke("RefreshItem");
	}

	public void RefreshItem () {
		// Find scenario
		si = Master.Scenarios.FirstOrDefault(a => (a.ID == ID));
		bool purchased = false;
		if (si != null) {
			purchased = si.isPurchased;
		} else {
			// else find Aircraft
			purchased = Master.StoreItems.FirstOrDefault(a => (a.ID == ID)).isPurchased;
		}
		if (!purchased) {
			LblStatus.text = Localization.Get("STORE_BUY");
			return;
		}
		LblStatus.text = Localization.Get("STORE_INSTALLED");
	}

	public void ActionClick(){
		if (si == null) {
			si = Master.Scenarios.FirstOrDefault(a => (a.ID == ID));
		} 
		if (si != null) {
			if (!si.isPurchased){
				MenuViewStore.ProductID = ID;
				MenuViewStore.SourceView = MenuMaster.instance.ActiveMenuView.name;
				MenuMaster.instance.LoadView("Store");
			}else if (si != null){
				// Only these IDs open a view; any other purchased scenario ID does nothing on
				// click.
				switch (si.ID) {
				case "Canyon":
				case "Artic":
				case "Arc":
				case "Vulcano":
					Master.Scenario = si.ID;
					PlayerPrefs.SetString("Scenario", Master.Scenario);
					MenuMaster.instance.LoadView("Career");
					break;
				case "FlightSim":
					MenuMaster.instance.LoadView("FlightSimulator");
					break;
				}
			}
		} else {
			StoreItem flight = Master.StoreItems.FirstOrDefault(a => (a.ID == ID));
			if (!flight.isPurchased){
				MenuViewStore.ProductID = ID;
				MenuViewStore.SourceView = MenuMaster.instance.ActiveMenuView.name;
				MenuMaster.instance.LoadView("Store");
			}else{
				Master.Aircraft = ID;
				MenuMaster.instance.LoadView("Home");
			}
		}
	}
}
