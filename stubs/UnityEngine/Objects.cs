// Stand-in for Unity's engine API (object, component and transform model, Instantiate/Destroy), headless.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		public string name { get; set; }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o == null ? destroyed : o is Object && this == (Object)o; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static T Instantiate<T>(T original) where T : Object
		{
			// The original must be a GameObject; a component throws on this cast, where Unity
			// clones the component's GameObject and returns the copied component.
			GameObject src = (GameObject)(Object)original;
			return (T)(Object)Cloner.Clone(src, src.transform.position, src.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone((GameObject)original, position, rotation);
		}

		/// <summary>
		/// Engine.Step treats each queued object as a GameObject, so only whole GameObjects can be
		/// destroyed here, while Unity also destroys a single component.
		/// </summary>
		public static void Destroy(Object obj) { if (!Dead(obj)) Engine.destroyQueue.Add(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj is Component ? ((Component)obj).gameObject : (GameObject)obj;
			g.transform.Root().gameObject.kept = true;
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool live, kept;
		bool active = true;
		Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			live = true;
			tag = "Untagged";
			tr = (Transform)Attach(new Transform());
			Engine.live.Add(this);
		}

		public string tag { get; set; }
		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.SyncTree(tr);
		}

		internal Component Attach(Component c) { c.go = this; comps.Add(c); return c; }

		public T AddComponent<T>() where T : Component
		{
			Component c = Attach((Component)Activator.CreateInstance(typeof(T), true));
			Engine.Sync(c);
			return (T)c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps) if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}

		public static GameObject Find(string name)
		{
			// Only the name is compared, so a path with '/' finds nothing here, unlike Unity,
			// which follows such a path through the hierarchy.
			foreach (GameObject g in Engine.live) if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken, onEnabled;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		internal virtual bool IsEnabled { get { return true; } }
		internal virtual void Awoke() { }
		internal virtual void Enabled() { }
		internal virtual void Disabled() { }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled { get { return on; } set { if (on != value) { on = value; Engine.Sync(this); } } }
		internal override bool IsEnabled { get { return on; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;
		internal override void Awoke() { Engine.Call(this, "Awake"); }
		internal override void Enabled() { Engine.Call(this, "OnEnable"); }
		internal override void Disabled() { Engine.Call(this, "OnDisable"); }

		/// <summary>
		/// Returns nothing, where Unity returns a Coroutine handle; as in Unity, the routine runs
		/// to its first yield at once.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Routine r = new Engine.Routine { owner = this, it = routine, frame = Engine.frame };
			if (r.Next()) Engine.routines.Add(r);
		}
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform up;
		[NonSerialized] internal List<Transform> kids = new List<Transform>();
		Vector3 lpos, lscale = new Vector3(1, 1, 1);
		Quaternion lrot = Quaternion.identity;

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }
		public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int i) { return kids[i]; }
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }
		internal Transform Root() { return up == null ? this : up.Root(); }

		Vector3 Point(Vector3 p) { Vector3 v = lpos + lrot.Rotate(Vector3.Scale(lscale, p)); return up == null ? v : up.Point(v); }
		Vector3 InvPoint(Vector3 w) { Vector3 v = up == null ? w : up.InvPoint(w); return Vector3.Div(lrot.Inverse().Rotate(v - lpos), lscale); }
		internal Vector3 lossyScale { get { return up == null ? lscale : Vector3.Scale(up.lossyScale, lscale); } }

		public Vector3 position
		{
			get { return up == null ? lpos : up.Point(lpos); }
			set { lpos = up == null ? value : up.InvPoint(value); }
		}

		public Quaternion rotation
		{
			get { return up == null ? lrot : Quaternion.Mul(up.rotation, lrot); }
			set { lrot = up == null ? value : Quaternion.Mul(up.rotation.Inverse(), value); }
		}

		// setting the parent keeps the world position, rotation and scale
		public Transform parent
		{
			get { return up; }
			set
			{
				if (ReferenceEquals(up, value)) return;
				Vector3 p = position, s = lossyScale; Quaternion r = rotation;
				if (up != null) up.kids.Remove(this);
				up = value;
				if (up != null) up.kids.Add(this);
				position = p; rotation = r;
				lscale = up == null ? s : Vector3.Div(s, up.lossyScale);
				Engine.SyncTree(this);
			}
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform f = null;
				foreach (Transform k in t.kids) if (k.go.name == part && !k.destroyed) { f = k; break; }
				if (f == null) return null;
				t = f;
			}
			return t;
		}

		internal void Walk(List<Transform> list) { list.Add(this); foreach (Transform k in kids) k.Walk(list); }
	}

	// Instantiate: deep copy of a tree with its components' serialized fields, references into the tree re-pointed
	static class Cloner
	{
		static readonly Assembly stubs = typeof(Object).Assembly;

		internal static GameObject Clone(GameObject src, Vector3 pos, Quaternion rot)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Copy(src, map);
			foreach (KeyValuePair<object, object> p in map)
				if (p.Key is Component && !(p.Key is Transform)) Fields(p.Key, p.Value, map);
			copy.transform.localPosition = pos;
			copy.transform.localRotation = rot;
			copy.transform.localScale = src.transform.lossyScale;
			Engine.SyncTree(copy.transform);
			return copy;
		}

		static GameObject Copy(GameObject src, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name);
			map[src] = g;
			map[src.transform] = g.transform;
			foreach (Component c in src.comps)
				if (!(c is Transform) && !c.destroyed) map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform k in src.transform.kids)
			{
				GameObject kc = Copy(k.go, map);
				kc.transform.up = g.transform;
				g.transform.kids.Add(kc.transform);
			}
			Fields(src.transform, g.transform, map);
			Fields(src, g, map);
			return g;
		}

		// Unity serializes public fields; the stand-in's own types keep all non-[NonSerialized] state
		static void Fields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					// Private fields of the game's own scripts are never copied, though Unity also
					// copies private fields marked SerializeField.
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(f.IsPublic || t.Assembly == stubs)) continue;
					bool ok;
					object v = Value(f.GetValue(src), f.FieldType, map, out ok);
					if (ok) f.SetValue(dst, v);
				}
		}

		static bool Ser(Type t) { return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(string); }
		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static object Value(object v, Type t, Dictionary<object, object> map, out bool ok)
		{
			ok = true;
			if (typeof(Object).IsAssignableFrom(t)) { object m; return v != null && map.TryGetValue(v, out m) ? m : v; }
			if (t.IsValueType || t == typeof(string)) return v;
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array a = (Array)v, r = Array.CreateInstance(t.GetElementType(), a == null ? 0 : a.Length);
				for (int i = 0; i < r.Length; i++) { bool o; r.SetValue(Value(a.GetValue(i), t.GetElementType(), map, out o), i); }
				return r;
			}
			if (IsList(t))
			{
				IList l = (IList)Activator.CreateInstance(t);
				if (v != null) foreach (object e in (IList)v) { bool o; l.Add(Value(e, t.GetGenericArguments()[0], map, out o)); }
				return l;
			}
			if (Ser(t) && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object c = Activator.CreateInstance(t);
				if (v != null) Fields(v, c, map);
				return c;
			}
			ok = false;
			return null;
		}
	}
}
