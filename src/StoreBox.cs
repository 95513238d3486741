/*
 * Fills a store entry's icon, title, description and price from the store item whose ID matches,
 * using aircraft text when no localized description exists. While enabled, it rewrites the price
 * label every half second and shows the installed text once the item, or every item in its bundle,
 * is purchased. A buy click starts a purchase for unowned items; owned items go straight to a menu
 * view chosen by ID and scenario text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class StoreBox : MonoBehaviour {
	public string ID = string.Empty;
	public UITexture TexIcon;
	public UILabel LblTitle;
	public UILabel LblDescription;
	public UILabel LblPrice;

	protected StoreItem si = null;

	void Awake () {
		// Runs at Awake, so ID must already be set; an unmatched ID leaves the labels and si
		// untouched.
		LoadItem ();
	}

	void LoadItem () {
		si = Master.StoreItems.FirstOrDefault (a => a.ID == ID);
		if (si != null) {
			TexIcon.mainTexture = Resources.Load (string.Format ("Store/{0}",ID)) as Texture2D;
			LblTitle.text = Localization.Get (si.ProductID);
			LblDescription.text = Localization.Get (si.ProductID + "_desc");
			// A description equal to its own key counts as missing, so a matching aircraft's text
			// replaces both title and description.
			if (LblDescription.text == si.ProductID + "_desc") {
				AircraftItem ai = Master.Aircrafts.FirstOrDefault (a => a.ID == ID);
				if (ai != null) {
					LblTitle.text = ai.Description;
					LblDescription.text = ai.Details;
				}
			}
			LblPrice.text = si.FormattedPrice;
		}
	}

	/// <summary>
	/// An unknown _ID changes nothing, keeping the previous item and ID.
	/// </summary>
	public void LoadItem (string _ID) {
		StoreItem item = Master.StoreItems.FirstOrDefault (a => a.ID == _ID);
		if (item != null) {
			si = item;
			ID = _ID;
			TexIcon.mainTexture = Resources.Load (string.Format ("Store/{0}",ID)) as Texture2D;
			LblTitle.text = Localization.Get (si.ProductID);
			LblDescription.text = Localization.Get (si.ProductID + "_desc");
			if (LblDescription.text == si.ProductID + "_desc") {
				AircraftItem ai = Master.Aircrafts.FirstOrDefault (a => a.ID == ID);
				if (ai != null) {
					LblTitle.text = ai.Description;
					LblDescription.text = ai.Details;
				}
			}
			LblPrice.text = si.FormattedPrice;
		}
	}

	void OnEnable () {
		// First call runs at once, then every 0.5 s until OnDisable cancels it.
		InvokeRepeating ("RefreshItem", 0, 0.5f);	
	}

	void OnDisable () {
		CancelInvoke ("RefreshItem");
	}

	public void RefreshItem () {
		if (si != null) {
			if (!si.isPurchased && !IsPacakagePurchased()) {
				LblPrice.text = si.FormattedPrice;
			}
			else {
				LblPrice.text = Localization.Get("STORE_INSTALLED");
			}
		}
	}

	/// <summary>
	/// Items whose Scenarios holds ';' are bundles, purchased only when every split ID is;
	/// "Canyon;Arc" needs both.
	/// </summary>
	bool IsPacakagePurchased (){
		bool purchased = false;
		if (si != null) {
			if (si.isPurchased){
				purchased = true;
			}
			else if (si.Scenarios.Contains(';')){
				purchased = true;
				string[] pacakges = si.Scenarios.Split(';');
				foreach(string _ID in pacakges){
					if (!Master.StoreItems.FirstOrDefault (a => a.ID == _ID).isPurchased){
						purchased = false;
					}
				}
			}
		}
		return purchased;
	}

	public bool IsPurchased () {
		if (si != null) {
			return si.isPurchased;
		}
		return false;
	}

	public bool ExistingInAPacakge () {
		if (si != null) {
			switch (si.ID) {
				case "Canyon" :
				case "Artic" :
				case "Arc" :
				case "Vulcano" :
					return true;
			}
			return false;
		}
		return false;
	}

	public List<string> GetPacakgesID () {
		if (si != null    ) {
			List<string> availables = new List<string>();
			for (int i = 0; i < Master.StoreItems.Count; i ++) {
				// Matches by substring, so any bundle whose scenario text contains this ID is
				// listed.
				if (Master.StoreItems[i].Scenarios.Contains(";") && Master.StoreItems[i].Scenarios.Contains(si.ID)){
					availables.Add(Master.StoreItems[i].ID);
				}
			}
			return availables;
		}
		return null;
	}


	public void BuyClick () {
		if (si != null && !si.isPurchased) {
			RAnalytics.DesignEvents ("SHOP", "Choose", ID, MenuViewStore.GAProductID, null);
			RAnalytics.DesignEvents ("SHOP", "ChooseFromID", MenuViewStore.GAProductID, ID, null);
			// LoadItemView is handed to the purchase call; the lambda reloads the Store view.
			StoreManager.instance.PurchaseProduct (ID,true,LoadItemView,()=>{
				MenuMaster.instance.LoadView ("Store");
			});
		}
		else {
			LoadItemView ();
		}
	}

	void LoadItemView (){
		// Items without Scenarios text are aircraft: their ID becomes Master.Aircraft.
		if (si!= null && !string.IsNullOrEmpty(si.Scenarios)){
			switch (si.ID) {
			case "Canyon" : case "Artic" : case "Arc" : case "Vulcano" :
				Master.Scenario = si.ID;
				// The chosen scenario is saved under "Scenario" before Career opens.
				PlayerPrefs.SetString("Scenario",Master.Scenario);
				MenuMaster.instance.LoadView ("Career");
				break;
			case "FlightSim":
				MenuMaster.instance.LoadView ("FlightSimulator");
				break;
			default:
				MenuMaster.instance.LoadView ("Home");
				break;
			}
		}
		else {
			Master.Aircraft = ID;
			MenuMaster.instance.LoadView ("Home");
		}
	}
}
