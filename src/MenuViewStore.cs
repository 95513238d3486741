/*
 * Shows the store list with its entries ordered around an optional highlighted product. InitView
 * shows the ads label according to the ads flag, fills the fixed slots through repos, logs a view
 * analytics event and hides the restore button. The static ProductID and SourceView are set from
 * outside before the view opens and are cleared by Back, so they last only until the user leaves
 * the store.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuViewStore : MenuView {

    public UIScrollView ScrollView;
    public UIGrid grid;
    public UILabel LblAds;
	public GameObject BtnBack;

    [SerializeField]
    StoreBox[] m_aStoreItems;

	public GameObject btnRestore;

	public static string ProductID = string.Empty;
	public static string GAProductID = string.Empty;
	public static string SourceView = string.Empty;

	public override void InitView()
	{
		base.InitView();
		LblAds.enabled = Master.Ads;
		repos();

		// An empty ProductID is reported to analytics as "NoProduct".
		GAProductID= string.IsNullOrEmpty(ProductID) ? "NoProduct" : ProductID;
		RAnalytics.DesignEvents ("SHOP", "View", GAProductID, SourceView);

		btnRestore.SetActive (false);

	}

    void repos()
    {
		// Without a highlighted product, the slots mirror Master.StoreItems in order, with slot a
		// taking item a.
		if (string.IsNullOrEmpty(ProductID)) {
			for (int a=0;a<m_aStoreItems.Length;a++)
				m_aStoreItems[a].LoadItem(Master.StoreItems[a].ID);
				
		} else {

			// With a product, slot 0 gets that product, the next slots get the packages that
			// contain it, and then every remaining store item follows in list order. IDs beyond
			// the last slot are dropped. For example, with 4 slots, product P in packages K1 and
			// K2, and items P,A,K1,K2,B, the slots become P,K1,K2,A.
			List<string> remainingList= new List<string>();
			foreach (StoreItem actItem in Master.StoreItems)
				remainingList.Add(actItem.ID);

			int cont=0;
			m_aStoreItems[0].LoadItem(ProductID);
			remainingList.Remove(ProductID);

			if (m_aStoreItems[0].ExistingInAPacakge())
			{
				foreach (string actPackageID in  m_aStoreItems[0].GetPacakgesID())
				{
					cont++;
					if (cont<m_aStoreItems.Length) m_aStoreItems[cont].LoadItem(actPackageID);
					remainingList.Remove(actPackageID);
				}
			}

			foreach (string actID in remainingList)
			{
				cont++;
				if (cont<m_aStoreItems.Length) 	m_aStoreItems[cont].LoadItem(actID);
			}

		}

        // After reloading, the scroll view and grid are reset so the new contents are laid out
        // from the start.
        ScrollView.ResetPosition();
        grid.Reposition();
    }

    public void Restore()
    {
        StoreManager.instance.RestorePurchases(null);
    }

	public void Back()
	{

		MenuMaster.instance.Back ();
		// Cleared after going back so the next store visit starts without a highlight or source.
		ProductID = string.Empty;
		SourceView = string.Empty;
	}
}
