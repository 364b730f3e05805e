// Stand-in for UnityEngine (Unity 4 engine API): GameObject and Transform. A plain hierarchy: world position =
// parent's world position + localPosition; rotation and scale are stored, not composed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroy, isAsset;
		internal bool active = true;
		Transform tr;
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene) {
			this.name = name;
			tr = new Transform();
			tr.go = this;
			tr.awoken = true;
			components.Add(tr);
			if (inScene) Engine.roots.Add(tr); else isAsset = true;
		}
		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (tr.parent == null ? !isAsset : tr.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) {
			if (value == active) return;
			bool was = activeInHierarchy;
			active = value;
			Engine.ActivationChanged(this, was);
		}

		public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, bool inactive, List<T> list) {
			if (g.destroyed || !(inactive || g.activeInHierarchy)) return;
			foreach (var c in g.components) if (c is T t && !c.destroyed) list.Add(t);
			foreach (var ch in g.tr.children.ToArray()) Collect(ch.gameObject, inactive, list);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			if (type == typeof(Transform)) return tr;
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (activeInHierarchy) Engine.Awaken(c);
			return c;
		}

		// every caller passes DontRequireReceiver, so a message nobody receives is no error
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value); }

		public static GameObject Find(string name) {
			foreach (var t in Engine.AllTransforms()) if (t.gameObject.name == name) return t.gameObject;
			return null;
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform par;
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 position {
			get { return par == null ? localPosition : par.position + localPosition; }
			set { localPosition = par == null ? value : value - par.position; }
		}
		public Quaternion rotation { get; set; } = new Quaternion(0, 0, 0, 1);
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Returns and sets the same world rotation as eulerAngles, whereas in Unity
		/// localEulerAngles is relative to the parent.
		/// </summary>
		public Vector3 localEulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays) {
			if (p == par) return;
			for (var t = p; t != null; t = t.par) if (t == this) return;
			var world = position;
			bool was = gameObject.activeInHierarchy;
			if (par != null) par.children.Remove(this); else Engine.roots.Remove(this);
			par = p;
			if (p != null) p.children.Add(this); else { gameObject.isAsset = false; Engine.roots.Add(this); }
			if (p != null && gameObject.isAsset && !p.gameObject.isAsset) gameObject.isAsset = false;
			if (worldPositionStays) position = world;
			Engine.ActivationChanged(gameObject, was);
		}
		public Transform FindChild(string name) { return Find(name); }
		public Transform Find(string name) {
			var t = this;
			foreach (var part in name.Split('/')) {
				Transform next = null;
				foreach (var c in t.children) if (!c.gameObject.destroyed && c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		/// <summary>
		/// Moves along the world axes, whereas Unity's Translate(Vector3) moves in the object's own
		/// space, turned by its rotation.
		/// </summary>
		public void Translate(Vector3 translation) { position += translation; }
		public void Rotate(Vector3 eulerAngles) { rotation *= Quaternion.Euler(eulerAngles); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	}
}
