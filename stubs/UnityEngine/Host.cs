// Stand-in for the Unity player loop, scene loading and object copying, plus the host's side (UnityEngine.Host, not Unity API) that drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> log = Console.WriteLine;
		internal static List<GameObject> all = new List<GameObject>();
		internal static List<Coroutine> cos = new List<Coroutine>();
		internal static List<(MonoBehaviour m, string f, double t, int n)> invokes = new List<(MonoBehaviour, string, double, int)>();
		internal static List<(Object o, double t)> doomed = new List<(Object, double)>();
		internal static Dictionary<string, Object> res = new Dictionary<string, Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static double time, acc;
		internal static int frame;
		internal static float dt = 0.02f;
		internal static bool inFrame, inFixed;
		internal static string scene = "", next;
		static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		const double Eps = 1e-4;

		public static IEnumerable<GameObject> Objects => all.Where(g => !g.prefab).ToArray();
		public static GameObject Find(string name) => all.FirstOrDefault(g => !g.prefab && g.name == name);
		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void RegisterResource(string path, Object prefab) => res[path] = prefab;
		public static GameObject MakePrefab(string name) => new GameObject(name) { prefab = true };
		public static void HoldKey(KeyCode k) { if (held.Add(k)) down.Add(k); }
		public static void ReleaseKey(KeyCode k) => held.Remove(k);
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void RunSeconds(float unscaledSeconds) => RunFrames((int)Math.Round(unscaledSeconds / 0.02));

		public static void Reset()
		{
			foreach (var g in all) { g.dead = true; foreach (var c in g.comps) c.dead = true; }
			all.Clear(); cos.Clear(); invokes.Clear(); doomed.Clear(); res.Clear(); scenes.Clear(); held.Clear(); down.Clear(); pairs.Clear();
			CnControls.CnInputManager.axes.Clear();
			time = acc = 0; frame = 0; dt = 0.02f; Time.timeScale = 1; inFrame = inFixed = false; scene = ""; next = null;
		}

		// Start pass, fixed steps (FixedUpdate + physics), Update, coroutines and Invokes, LateUpdate, destroys, scene load.
		public static void Frame()
		{
			inFrame = true; frame++;
			// Every frame lasts 0.02 s times timeScale, unlike Unity's variable frame time, so at
			// scale 1 each frame runs exactly one fixed step.
			double d = 0.02 * Time.timeScale;
			dt = (float)d; time += d; acc += d;
			Flush();
			foreach (var m in Scripts())
				if (m.live && !m.started) { m.started = true; if (Send(m, "Start") is IEnumerator e) m.StartCoroutine(e); }
			while (acc > 0.02 - 1e-9) { acc -= 0.02; inFixed = true; Each("FixedUpdate"); Physics(); inFixed = false; }
			Each("Update");
			foreach (var c in cos.ToArray())
				if (!c.done && c.frame < frame && time + Eps >= c.wake && (c.wait == null || c.wait.done)) Step(c);
			cos.RemoveAll(c => c.done);
			foreach (var i in invokes.ToArray())
				if (i.n < frame && time + Eps >= i.t && invokes.Remove(i) && i.m) Send(i.m, i.f);
			Each("LateUpdate");
			Flush();
			if (next != null) { var s = next; next = null; Load(s); }
			down.Clear(); inFrame = false;
		}

		static IEnumerable<MonoBehaviour> Scripts()
		{
			foreach (var g in all.ToArray())
				if (!g.prefab && !g.dead)
					foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m) yield return m;
		}
		static void Each(string msg) { foreach (var m in Scripts()) if (m.live && m.started && !m.dead) Send(m, msg); }

		static MethodInfo Method(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var mi)) return mi;
			for (var b = t; mi == null && b != null && b != typeof(MonoBehaviour); b = b.BaseType)
				mi = b.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(t, name)] = mi;
		}
		// Calls a script message by name; an exception is printed and the loop goes on.
		internal static object Send(MonoBehaviour o, string name, object arg = null)
		{
			var m = Method(o.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(o, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			return null;
		}
		static void Report(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());

		internal static Coroutine StartCo(MonoBehaviour m, IEnumerator it)
		{
			if (m.go.prefab || !m.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + m.name + "' is inactive!"); return null; }
			var c = new Coroutine { it = it, mb = m };
			cos.Add(c); Step(c);
			return c;
		}
		static void Step(Coroutine c)
		{
			bool more = false;
			try { more = c.it.MoveNext(); } catch (Exception e) { Report(e); }
			if (!more || c.done) { c.done = true; return; }
			var y = c.it.Current;
			c.frame = frame; c.wait = y as Coroutine; c.wake = y is WaitForSeconds w ? time + w.s : 0;
		}
		internal static void Stop(MonoBehaviour m) { foreach (var c in cos) if (c.mb == m) c.done = true; }

		// Brings a component's messages in line with its state: Awake once on first activation, OnEnable/OnDisable on change.
		internal static void Sync(Component c)
		{
			var g = c.go;
			bool act = !c.dead && !g.prefab && g.activeInHierarchy;
			var m = c as MonoBehaviour;
			if (act && !c.awoke)
			{
				c.awoke = true;
				if (m != null) { Send(m, "Awake"); act = !g.prefab && g.activeInHierarchy; }
			}
			if (c is Behaviour b && b.live != (act && b.en))
			{
				b.live = !b.live;
				if (m != null) Send(m, b.live ? "OnEnable" : "OnDisable");
			}
			if (m != null && !act) Stop(m);
		}
		internal static void SyncTree(GameObject g)
		{
			foreach (var c in g.comps.ToArray()) Sync(c);
			foreach (var k in g.tr.kids.ToArray()) SyncTree(k.go);
		}
		internal static void SetPrefab(GameObject g, bool v) { g.prefab = v; foreach (var k in g.tr.kids) SetPrefab(k.go, v); }

		static void Flush()
		{
			foreach (var d in doomed.ToArray()) if (time + Eps >= d.t) { doomed.Remove(d); Kill(d.o); }
		}
		static void Kill(Object o)
		{
			if (o.dead) return;
			if (o is GameObject g)
			{
				foreach (var k in g.tr.kids.ToArray()) Kill(k.go);
				foreach (var c in g.comps.ToArray()) Retire(c);
				g.dead = true; all.Remove(g); g.tr.p?.kids.Remove(g.tr);
			}
			else if (o is Component c) { if (!(c is Transform)) { Retire(c); c.go.comps.Remove(c); } }
			else o.dead = true;
		}
		static void Retire(Component c)
		{
			if (c is MonoBehaviour m)
			{
				if (m.live) { m.live = false; Send(m, "OnDisable"); }
				if (m.awoke) Send(m, "OnDestroy");
				Stop(m); invokes.RemoveAll(i => ReferenceEquals(i.m, m));
			}
			c.dead = true;
		}

		// Destroys the loaded scene's roots (not DontDestroyOnLoad ones, not DontSave ones) and runs the named builder.
		internal static void Load(string name)
		{
			if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered."); return; }
			foreach (var g in all.ToArray())
				if (!g.prefab && !g.dead && g.tr.p == null && !g.keep && (g.hideFlags & HideFlags.DontSave) != HideFlags.DontSave) Kill(g);
			scene = name;
			build();
		}

		// Physics step: bodies move by velocity, then trigger pairs (world-space boxes) are compared with the last step.
		static void Physics()
		{
			var cols = new List<Collider>();
			foreach (var g in all.ToArray())
				if (!g.prefab && g.activeInHierarchy)
					foreach (var c in g.comps.ToArray())
					{
						// Bodies only move by their velocity here, with no gravity and no
						// collisions, unlike Unity's physics solver.
						if (c is Rigidbody r && !r.isKinematic) r.transform.position += r.velocity * Time.fixedDeltaTime;
						if (c is Collider k && k.enabled) cols.Add(k);
					}
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (!(a.isTrigger || b.isTrigger) || a.go == b.go) continue;
					var ra = a.attachedRigidbody;
					// Unlike Unity, a trigger pair needs no Rigidbody on either collider to get
					// messages; only colliders on the same body or the same GameObject are
					// skipped.
					if ((ra == null || ra != b.attachedRigidbody) && a.Overlaps(b)) now.Add((a, b));
				}
			var live = new HashSet<Collider>(cols);
			foreach (var p in pairs) if (!now.Contains(p) && live.Contains(p.Item1) && live.Contains(p.Item2)) Touch(p, "OnTriggerExit");
			foreach (var p in now) if (!pairs.Contains(p)) Touch(p, "OnTriggerEnter");
			pairs = now;
		}
		static void Touch((Collider a, Collider b) p, string msg) { Tell(p.a, p.b, msg); Tell(p.b, p.a, msg); }
		static void Tell(Collider self, Collider other, string msg)
		{
			var rb = self.attachedRigidbody;
			foreach (var g in rb != null && rb.go != self.go ? new[] { self.go, rb.go } : new[] { self.go })
				if (!g.dead && g.activeInHierarchy)
					foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m && !m.dead) Send(m, msg, other);
		}

		// Instantiate: copies the GameObject hierarchy with its components; references into the original point into the copy.
		internal static Object Copy(Object o, Vector3? pos, Quaternion? rot)
		{
			var src = o as GameObject ?? (o as Component)?.go;
			if (src == null) { var n = (Object)clone.Invoke(o, null); n.id = ++Object.ids; return n; }
			var gos = new List<GameObject>(); Gather(src, gos);
			var map = new Dictionary<Object, Object>();
			foreach (var g in gos) { map[g] = (Object)clone.Invoke(g, null); foreach (var c in g.comps) map[c] = (Object)clone.Invoke(c, null); }
			foreach (var n in map.Values.ToArray())
			{
				n.id = ++Object.ids; MapFields(n, map, 0);
				if (n is Component k) { k.awoke = false; if (k is Behaviour b) b.live = false; if (k is MonoBehaviour m) m.started = false; }
			}
			var root = (GameObject)map[src]; var rt = root.tr;
			root.name = src.name + "(Clone)";
			rt.p = null; rt.localPosition = pos ?? src.tr.position; rt.localRotation = rot ?? src.tr.rotation;
			foreach (var g in gos) { var n = (GameObject)map[g]; n.prefab = n.keep = false; all.Add(n); }
			SyncTree(root);
			return map[o];
		}
		static void Gather(GameObject g, List<GameObject> l) { l.Add(g); foreach (var k in g.tr.kids) Gather(k.go, l); }
		static void MapFields(object n, Dictionary<Object, Object> map, int depth)
		{
			var t = n.GetType();
			if (!fields.TryGetValue(t, out var fs))
			{
				var l = new List<FieldInfo>();
				for (var b = t; b != null && b != typeof(object); b = b.BaseType)
					l.AddRange(b.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
				fields[t] = fs = l.ToArray();
			}
			foreach (var f in fs) { var v = f.GetValue(n); var nv = Map(v, map, depth); if (!ReferenceEquals(v, nv)) f.SetValue(n, nv); }
		}
		// Object references into the hierarchy are remapped; arrays, List<>, Dictionary<,> and [Serializable] classes are copied.
		static object Map(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var n) ? n : v;
			var t = v.GetType();
			if (v is Array a && a.Rank == 1)
			{
				var b = (Array)a.Clone();
				if (!t.GetElementType().IsPrimitive) for (int i = 0; i < b.Length; i++) b.SetValue(Map(a.GetValue(i), map, depth), i);
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) l.Add(Map(x, map, depth));
				return l;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				var dd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v) dd[e.Key] = Map(e.Value, map, depth);
				return dd;
			}
			if (t.IsClass && depth < 10 && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false))
			{
				var c = clone.Invoke(v, null); MapFields(c, map, depth + 1); return c;
			}
			return v;
		}
	}
}
