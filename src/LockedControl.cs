/*
 * Enables this object's GUIText only when both lite version and ads are on.
 */
using UnityEngine;

public class LockedControl : MonoBehaviour
{
	void OnEnable()
	{
		if (Master.LiteVersion && Master.Ads)
			GetComponent<GUIText>().enabled = true;
		else
			GetComponent<GUIText>().enabled = false;
	}
}
