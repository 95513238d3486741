/*
 * Keeps game-wide state in static fields, persistent settings as properties over PlayerPrefs, and
 * fixed catalogues of aircraft, scenarios and store products. Each setting returns its default
 * until a value has been written under its key. SelectedAircraftItem ties the Aircraft setting to
 * the aircraft catalogue. The mission helpers read SelectedPlayBox, so it must be set before they
 * are called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Game-wide state and the catalogue. Settings are read from and written to PlayerPrefs, so
/// ResetPrefs brings back their defaults.
/// </summary>
public static class Master
{
	public enum eMarket { Google, Apple, Amazon }

	public static eGameState GameState = eGameState.NONE;
	public static bool Paused;
	public static bool Replay;
	public static bool RemoteControlled;
	public static bool IntroMusicPlayed;
	public static string ActiveMenu = string.Empty;
	public static Texture LoadingTexture;
	public static bool InputKeyboard;
	public static PlayBox SelectedPlayBox;
	public static bool LiteVersion = true;
	public static bool IsStandalone;
	public static eMarket Market = eMarket.Google;
	public static readonly CultureInfo AppCulture = CultureInfo.InvariantCulture;

	public static bool Ads
	{
		// A missing key reads as 1, so ads start on. Any stored value other than 1 reads as false.
		get { return PlayerPrefs.GetInt("Ads", 1) == 1; }
		set { PlayerPrefs.SetInt("Ads", value ? 1 : 0); }
	}

	public static bool ControlModeFull
	{
		get { return PlayerPrefs.GetInt("ControlModeFull", 1) == 1; }
		set { PlayerPrefs.SetInt("ControlModeFull", value ? 1 : 0); }
	}

	public static bool ControlModeSimulation
	{
		// Defaults to 0, so simulation mode stays off until it is set.
		get { return PlayerPrefs.GetInt("ControlModeSimulation", 0) == 1; }
		set { PlayerPrefs.SetInt("ControlModeSimulation", value ? 1 : 0); }
	}

	public static string WeatherEngine
	{
		// Unset, this gives "random".
		get { return PlayerPrefs.GetString("WeatherEngine", "random"); }
		set { PlayerPrefs.SetString("WeatherEngine", value); }
	}

	public static string Scenario
	{
		get { return PlayerPrefs.GetString("Scenario", "Canyon"); }
		set { PlayerPrefs.SetString("Scenario", value); }
	}

	public static string Aircraft
	{
		get { return PlayerPrefs.GetString("Aircraft", "M29"); }
		set { PlayerPrefs.SetString("Aircraft", value); }
	}

	public static string CurrentLanguage
	{
		get { return PlayerPrefs.GetString("Language", "english"); }
		set { PlayerPrefs.SetString("Language", value); }
	}

	/// <summary>
	/// IDs here are what the Aircraft setting stores. SelectedAircraftItem and GetRandomAircraft
	/// look them up.
	/// </summary>
	public static readonly List<AircraftItem> Aircrafts = new List<AircraftItem> {
		new AircraftItem { ID = "M29", Name = "M-29", Description = "M-29 Fulcrum", Details = "Agile twin-engine fighter." },
		new AircraftItem { ID = "RAFALE", Name = "Rafale", Description = "Rafale", Details = "Delta-wing multirole fighter with canards." },
		new AircraftItem { ID = "SU47", Name = "Su-47", Description = "Su-47 Berkut", Details = "Forward-swept wing demonstrator." },
		new AircraftItem { ID = "TORNADO", Name = "Tornado", Description = "Tornado", Details = "Swing-wing strike aircraft." }
	};

	/// <summary>
	/// These IDs match StoreItem IDs, so a scenario's "Purchased_" key is set by its own purchase
	/// or by a bundle that lists it.
	/// </summary>
	public static readonly List<ScenarioItem> Scenarios = new List<ScenarioItem> {
		new ScenarioItem { ID = "Canyon" },
		new ScenarioItem { ID = "Artic" },
		new ScenarioItem { ID = "Arc" },
		new ScenarioItem { ID = "Vulcano" },
		new ScenarioItem { ID = "FlightSim" }
	};

	/// <summary>
	/// Scenario items list themselves in Scenarios, a bundle lists its members with ';', aircraft
	/// list nothing.
	/// </summary>
	public static readonly List<StoreItem> StoreItems = new List<StoreItem> {
		new StoreItem { ID = "Canyon", ProductID = "product_canyon", Scenarios = "Canyon", FormattedPrice = "$0.99" },
		new StoreItem { ID = "Artic", ProductID = "product_artic", Scenarios = "Artic", FormattedPrice = "$0.99" },
		new StoreItem { ID = "Arc", ProductID = "product_arc", Scenarios = "Arc", FormattedPrice = "$0.99" },
		new StoreItem { ID = "Vulcano", ProductID = "product_vulcano", Scenarios = "Vulcano", FormattedPrice = "$0.99" },
		new StoreItem { ID = "FlightSim", ProductID = "product_flightsim", Scenarios = "FlightSim", FormattedPrice = "$1.99" },
		new StoreItem { ID = "AllScenarios", ProductID = "product_allscenarios", Scenarios = "Canyon;Artic;Arc;Vulcano", FormattedPrice = "$2.99" },
		new StoreItem { ID = "RAFALE", ProductID = "product_rafale", Scenarios = string.Empty, FormattedPrice = "$0.99" },
		new StoreItem { ID = "SU47", ProductID = "product_su47", Scenarios = string.Empty, FormattedPrice = "$0.99" },
		new StoreItem { ID = "TORNADO", ProductID = "product_tornado", Scenarios = string.Empty, FormattedPrice = "$0.99" }
	};

	/// <summary>
	/// One generator is shared by every call. Next(Count) returns a value from 0 to Count-1.
	/// </summary>
	static readonly System.Random random = new System.Random();

	public static AircraftItem SelectedAircraftItem
	{
		// Gives null when the stored ID matches no catalogue entry.
		get { return Aircrafts.FirstOrDefault(a => a.ID == Aircraft); }
	}

	public static void ResetPrefs()
	{
		// This deletes every PlayerPrefs key, not only these settings. The "Purchased_" and
		// "Record_" keys go as well.
		PlayerPrefs.DeleteAll();
	}

	public static string GetGAMissionType()
	{
		// Needs SelectedPlayBox to be set; with null this throws NullReferenceException.
		return SelectedPlayBox.playBoxType.ToString();
	}

	public static string GetGAMissionID()
	{
		return SelectedPlayBox.ID;
	}

	public static string GetRandomAircraft()
	{
		// With four aircraft, Next(4) returns 0 to 3. For example, 2 picks "SU47".
		return Aircrafts[random.Next(Aircrafts.Count)].ID;
	}
}
