/*
 * Drives the main menu through its views, content tiles, store, more-games list, ads, info box,
 * loading panel, and reset and lite settings. Tests move by clicking buttons found by name,
 * loading views directly, or setting PlayerPrefs and Master flags. They then check labels, the
 * active view, PlayerPrefs and the Log list.
 */
using System.Linq;
using Billing;
using Heyzap;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Clicks the named child under a named transform, such as Buy under Slot0.
	/// </summary>
	static void Tap(string name, string child) { Click(Find<Transform>(name).Find(child)); }
	static void View(string name) { MenuMaster.instance.LoadView(name); }
	static void Is(string name) { Assert.Equal(name, ActiveView.name); }
	static void Menu() { SceneManager.LoadScene("menu"); Engine.Frame(); }
	/// <summary>
	/// The info box's height must be within 1 of y.
	/// </summary>
	static void At(float y) { Assert.InRange(MenuInfoBox.instance.transform.localPosition.y, y - 1, y + 1); }
	static string Clip { get { return MenuMusic.instance.GetComponent<AudioSource>().clip.name; } }
	/// <summary>
	/// IDs of the nine store slots in order, joined by spaces.
	/// </summary>
	static string Slots { get { return string.Join(" ", Enumerable.Range(0, 9).Select(i => Find<StoreBox>("Slot" + i).ID)); } }
	/// <summary>
	/// Back is called on a fresh Loading object, then one frame lets the view change happen.
	/// </summary>
	static void Back() { new GameObject("L").AddComponent<Loading>().Back(); Engine.Frame(); }

	[Fact]
	public void MenuStart()
	{
		Is("Home");
		// The rate prompt must appear between 1.9 and 2.1 s.
		Run(1.9f);
		Assert.DoesNotContain("RateBox prompt shown", Log);
		Run(0.2f);
		Assert.Contains("RateBox prompt shown", Log);
		// Destroying Manager and clearing IntroMusicPlayed make the reload play the intro again.
		// The busy indicator shows until the next frame.
		Object.Destroy(GameObject.Find("Manager"));
		Master.IntroMusicPlayed = false;
		Master.ActiveMenu = "Settings";
		MenuMaster.PlaySceneLevel("menu");
		Assert.True(Handheld.activityIndicatorShown);
		Engine.Frame();
		Assert.False(Handheld.activityIndicatorShown);
		Is("Settings");
		Assert.Equal("intro", Clip);
		// After 3.1 s the intro gives way to the menu music. A later reload keeps that music and
		// must not add a second StoreManager.
		Run(3.1f);
		Assert.Equal("menu", Clip);
		Menu();
		Assert.Equal("menu", Clip);
		Assert.Single(Object.FindObjectsOfType<StoreManager>());
	}

	[Fact]
	public void TileOpensStore()
	{
		// Unbought content shows Buy, opens the store with that item first and remembers Home as
		// the view to go back to.
		Assert.Equal("Buy", Find<ContentBox>("TileCanyon").LblStatus.text);
		Tap("TileCanyon", "Button");
		Is("Store");
		Assert.StartsWith("Canyon ", Slots);
		Assert.Equal("Home", MenuViewStore.SourceView);
		Tap("Store", "Back");
		Is("Home");
	}

	[Fact]
	public void TilesOfBoughtContent()
	{
		PlayerPrefs.SetInt("Purchased_Canyon", 1);
		// Tile status follows the purchase flag within 0.55 s.
		Run(0.55f);
		Assert.Equal("Installed", Find<ContentBox>("TileCanyon").LblStatus.text);
		// A bought scenario becomes the selected one and opens Career, and bought FlightSim opens
		// its own view. An unbought aircraft opens the store with it first; once bought, it is
		// selected and Home stays.
		Tap("TileCanyon", "Button");
		Is("Career");
		Assert.Equal("Canyon", PlayerPrefs.GetString("Scenario"));
		PlayerPrefs.SetInt("Purchased_FlightSim", 1);
		View("Home");
		Tap("TileFlightSim", "Button");
		Is("FlightSimulator");
		View("Home");
		Tap("TileRAFALE", "Button");
		Assert.StartsWith("RAFALE Canyon ", Slots);
		Tap("Store", "Back");
		PlayerPrefs.SetInt("Purchased_RAFALE", 1);
		Tap("TileRAFALE", "Button");
		Assert.Equal("RAFALE", Master.Aircraft);
		Is("Home");
	}

	[Fact]
	public void StoreSlots()
	{
		MenuViewStore.ProductID = "";
		View("Store");
		// Without a product ID the slots follow Master.StoreItems; with one, that item is moved to
		// the front.
		Assert.Equal(string.Join(" ", Master.StoreItems.Select(s => s.ID)), Slots);
		StoreBox a = Find<StoreBox>("Slot0"), b = Find<StoreBox>("Slot1"), r = Find<StoreBox>("Slot6");
		Assert.Equal("Canyon|Fly the red canyons.|$0.99", a.LblTitle.text + "|" + a.LblDescription.text + "|" + a.LblPrice.text);
		Assert.StartsWith("Rafale|Delta-wing", r.LblTitle.text + "|" + r.LblDescription.text);
		Assert.Equal(64, r.TexIcon.mainTexture.width);
		var ads = Find<UILabel>("LblAds");
		Assert.True(ads.enabled);
		MenuViewStore.ProductID = "Arc";
		View("Store");
		Assert.Equal("Arc AllScenarios Canyon Artic Vulcano FlightSim RAFALE SU47 TORNADO", Slots);
		foreach (string id in new[] { "Canyon", "Artic", "Arc" }) PlayerPrefs.SetInt("Purchased_" + id, 1);
		Run(0.55f);
		// AllScenarios keeps its $2.99 price while Canyon, Artic and Arc are bought, and shows
		// Installed only once Vulcano is bought too.
		Assert.Equal("Installed|$2.99", a.LblPrice.text + "|" + b.LblPrice.text);
		PlayerPrefs.SetInt("Purchased_Vulcano", 1);
		Run(0.55f);
		Assert.Equal("Installed", b.LblPrice.text);
		MenuViewStore.ProductID = "";
		// With ads off, the ads label is hidden.
		Master.Ads = false;
		View("Store");
		Assert.False(ads.enabled);
	}

	[Fact]
	public void StoreBuy()
	{
		Tap("TileCanyon", "Button");
		// Buying Canyon unpaid fails with a message and stays in the store, and the store view is
		// logged twice.
		Tap("Slot0", "Buy");
		Is("Store");
		Assert.Equal(2, Log.Count(l => l == "DesignEvent SHOP:View:Canyon:Home"));
		Assert.Equal("The purchase was not completed.", MenuInfoBox.instance.message.text);
		// Leaving the store clears both ProductID and SourceView.
		Tap("Store", "Back");
		Is("Home");
		Assert.Equal("", MenuViewStore.ProductID + MenuViewStore.SourceView);
		// Once marked paid, buying the scenario opens Career with it selected, and buying the
		// aircraft selects it and returns to Home.
		BillingService.MarkPaid("product_vulcano");
		BillingService.MarkPaid("product_tornado");
		View("Store");
		Tap("Slot3", "Buy");
		Is("Career");
		Assert.Equal("Vulcano", PlayerPrefs.GetString("Scenario"));
		View("Store");
		Tap("Slot8", "Buy");
		Is("Home");
		Assert.Equal("TORNADO", Master.Aircraft);
		PlayerPrefs.SetInt("Purchased_FlightSim", 1);
		View("Store");
		Tap("Slot4", "Buy");
		Is("FlightSimulator");
		// With prefs wiped, Restore must mark the paid items in slots 3 and 8 as purchased again.
		PlayerPrefs.DeleteAll();
		Find<MenuViewStore>("Store").Restore();
		Assert.True(Master.StoreItems[3].isPurchased && Master.StoreItems[8].isPurchased);
	}

	[Fact]
	public void MoreGames()
	{
		View("Moregames");
		// Loading the view twice must not duplicate items: two entries, 200 apart down the grid.
		View("Moregames");
		var items = Find<MenuViewMoregames>("Moregames").grid.GetComponentsInChildren<MoreBox>();
		Assert.Equal(new[] { "Rally Drive Lite", "Heli Rescue" }, items.Select(i => i.LblName.text));
		Assert.Equal("Race on gravel and snow.", items[0].LblDescription.text);
		Assert.All(items, i => Assert.NotNull(i.TexIcon.mainTexture));
		Assert.Equal(new[] { 0f, -200f }, items.Select(i => i.transform.localPosition.y));
		Click(items[1]);
		Assert.Contains("OpenURL https://store.example/heli", Log);
		Tap("Moregames", "Back");
		Is("Home");
	}

	[Fact]
	public void Ads()
	{
		Find<MenuViewUnlocker>("Unlocker").TestAd();
		Assert.Contains("Heyzap mediation test suite shown", Log);
		EnterLevel("0301");
		Assert.Contains("DesignEvent AD:game_start:NotAvailable", Log);
		int n = 0;
		// With ads off, the callback runs at once and the fetched ad stays available. With ads on,
		// the ad is shown once and the callback still runs. A third call finds no ad, logs
		// NotAvailable and still calls back.
		Master.Ads = false;
		HZInterstitialAd.Fetch();
		AdController.Instance.ShowInterstitial("a", () => n++);
		Assert.Equal(1, n);
		Assert.True(HZInterstitialAd.IsAvailable());
		Master.Ads = true;
		AdController.Instance.ShowInterstitial("b", () => n++);
		Assert.Equal(2, n);
		Assert.Single(Log, "INTRO - Show ad");
		AdController.Instance.ShowInterstitial("c", () => n++);
		Assert.Equal(3, n);
		Assert.Contains("DesignEvent AD:c:NotAvailable", Log);
	}

	[Fact]
	public void InfoBox()
	{
		var box = MenuInfoBox.instance;
		box.ShowMessage("m", "more");
		// A message slides the box to -75, and Detail toggles it between 0 and -75.
		Run(2f);
		At(-75);
		Tap("InfoBox", "Detail");
		Run(2f);
		At(0);
		Tap("InfoBox", "Detail");
		Run(2f);
		At(-75);
		// A detail that is a URL is opened instead.
		box.ShowMessage("n", "http://site.example");
		Tap("InfoBox", "Detail");
		Assert.Contains("OpenURL http://site.example", Log);
		// The box stays at -75 through 5.5 s more, then slides to -200 within 2 s.
		Run(5.5f);
		At(-75);
		Run(2f);
		At(-200);
		box.ShowMessage("o", "plain");
		Tap("InfoBox", "Detail");
		// A plain detail opens nothing and is shown as text.
		Assert.Single(Log, l => l.StartsWith("OpenURL"));
		Assert.Equal("plain", box.detailMessage.text);
	}

	[Fact]
	public void LoadingPanel()
	{
		var load = Find<Loading>("Loading");
		var panel = load.startPanelManager;
		var p = panel.GetComponent<UIPanel>();
		Master.SelectedPlayBox = PlayBox.PlayBoxes.Find(b => b.ID == "0301");
		Master.LoadingTexture = null;
		load.gameObject.SetActive(true);
		Run(0.1f);
		// Keyboard input must make StartLoading select the start button.
		Master.InputKeyboard = true;
		load.StartLoading();
		Master.InputKeyboard = false;
		Assert.NotNull(Master.LoadingTexture);
		Assert.Same(load.startButton.gameObject, UICamera.selectedObject);
		Assert.True(panel.gameObject.activeInHierarchy && p.alpha == 1f);
		Assert.Equal(Master.SelectedPlayBox.FullTitleAndNumber, panel.LblTitle.text);
		// While the panel shows, the menu view is hidden. After Back it returns between 0.2 and
		// 0.35 s, and both loading objects close.
		Assert.False(ActiveView.gameObject.activeSelf);
		Click(load.backButton);
		Run(0.2f);
		Assert.False(ActiveView.gameObject.activeSelf);
		Run(0.15f);
		Assert.True(ActiveView.gameObject.activeSelf);
		Assert.False(load.gameObject.activeSelf || panel.gameObject.activeSelf);
		load.gameObject.SetActive(true);
		load.StartLoading();
		Assert.True(load.startButton.isEnabled && load.backButton.isEnabled && panel.gameObject.activeInHierarchy && p.alpha == 1f);
		var box = Master.SelectedPlayBox;
		// Continue marks the mission to be continued.
		Tap("StartPanel", "Continue");
		Run(0.4f);
		Assert.True(box.Continue);
		Back();
		Is("Career");
		Master.SelectedPlayBox = box;
		load = Find<Loading>("Loading");
		load.gameObject.SetActive(true);
		load.StartLoading();
		Input.acceleration = Vector3.one;
		// Start disables both buttons at once, logs PLAY:Start and loads scene3 within 0.4 s. It
		// takes the tilt held during loading as calibration and clears Continue.
		Click(load.startButton);
		Assert.False(load.startButton.isEnabled || load.backButton.isEnabled);
		Assert.Contains("DesignEvent PLAY:Start:Mission:0301", Log);
		Run(0.4f);
		Input.acceleration = Vector3.zero;
		Assert.Equal("scene3", Application.loadedLevelName);
		Assert.Equal(Vector3.one, InputManager.ActiveInputManager.Calibration);
		Assert.False(box.Continue);
		// Back from 0604 leads to FlightSimulator, not Career.
		EnterLevel("0604");
		Back();
		Is("FlightSimulator");
	}

	[Fact]
	public void ResetUnlockerLite()
	{
		Master.Ads = false;
		View("Unlocker");
		var u = Find<MenuViewUnlocker>("Unlocker");
		// With ads off the slider shows 0, and Reset turns it back to 1.
		Assert.Equal(0f, u.mSldAds.value);
		u.Settings();
		Is("Settings");
		View("Reset");
		Find<MenuViewReset>("Reset").Reset();
		Is("Settings");
		View("Unlocker");
		Assert.Equal(1f, u.mSldAds.value);
		Assert.True(Find<LiteControl>("LiteBadge").gameObject.activeSelf);
		Master.LiteVersion = false;
		// A non-lite menu hides the badge. LiteVersion is set back before the assert, so a failing
		// assert cannot leave it false.
		Menu();
		bool lite = Find<LiteControl>("LiteBadge").gameObject.activeSelf;
		Master.LiteVersion = true;
		Assert.False(lite);
		Master.Ads = false;
		EnterLevel("0301");
		var locked = Find<GUIText>("Locked");
		// The Locked label follows Master.Ads when enabled: hidden with ads off, shown after
		// re-enabling with ads on.
		Assert.False(locked.enabled);
		Master.Ads = true;
		locked.gameObject.SetActive(false);
		locked.gameObject.SetActive(true);
		Assert.True(locked.enabled);
	}
}
