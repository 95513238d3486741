/*
 * Lists this game's other store apps as entries in a scrolling NGUI grid. InitView clears the
 * grid, logs an analytics view event, then calls UpdateMoreGames. That method skips this app and
 * installed apps, chooses one version of each remaining app for the current platform, and creates
 * one item per app from the Menu/MoreItem prefab. Home returns to the home view.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuViewMoregames : MenuView
{
	public UIScrollView ScrollView;
	public GameObject grid;
	public GameObject BtnBack;
	
	private string strMoreitemFolder = "Menu/MoreItem";

	protected string moregames = string.Empty;

	public override void InitView()
	{
		base.InitView();
		// Children are collected first so the grid's child list is not changed while it is being
		// enumerated.
		List<GameObject> toDestroy = new List<GameObject>();
		foreach(Transform child in grid.transform)
			toDestroy.Add(child.gameObject);
		foreach(GameObject child in toDestroy)
			NGUITools.Destroy(child);
		RAnalytics.DesignEvents("MOREPRODUCTS", "View");

		UpdateMoreGames();
	}
	
	void UpdateMoreGames()
	{
		StoreApps apps = CyvavanApps.GetStoreApps();
		if(apps != null && apps.Apps != null)
		{
			AppVersion.Platforms platform = CyvavanApps.GetCurrentPlatform();
			foreach(App app in apps.Apps)
			{
				// Skips this game itself and any app that is already installed.
				if(app == CyvavanApps.GetThisApp() || app.IsInstalled() == App.InstalledState.Installed)
					continue;
				
				AppVersion version = null;
				// Free always replaces the current pick, Pro replaces anything but Free, and any
				// other version is kept only if it comes first; so for [Pro, Free] the result is
				// Free.
				foreach(AppVersion v in app[platform])
					if(version == null || v.Version == AppVersion.Versions.Free || (v.Version == AppVersion.Versions.Pro && version.Version != AppVersion.Versions.Free))
						version = v;
				// Apps with no version for this platform get no grid item.
				if(version != null)
				{
					GameObject item = NGUITools.AddChild(grid.gameObject, Resources.Load(strMoreitemFolder) as GameObject);
					item.GetComponent<MoreBox>().LoadItem(version.IconName, version.Name, app.Description, version.StoreUrl);	
				}
			}
		}
		
		// Lays out the newly added items, then scrolls the view back to its start.
		grid.GetComponent<UIGrid>().Reposition();
		ScrollView.ResetPosition();
	}

	public void Home()
	{ MenuMaster.instance.LoadView("Home"); }
}
