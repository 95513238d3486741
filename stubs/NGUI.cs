// Small working replacement for the NGUI kit (not this project's): widgets keep their state, buttons run their handlers, grids lay out, tweens play, and Localization reads Resources/Localization.csv.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour { public Color color = Color.white; }

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public Font trueTypeFont;
	/// <summary>No width is set on labels here, so nothing wraps.</summary>
	public bool Wrap(string text, out string final) { final = text; return true; }
}

public class UISprite : UIWidget { }
public class UITexture : UIWidget { public Texture mainTexture; }
public class UIPanel : MonoBehaviour { public float alpha = 1f; }
public class UISlider : MonoBehaviour { public float value; }
/// <summary>Scales the UI so that the screen is 2 units high, as NGUI's pixel-perfect root does.</summary>
public class UIRoot : MonoBehaviour { void Awake() { transform.localScale = Vector3.one * (2f / Screen.height); } }
public class UIScrollView : MonoBehaviour { public void ResetPosition() { } }

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public List<Action> onClick = new List<Action>();
	/// <summary>Sent by the UI camera when the player clicks; the handlers run only while the button is enabled.</summary>
	void OnClick() { if (isEnabled) foreach (Action a in onClick.ToArray()) a(); }
}

/// <summary>Reposition lays the active children out in a column, cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(0f, -cellHeight * i++, 0f);
	}
}

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }
	public static ControlScheme currentScheme = ControlScheme.Touch;
	public static GameObject selectedObject;
}

/// <summary>Plays from 0 to 1 over duration once enabled, calling OnUpdate each frame.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float factor;
	protected virtual void OnEnable() { factor = 0f; }
	void Update()
	{
		factor = Mathf.Clamp01(factor + Time.deltaTime / duration);
		OnUpdate(factor, factor >= 1f);
		if (factor >= 1f) enabled = false;
	}
	public void ResetToBeginning() { factor = 0f; OnUpdate(0f, false); }
	protected abstract void OnUpdate(float factor, bool isFinished);
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? UnityEngine.Object.Instantiate(prefab) : new GameObject("GameObject");
		go.transform.parent = parent.transform;
		return go;
	}

	public static void Destroy(UnityEngine.Object obj) { UnityEngine.Object.Destroy(obj); }

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}

/// <summary>A key column, then one column per language named in the header row; Get returns the key when there is no text.</summary>
public static class Localization
{
	static Dictionary<string, string[]> table;
	static string[] languages;
	public static string language = "english";

	public static string Get(string key)
	{
		if (table == null) Load();
		string[] row;
		int col = Array.IndexOf(languages, language);
		if (col < 1) col = 1;
		return table.TryGetValue(key, out row) && col < row.Length && row[col].Length > 0 ? row[col] : key;
	}

	static void Load()
	{
		table = new Dictionary<string, string[]>();
		var asset = Resources.Load("Localization") as TextAsset;
		List<string[]> rows = asset == null ? new List<string[]>() : ParseCsv(asset.text);
		languages = rows.Count > 0 ? rows[0] : new string[0];
		foreach (string[] row in rows.Skip(1)) if (row[0].Length > 0) table[row[0]] = row;
	}

	static List<string[]> ParseCsv(string text)
	{
		var rows = new List<string[]>();
		var row = new List<string>();
		var cell = new System.Text.StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); }
			else if (c == '\n') { row.Add(cell.ToString()); cell.Clear(); rows.Add(row.ToArray()); row.Clear(); }
			else if (c != '\r') cell.Append(c);
		}
		if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row.ToArray()); }
		return rows;
	}
}
