/*
 * Types text into a UILabel: setText stores it and, when animating, Update reveals a growing
 * prefix at 40 characters per second of real time, so it keeps running while Time.timeScale is
 * zero. OnEnable replays the localized text when a key is set.
 */
using UnityEngine;
using System.Linq;

[RequireComponent(typeof(UILabel))]
public class UILabelWriter : MonoBehaviour {

	public string LocalizationKey = string.Empty;
	public bool wrapPrevent = false;

	float timeToAnimate = 1f;
	int charPerSecond = 40;
	float timeStart;

	[HideInInspector]
	public UILabel label; 
	bool animation = false;
	bool alreadyWrapped = false;
	 
	string text;

	void Awake () {
		label = GetComponent<UILabel>();	       
	}

	void Start () {
		if (wrapPrevent)
			label.Wrap (text, out text);
	}
	
	void OnEnable () {
		if (!string.IsNullOrEmpty (LocalizationKey)) {
			setText (Localization.Get (LocalizationKey),true);
		}
	}
	
	public void setText (string _text, bool animate) {
		if (label == null) label = GetComponent<UILabel>();
		
		text = _text;
		// For example 120 characters / 40 gives 3 seconds; empty text skips animation.
		timeToAnimate = (float)text.Length/charPerSecond;

		if (animate && text.Length > 0) {
			animation = true;
			alreadyWrapped = false;
			timeStart = Time.realtimeSinceStartup;
		}
    else {
      label.text = text;
    }
	}

	// ANIMATION
	void Update () {
		if (animation) {			
			float progress = Mathf.Clamp01((Time.realtimeSinceStartup-timeStart)/timeToAnimate);
			if (progress < 1) {
				// Wraps once, before slicing, so the revealed prefix uses the final wrapped text.
				if (progress> 0 && !alreadyWrapped && wrapPrevent) {
					alreadyWrapped = true;
					Debug.Log (string.Format ("Wrap Text:{0} - {1}",label.gameObject.name,label.gameObject.activeInHierarchy));
					label.Wrap (text, out text);
				}
				int pos = (int)(text.Length * progress);
				string modifiedTxt = text.Substring (0, pos);
				int left = modifiedTxt.Count (a => a == '[');
				int right = modifiedTxt.Count (a => a == ']');
				// For "[ff0000]Hi" at pos 3, "[ff" has an unclosed '[', so the prefix extends to
				// index 7, showing "[ff0000]".
				if (right < left) {
					int closeIndex = text.IndexOf (']', pos);
					modifiedTxt = text.Substring (0, closeIndex + 1);
				}
				label.text = modifiedTxt;
			}
			else {
				// Progress 1 shows the full text and stops the animation.
				label.text = text;
				animation = false;
			}
		}
	}

}
