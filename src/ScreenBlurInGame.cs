/*
 * Shows a dark overlay in place of a blur. It creates a small texture, sets part of it to black,
 * and shows it tinted with 40% alpha black before sending the end message.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScreenBlurInGame : ScreenBlurBase {


	private float originalNearClipPlane = 1;
	private readonly Color blackFadeColor = new Color(0,0,0,0.4f);
	protected override void InitCamera()
	{
		
	}

	protected override void UnsetCamera()
	{
		
	}

	protected override IEnumerator blurEffect()
	{
		int width = Screen.width / 16 * 2;
		int height = Screen.height / 16 * 2;
		
		Texture2D captured = new Texture2D(width, height, TextureFormat.RGB24, false);
		captured.filterMode = FilterMode.Trilinear;
		
		
		yield return new WaitForEndOfFrame();

		uiTexture.mainTexture = captured;

		Color[] colors = captured.GetPixels();
		
		
		// The inner index covers only the first width entries, which is the bottom row, so each
		// outer pass writes that same row.
		for (var x = 1; x < height; x++) {
			for (var y = 0; y < width; y++) 
			{
				colors[y] = Color.black;
			}
			
		}
		
		captured.SetPixels(colors);
		captured.Apply();
		
		uiTexture.color = blackFadeColor;
		yield return null;
		
		
		DoAtEnd();
		
		
	}
}
