// Stand-in for the Unity engine (not this project's): the frame loop, coroutines, Invoke, time and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>The host's side of the engine: it calls Frame once per frame, as Unity's player loop does.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static bool building;
		static bool inFrame;
		static string pendingScene;
		static List<Routine> routines = new List<Routine>();
		static List<Invocation> invocations = new List<Invocation>();

		class Routine { public MonoBehaviour owner; public IEnumerator it; public int frame; public float until; public bool endOfFrame; }
		class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

		/// <summary>Runs one frame: Start, FixedUpdate (while time runs), Update, Invoke, coroutines, image effects, end of frame, then a pending scene load.</summary>
		public static void Frame(float deltaTime = 0.02f)
		{
			inFrame = true;
			Input.BeginFrame();
			Time.frameCount++;
			Time.unscaledDeltaTime = deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			try
			{
				var live = Live();
				foreach (Behaviour b in live)
					if (!b.started && b.isActiveAndEnabled) { b.started = true; b.Call("Start"); }
				// FixedUpdate runs once per frame whenever scaled time advances, unlike Unity,
				// which runs it on a fixed timestep, zero or several times in a frame.
				if (Time.deltaTime > 0)
					foreach (Behaviour b in live) if (b.isActiveAndEnabled) b.Call("FixedUpdate");
				foreach (Behaviour b in live) if (b.isActiveAndEnabled) b.Call("Update");
				foreach (Invocation i in invocations.ToArray())
				{
					if (!invocations.Contains(i) || Time.time < i.at || !i.owner.gameObject.activeInHierarchy) continue;
					if (i.rate > 0) i.at += i.rate; else invocations.Remove(i);
					i.owner.Call(i.method);
				}
				Resume(false);
				// Only cameras with an image effect render here, unlike Unity, which renders every
				// enabled camera each frame.
				foreach (Camera cam in Live().OfType<Camera>())
					if (cam.isActiveAndEnabled && cam.ImageEffect() != null) cam.Render();
				Resume(true);
			}
			finally
			{
				inFrame = false;
				Input.EndFrame();
			}
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; Load(s); }
		}

		static List<Behaviour> Live()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList();
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (r.endOfFrame == endOfFrame && Time.frameCount >= r.frame && Time.time >= r.until) Step(r);
			}
		}

		static void Step(Routine r)
		{
			if (!r.it.MoveNext()) { routines.Remove(r); return; }
			object wait = r.it.Current;
			// Any other yielded value, including a Coroutine from StartCoroutine, waits one frame,
			// unlike Unity, which waits until a yielded Coroutine finishes.
			r.endOfFrame = wait is WaitForEndOfFrame;
			r.frame = r.endOfFrame ? Time.frameCount : Time.frameCount + 1;
			r.until = wait is WaitForSeconds ? Time.time + ((WaitForSeconds)wait).seconds : 0f;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator it)
		{
			var r = new Routine { owner = owner, it = it };
			routines.Add(r);
			Step(r);
			return new Coroutine();
		}

		internal static void StopAll(MonoBehaviour owner) { routines.RemoveAll(r => r.owner == owner); }
		internal static void Invoke(MonoBehaviour owner, string method, float delay, float rate)
		{
			invocations.Add(new Invocation { owner = owner, method = method, at = Time.time + delay, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		internal static void Wake(GameObject g)
		{
			if (building || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray()) c.Wake();
			foreach (Transform t in g.transform.children.ToArray()) if (t.gameObject.active) Wake(t.gameObject);
		}

		internal static void Sleep(GameObject g)
		{
			foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray()) if (b.enabled && b.awoken) b.Call("OnDisable");
			foreach (Transform t in g.transform.children.ToArray()) if (t.gameObject.active) Sleep(t.gameObject);
		}

		internal static void LoadScene(string name)
		{
			if (inFrame) pendingScene = name;
			else Load(name);
		}

		/// <summary>The old scene's objects go; the host builds the new one in SceneManager.sceneLoaded, then its objects wake as a loaded scene does.</summary>
		static void Load(string name)
		{
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep && !g.asset).ToList()) g.Remove();
			Application.loadedLevelName = name;
			var before = new HashSet<GameObject>(objects);
			building = true;
			try { SceneManager.OnLoaded(name); }
			finally { building = false; }
			foreach (GameObject g in objects.Where(g => !before.Contains(g)).ToList())
				if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) c.Wake();
		}
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine); }
		public void StopAllCoroutines() { Engine.StopAll(this); }
		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; }
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		/// <summary>Told after the old scene's objects are gone, so the host can build the new scene's objects.</summary>
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
		internal static void OnLoaded(string name) { if (sceneLoaded != null) sceneLoaded(new Scene { name = name }, LoadSceneMode.Single); }
	}
}
