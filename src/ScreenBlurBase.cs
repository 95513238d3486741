/*
 * Captures a downscaled frame from sourceCamera into the attached UITexture, blurs it in place
 * over ten frames, then sends an optional message to a target object. Each enable restarts the
 * coroutine. Subclasses hook InitCamera and UnsetCamera around the render, or replace the whole
 * effect.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScreenBlurBase : MonoBehaviour {

	protected UITexture uiTexture;
	public Camera sourceCamera;

	public GameObject AtEndTargetObject;
	public string AtEndTargetMessage;


	private void Awake()
	{
		uiTexture = gameObject.GetComponent<UITexture>();
	}

	private void OnEnable()
	{
		uiTexture.mainTexture = null;
		StartCoroutine(blurEffect());
	}

	public Texture GetBlurredTexture()
	{
		return uiTexture.mainTexture;
	}

	protected virtual void InitCamera()
	{
		
	}

	protected virtual void UnsetCamera()
	{
		
	}

	protected virtual void DoAtEnd()
	{
		if(AtEndTargetObject != null && !string.IsNullOrEmpty(AtEndTargetMessage))
		{
			AtEndTargetObject.SendMessage(AtEndTargetMessage,SendMessageOptions.DontRequireReceiver);
		}
	}

	protected virtual IEnumerator blurEffect()
	{
		float start = Time.realtimeSinceStartup;
		// The size is an eighth of the screen, rounded down to an even number, so 1920x1080 gives
		// 240x134.
		int width = Screen.width / 16 * 2;
		int height = Screen.height / 16 * 2;
		var rd = new RenderTexture(width, height, 24);
		Texture2D captured = new Texture2D(width, height, TextureFormat.RGB24, false);
		captured.filterMode = FilterMode.Trilinear;


		// Waits for the end of the frame before rendering into the temporary target and reading it
		// back.
		yield return new WaitForEndOfFrame();
		InitCamera();
		sourceCamera.targetTexture = rd;
		sourceCamera.Render();



		RenderTexture.active = rd;
		captured.ReadPixels(new Rect(0, 0, width, height), 0, 0);

		captured.Apply();
		sourceCamera.targetTexture = null;
		RenderTexture.active = null;
		DestroyImmediate(rd);
		UnsetCamera();

		uiTexture.mainTexture = captured;

		Color32[] colors = captured.GetPixels32();
		var pos = 0;

		for(var times = 0; times < 10; times++)
		{
			pos = 0;
			// The border rows and columns are skipped, so each neighbour index stays inside the
			// buffer. Each pixel becomes twice itself plus its four neighbours, divided by six,
			// and is written in place.
			for (var x = 1; x < height - 1; x++) {
				pos += width;
				for (var y = pos + 1; y < pos + width - 1; y++) 
				{
					var red = (colors[y].r << 1) + colors[y + 1].r + colors[y - 1].r + colors[y + width].r + colors[y - width].r;
					var green = (colors[y].g << 1) + colors[y + 1].g + colors[y - 1].g + colors[y + width].g + colors[y - width].g;
					var blue = (colors[y].b << 1) + colors[y + 1].b + colors[y - 1].b + colors[y + width].b + colors[y - width].b;

					colors[y] = new Color32((byte)(red / 6), (byte)(green / 6), (byte)(blue / 6), 1);
				}

			}

			captured.SetPixels32(colors);
			captured.Apply();

			// Spreads the passes so that one runs per frame.
			yield return null;

		}
		

		DoAtEnd();


	}
}
