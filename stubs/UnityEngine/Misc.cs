// Stand-in for Unity's engine API (UnityEngine, .SceneManagement, .UI): time, input, log, prefs, components, UI. Plain stand-in code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) { s = seconds; } }
	public sealed class Coroutine : YieldInstruction { internal System.Collections.IEnumerator it; internal MonoBehaviour mb; internal double wake; internal int frame; internal bool done; internal Coroutine wait; }

	// A frame is 0.02 s of unscaled time; scaled values follow timeScale.
	public static class Time
	{
		public static float time => (float)Host.time;
		public static float deltaTime => Host.inFixed ? fixedDeltaTime : Host.dt;
		/// <summary>
		/// Fixed at 0.02 with no setter; in Unity that value is only the default, and assigning
		/// Time.fixedDeltaTime changes it.
		/// </summary>
		public static float fixedDeltaTime => 0.02f;
		public static float timeScale { get; set; } = 1;
		public static int frameCount => Host.frame;
	}

	public enum KeyCode
	{
		None = 0, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Host.held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);
	}

	public static class Debug
	{
		public static void Log(object message) => Host.log(message?.ToString());
		public static void LogWarning(object message) => Host.log("Warning: " + message);
		public static void LogError(object message) => Host.log("Error: " + message);
	}

	public static class Application { public static int targetFrameRate = -1; }

	public static class Resources
	{
		public static Object Load(string path) => Host.res.TryGetValue(path, out var o) ? o : null;
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	// A device stand-in the host or a test may set.
	public static class SystemInfo
	{
		public static int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20), graphicsMemorySize;
		public static bool graphicsMultiThreaded;
	}

	// Kept in memory; Save() writes `path` as lines key<TAB>type<TAB>value, and first use reads it back.
	public static class PlayerPrefs
	{
		public static string path = "playerprefs.txt";
		static Dictionary<string, object> d;
		static Dictionary<string, object> D
		{
			get
			{
				if (d != null) return d;
				d = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (var l in File.ReadAllLines(path))
					{
						var p = l.Split('\t');
						if (p.Length < 3) continue;
						var v = Regex.Unescape(p[2]); var c = CultureInfo.InvariantCulture;
						d[Regex.Unescape(p[0])] = p[1] == "int" ? int.Parse(v, c) : (object)v;
					}
				return d;
			}
		}
		static string E(object v) => Convert.ToString(v, CultureInfo.InvariantCulture).Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => D[key] = value;
		public static void SetString(string key, string value) => D[key] = value ?? "";
		public static bool HasKey(string key) => D.ContainsKey(key);
		public static void DeleteAll() => D.Clear();
		public static void Save() => File.WriteAllLines(path, D.Select(p => E(p.Key) + "\t" + (p.Value is int ? "int" : "string") + "\t" + E(p.Value)));
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (var g in Host.all)
					if (!g.prefab && g.tag == "MainCamera" && g.activeInHierarchy)
						foreach (var c in g.comps) if (c is Camera k && k.en) return k;
				return null;
			}
		}
	}

	/// <summary>
	/// This stub only stores parameters and plays nothing: speed is never read, and a trigger stays
	/// true. Unity's Animator runs states and resets a trigger once a transition uses it.
	/// </summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		Dictionary<string, bool> p = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => p[name] = value;
		public bool GetBool(string name) => p.TryGetValue(name, out var v) && v;
		public void SetTrigger(string name) => p[name] = true;
	}

	public class Material : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Renderer : Component { public bool enabled = true; public Material material; }
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TextMesh : Component { public string text = ""; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public void Play() => PlayOneShot(clip);
		/// <summary>
		/// Plays no sound: it only logs the clip's name, and volumeScale and volume are ignored,
		/// whereas Unity plays the clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			if (clip) Debug.Log("Sound: " + clip.name);
			else Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
		}
	}

	// Path finding stand-in: desiredVelocity heads straight (horizontally) for the destination; it moves nothing.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance;
		public bool updatePosition = true, updateRotation = true;
		bool has;
		Vector3 dest;
		public Vector3 destination { get => has ? dest : transform.position; set { dest = value; has = true; } }
		public bool SetDestination(Vector3 target) { destination = target; return true; }
		public Vector3 desiredVelocity
		{
			get
			{
				if (!has) return Vector3.zero;
				var d = dest - transform.position; d.y = 0;
				return d.magnitude <= stoppingDistance ? Vector3.zero : d.normalized * speed;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name { get; internal set; } }
	public static class SceneManager
	{
		// Applied at once outside a frame, at the end of the frame when a script asks.
		public static void LoadScene(string sceneName) { if (Host.inFrame) Host.next = sceneName; else Host.Load(sceneName); }
		public static Scene GetActiveScene() => new Scene { name = Host.scene };
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour { public Color color = Color.white; }
	public class Text : Graphic { public string text = ""; }
	public class Image : Graphic { public Sprite sprite; }
	public class Button : MonoBehaviour { }
	public class Toggle : MonoBehaviour { public bool isOn; }
}
