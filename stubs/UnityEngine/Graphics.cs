// Stand-in for the Unity engine (not this project's): cameras, textures with real pixels, materials, audio and legacy GUI elements. Nothing is drawn on a screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		internal Color[] pixels;
		public int width { get; private set; }
		public int height { get; private set; }
		public FilterMode filterMode;
		internal Texture(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : base(width, height) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : base(width, height) { }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color32[] GetPixels32() { return pixels.Select(c => (Color32)c).ToArray(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }
		public void SetPixels32(Color32[] colors) { pixels = colors.Select(c => (Color)c).ToArray(); }
		public void Apply() { }

		/// <summary>Copies a block of RenderTexture.active into this texture at (x, y).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture src = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					pixels[(destY + y) * width + destX + x] = src.pixels[((int)source.y + y) * src.width + (int)source.x + x];
		}
	}

	public class RenderTexture : Texture
	{
		static readonly List<RenderTexture> temporaries = new List<RenderTexture>();
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth = 0) : base(width, height) { }
		public static RenderTexture GetTemporary(int width, int height) { var t = new RenderTexture(width, height); temporaries.Add(t); return t; }
		public static void ReleaseTemporary(RenderTexture t) { temporaries.Remove(t); }
		/// <summary>How many temporary textures are taken and not yet released.</summary>
		public static int temporaryCount { get { return temporaries.Count; } }
		public void DiscardContents() { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material() { }
		public void SetTexture(string name, Texture value) { properties[name] = value; }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public Texture GetTexture(string name) { object v; return properties.TryGetValue(name, out v) ? v as Texture : null; }
		public float GetFloat(string name) { object v; return properties.TryGetValue(name, out v) ? (float)v : 0f; }
	}

	/// <summary>Blit copies (and scales) the pixels; the material's shader passes are not run here.</summary>
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
		{
			if (dest == null) return;
			for (int y = 0; y < dest.height; y++)
				for (int x = 0; x < dest.width; x++)
					dest.pixels[y * dest.width + x] = source.pixels[y * source.height / dest.height * source.width + x * source.width / dest.width];
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Color backgroundColor = Color.black;
		public RenderTexture targetTexture;

		/// <summary>Perspective projection from the camera's position, looking along +z: x and y in 0..1 across the view, z the depth.</summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = p - transform.position;
			float f = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3(0.5f + v.x / (v.z * f * aspect) * 0.5f, 0.5f + v.y / (v.z * f) * 0.5f, v.z);
		}

		/// <summary>Fills the frame with the background colour, runs the first image effect on it, and writes the target.</summary>
		public void Render()
		{
			var frame = new RenderTexture(targetTexture != null ? targetTexture.width : Screen.width, targetTexture != null ? targetTexture.height : Screen.height);
			for (int i = 0; i < frame.pixels.Length; i++) frame.pixels[i] = backgroundColor;
			MonoBehaviour effect = ImageEffect();
			if (effect != null) effect.GetType().GetMethod("OnRenderImage", Any).Invoke(effect, new object[] { frame, targetTexture });
			else Graphics.Blit(frame, targetTexture, null, 0);
		}

		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>The first enabled component of this camera with an OnRenderImage, or null.</summary>
		internal MonoBehaviour ImageEffect()
		{
			return GetComponents<MonoBehaviour>().FirstOrDefault(m => m.enabled && m.GetType().GetMethod("OnRenderImage", Any) != null);
		}
	}

	public class Projector : Behaviour { public Material material; }

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>Plays silently: it is playing from Play until Stop or until its clip's length has passed.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		bool playing;
		float startedAt;
		public void Play() { playing = clip != null; startedAt = Time.realtimeSinceStartup; }
		public void Stop() { playing = false; }
		public bool isPlaying { get { return playing && Time.realtimeSinceStartup - startedAt < clip.length; } }
	}

	public class GUIText : Behaviour { public string text; }
	public class GUITexture : Behaviour { }
	public class Font : Object { }
}
