/*
 * Tweens a value from 0 to 1 and uses it to pick the sibling UILabel's font: FontStart at or below
 * 0.01, FontEnd above.
 */
using UnityEngine;


public class TweenFont : UITweener {
	public Font FontStart;
	public Font FontEnd;

	protected float _value;

	[System.Obsolete("Use 'value' instead")]
	public float alpha { get { return this.value; } set { this.value = value; } }

	/// <summary>
	/// Tween's current value.
	/// </summary>

	public float value {
		get {
			return this._value;
		}
		set {
			this._value = value;
			// Any value above 0.01 selects FontEnd, so the swap happens almost immediately.
			if (this._value > 0.01f)
				GetComponent<UILabel>().trueTypeFont = FontEnd;
			else
				GetComponent<UILabel>().trueTypeFont = FontStart;
		}
	}
	
	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { this.value = Mathf.Lerp(0f,1f,factor); }
}
