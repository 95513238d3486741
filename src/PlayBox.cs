using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One playable level of the menus, read from Resources/PlayBoxes.txt. Scores are points (higher
/// is better) or, where lowerIsBetter, times in seconds; medals need a nonzero value at least as
/// good as their threshold.
/// </summary>
public class PlayBox
{
	public enum PlayBoxType { Challenge, Mission, Tutorials, Competition, FreeFlight, FlightSimulator }

	public static List<PlayBox> PlayBoxes = new List<PlayBox>();
	/// <summary>
	/// Medals won in this session, as text.
	/// </summary>
	public static List<string> AchievementsUnlocked = new List<string>();

	public string ID;
	public PlayBoxType playBoxType;
	public string sceneName;
	public string nextID;
	public string aircraft;
	public bool randomAircraft;
	public WeatherCondition weather;
	public bool lowerIsBetter;
	public float gold;
	public float silver;
	public float bronze;
	public string Title;
	public string BoxDescription;
	public bool Continue;
	public float score;
	public float record;

	public string TitleAndNumber
	{
		get { return string.Format("{0}. {1}", int.Parse(ID.Substring(ID.Length - 2)), Title); }
	}

	public string FullTitleAndNumber
	{
		get { return Localization.Get(playBoxType.ToString()) + " " + TitleAndNumber; }
	}

	/// <summary>
	/// One line a box: ID|type|scene|next ID|aircraft|random aircraft|weather|lower is better|gold|silver|bronze|title|description.
	/// </summary>
	public static void LoadPlayBoxes()
	{
		if (PlayBoxes.Count > 0)
			return;
		TextAsset data = (TextAsset)Resources.Load("PlayBoxes");
		foreach (string line in data.text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && l[0] != '#'))
		{
			string[] f = line.Split('|');
			PlayBox box = new PlayBox {
				ID = f[0], playBoxType = (PlayBoxType)Enum.Parse(typeof(PlayBoxType), f[1]), sceneName = f[2], nextID = f[3], aircraft = f[4],
				randomAircraft = bool.Parse(f[5]), weather = (WeatherCondition)Enum.Parse(typeof(WeatherCondition), f[6]), lowerIsBetter = bool.Parse(f[7]),
				gold = float.Parse(f[8], Master.AppCulture), silver = float.Parse(f[9], Master.AppCulture), bronze = float.Parse(f[10], Master.AppCulture),
				Title = f[11], BoxDescription = f[12]
			};
			box.LoadRecord();
			PlayBoxes.Add(box);
		}
	}

	public void LoadRecord()
	{
		record = PlayerPrefs.GetFloat("Record_" + ID, 0f);
	}

	/// <summary>
	/// Above 0 when a is better than b, 0 when equal, below 0 when worse.
	/// </summary>
	public int compareValue(float a, float b)
	{
		return lowerIsBetter ? b.CompareTo(a) : a.CompareTo(b);
	}

	public string formatValue(float value)
	{
		if (lowerIsBetter)
			return string.Format(Master.AppCulture, "{0}:{1:00.0}", (int)value / 60, value % 60f);
		return string.Format(Master.AppCulture, "{0:#,##0} pts", value);
	}

	public bool hasGold() { return hasGold(record); }
	public bool hasSilver() { return hasSilver(record); }
	public bool hasBronze() { return hasBronze(record); }
	public bool hasGold(float value) { return hasMedal(value, gold); }
	public bool hasSilver(float value) { return hasMedal(value, silver); }
	public bool hasBronze(float value) { return hasMedal(value, bronze); }

	bool hasMedal(float value, float threshold)
	{
		return threshold != 0f && value != 0f && compareValue(value, threshold) >= 0;
	}

	/// <summary>
	/// 3 stars for gold, 2 for silver, 1 for bronze, else 0.
	/// </summary>
	public int GetStars(float value)
	{
		return hasGold(value) ? 3 : hasSilver(value) ? 2 : hasBronze(value) ? 1 : 0;
	}

	public static int GetTotalStars()
	{
		return PlayBoxes.Sum(b => b.GetStars(PlayerPrefs.GetFloat("Record_" + b.ID, 0f)));
	}

	public static string GetMedalDescription()
	{
		return string.Join(", ", AchievementsUnlocked);
	}
}
