// Stand-in for Unity's engine API (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, attributes. Plain stand-in code.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
	public enum HideFlags { None = 0, DontSave = 52, HideAndDontSave = 61 }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type[] types;
		public RequireComponent(Type a) { types = new[] { a }; }
		public RequireComponent(Type a, Type b) { types = new[] { a, b }; }
		public RequireComponent(Type a, Type b, Type c) { types = new[] { a, b, c }; }
	}
	/// <summary>
	/// The header text is dropped here; Unity's HeaderAttribute keeps it in its public header
	/// field.
	/// </summary>
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public sealed class HideInInspector : Attribute { }
	public sealed class SerializeField : Attribute { }

	public class Object
	{
		internal static int ids;
		internal int id = ++ids;
		internal bool dead;
		string nm = "";
		public virtual string name { get => nm; set => nm = value; }
		public HideFlags hideFlags;
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().Name + ")";
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;
		static bool Live(Object o) => !ReferenceEquals(o, null) && !o.dead;
		public static implicit operator bool(Object o) => Live(o);
		public static bool operator ==(Object a, Object b) => Live(a) && Live(b) ? ReferenceEquals(a, b) : Live(a) == Live(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static T Instantiate<T>(T original) where T : Object => (T)Host.Copy(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.Copy(original, position, rotation);
		public static void Destroy(Object obj, float t = 0) { if (obj) Host.doomed.Add((obj, Host.time + t)); }
		public static void DontDestroyOnLoad(Object target)
		{
			var t = (target as GameObject ?? (target as Component)?.gameObject)?.transform;
			while (t?.p != null) t = t.p;
			if (t != null) t.go.keep = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (var g in Host.all)
				if (!g.prefab && g.activeInHierarchy && (g.hideFlags & HideFlags.DontSave) != HideFlags.DontSave && g.GetComponent(type) is Component c) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool prefab, keep, act = true;
		public string tag = "Untagged";
		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name; tr = new Transform { go = this }; comps.Add(tr); Host.all.Add(this);
		}
		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => act;
		public bool activeInHierarchy => act && (tr.p == null || tr.p.go.activeInHierarchy);
		public void SetActive(bool value) { if (act != value) { act = value; Host.SyncTree(this); } }
		public bool CompareTag(string t) => tag == t;
		public static GameObject FindGameObjectWithTag(string t)
		{
			foreach (var g in Host.all) if (!g.prefab && g.tag == t && g.activeInHierarchy) return g;
			return null;
		}
		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var q in r.types) if (q != null && GetComponent(q) == null) AddComponent(q);
			if ((t == typeof(Transform) || t == typeof(Rigidbody)) && GetComponent(t) is Component e) return e;
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this; comps.Add(c); Host.Sync(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type t)
		{
			foreach (var c in comps) if (t.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (c is T x) l.Add(x); return l.ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(l, includeInactive, true); return l.Count > 0 ? l[0] : default; }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(l, includeInactive, false); return l.ToArray(); }
		public T GetComponentInParent<T>()
		{
			for (var t = tr; t != null; t = t.p)
				if (t.go.activeInHierarchy && t.go.GetComponent(typeof(T)) is Component c) return (T)(object)c;
			return default;
		}
		bool Collect<T>(List<T> l, bool inactive, bool first)
		{
			if (!inactive && !activeInHierarchy) return false;
			foreach (var c in comps) if (c is T x) { l.Add(x); if (first) return true; }
			foreach (var k in tr.kids) if (k.go.Collect(l, inactive, first) && first) return true;
			return false;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoke;
		public GameObject gameObject => go;
		public Transform transform => go.tr;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public Component GetComponent(Type t) => go.GetComponent(t);
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		internal bool en = true, live;
		public bool enabled { get => en; set { if (en != value) { en = value; Host.Sync(this); } } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCo(this, routine);
		public void StopCoroutine(IEnumerator routine) { foreach (var c in Host.cos) if (c.mb == this && c.it == routine) c.done = true; }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopAllCoroutines() => Host.Stop(this);
		public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.time + time, Host.frame));
	}

	// Local position and rotation under the parent (no scale).
	public class Transform : Component, IEnumerable
	{
		internal Transform p;
		internal List<Transform> kids = new List<Transform>();
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Transform parent { get => p; set => SetParent(value); }
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		/// <summary>
		/// Enumerates a copy of the children taken at the call, so changes during the loop do not
		/// affect it; Unity's enumerator reads the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
		public Vector3 position
		{
			get => p == null ? lp : p.rotation * lp + p.position;
			set => lp = p == null ? value : Quaternion.Inverse(p.rotation) * (value - p.position);
		}
		public Quaternion rotation
		{
			get => p == null ? lr : p.rotation * lr;
			set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
		public void LookAt(Vector3 target) { var d = target - position; if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d); }
		public void LookAt(Transform target) => LookAt(target.position);
		public void SetParent(Transform parent) => SetParent(parent, true);
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 wp = position; Quaternion wr = rotation;
			p?.kids.Remove(this);
			p = parent;
			parent?.kids.Add(this);
			if (worldPositionStays) { position = wp; rotation = wr; }
			if (parent != null) Host.SetPrefab(go, parent.go.prefab);
			Host.SyncTree(go);
		}
	}
}
