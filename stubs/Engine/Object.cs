// Stand-in for the game engine's object model (not the real engine): objects, game objects, components, transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal static int ids;
		[NonSerialized] internal int id = ++ids;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string _name = "";
		public virtual string name { get => _name; set => _name = value; }
		public int GetInstanceID() => id;
		public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";
		public override int GetHashCode() => id;
		public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		internal Object Copy() { var o = (Object)MemberwiseClone(); o.id = ++ids; return o; }

		public static T Instantiate<T>(T o) where T : Object => (T)Cloner.Clone(o, null, true, null, default);
		public static T Instantiate<T>(T o, Transform parent) where T : Object => (T)Cloner.Clone(o, parent, false, null, default);
		public static T Instantiate<T>(T o, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(o, parent, worldPositionStays, null, default);
		public static T Instantiate<T>(T o, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(o, null, true, position, rotation);
		public static T Instantiate<T>(T o, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(o, parent, true, position, rotation);

		/// <summary>Immediate: the object is null at once, OnDestroy runs, it leaves its parent.</summary>
		public static void Destroy(Object obj)
		{
			// Unlike Unity, which destroys objects only after the current frame's update loop, the
			// change here takes effect before Destroy returns; destroying a Transform is silently
			// ignored, whereas Unity reports an error.
			if (!obj) return;
			if (obj is GameObject g) Engine.Kill(g);
			else if (obj is Component c) { if (c is Transform) return; c.destroyed = true; c.go.comps.Remove(c); if (c.awoken) Engine.Send(c, "OnDestroy"); }
			else obj.destroyed = true;
		}
		public static void Destroy(Object obj, float t) { if (t <= 0) Destroy(obj); else Engine.timers.Add(new Engine.Timer { obj = obj, at = Time.t + t }); }
		/// <summary>
		/// A child object makes its whole root tree survive scene loads here, unlike Unity, which
		/// only warns when given a non-root object.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { var g = o as GameObject ?? (o as Component)?.gameObject; if (g) g.transform.root.gameObject.keep = true; }
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.All<T>(false).ToArray();
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool active = true, asset, keep;
		public int layer;

		internal GameObject(string name, bool bare) { this.name = name; Engine.objects.Add(this); }
		public GameObject(string name) : this(name, true) { comps.Add(new RectTransform { go = this }); }
		public GameObject() : this("New Game Object") { }

		public Transform transform => (Transform)comps[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.p == null || transform.p.gameObject.activeInHierarchy);
		/// <summary>
		/// Activating only runs Awake on components not yet woken; no OnEnable or OnDisable is
		/// sent, unlike Unity.
		/// </summary>
		public void SetActive(bool value) { active = value; if (value) Engine.Wake(this); }

		public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(l, includeInactive); return l.ToArray(); }
		void Collect<T>(List<T> l, bool inactive)
		{
			if (!inactive && !activeInHierarchy) return;
			l.AddRange(comps.OfType<T>());
			foreach (var c in transform.kids) c.gameObject.Collect(l, inactive);
		}
		public T GetComponentInParent<T>() { for (var t = transform; t != null; t = t.p) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; } return default; }

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var need in r.types) if (need != null && GetComponent(need) == null) AddComponent(need);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			Engine.Wake(this);
			return c;
		}
		public static GameObject Find(string name) => Engine.All<GameObject>(false).FirstOrDefault(g => g.name == name);
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken, started;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Changing this sends no OnEnable or OnDisable, unlike Unity; the engine only checks it
		/// before Start, Update and the other per-frame messages.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.timers.Add(new Engine.Timer { obj = this, method = methodName, at = Time.t + time, rate = repeatRate });
		bool Mine(Engine.Timer t, string m) => t.obj == (object)this && t.method != null && (m == null || t.method == m);
		public void CancelInvoke(string methodName = null) => Engine.timers.RemoveAll(t => Mine(t, methodName));
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		[NonSerialized] internal Transform p;
		[NonSerialized] internal List<Transform> kids = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 position { get => p == null ? lp : p.TransformPoint(lp); set => lp = p == null ? value : p.InverseTransformPoint(value); }
		public Quaternion rotation { get => p == null ? lr : p.rotation * lr; set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Transform parent { get => p; set => SetParent(value); }
		public Transform root => p == null ? this : p.root;
		public Transform GetChild(int i) => kids[i];
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

		public void SetParent(Transform parent) => SetParent(parent, true);
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			p?.kids.Remove(this);
			p = parent;
			p?.kids.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				var s = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
			}
			Engine.Wake(gameObject);
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Transform Find(string path)
		{
			var t = this;
			foreach (var n in path.Split('/')) if ((t = t?.kids.FirstOrDefault(k => k.name == n)) == null) return null;
			return t;
		}
		public Vector3 TransformPoint(Vector3 v) { var w = lp + lr * Vector3.Scale(ls, v); return p == null ? w : p.TransformPoint(w); }
		public Vector3 InverseTransformPoint(Vector3 v)
		{
			if (p != null) v = p.InverseTransformPoint(v);
			v = Quaternion.Inverse(lr) * (v - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(eulers), relativeTo);
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
		void Turn(Quaternion q, Space s) { if (s == Space.Self) lr = lr * q; else rotation = q * rotation; }
		public void LookAt(Vector3 target) { var d = target - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d); }
		public void LookAt(Transform target) => LookAt(target.position);
	}

	/// <summary>Every game object's transform is one; anchoredPosition is the local x, y.</summary>
	public class RectTransform : Transform
	{
		public Vector2 pivot = new Vector2(0.5f, 0.5f), sizeDelta = new Vector2(100, 100);
		public Vector2 anchoredPosition { get => lp; set => lp = new Vector3(value.x, value.y, lp.z); }
	}

	/// <summary>
	/// These attributes discard their arguments, unlike Unity, which keeps them for the Inspector.
	/// </summary>
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		internal Type[] types;
		public RequireComponent(Type a, Type b = null, Type c = null) { types = new[] { a, b, c }; }
	}
}
