/*
 * Wraps the handheld activity indicator, starting it in the large Android style.
 */
using UnityEngine;

public class MenuUtils
{
	public static void StartActivityIndicator()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
	}
	
	public static void StopActivityIndicator()
	{
		Handheld.StopActivityIndicator();
	}
}
