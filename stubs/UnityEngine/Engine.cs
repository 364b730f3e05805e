// Stand-in for the Unity engine's player loop (not Unity API): Engine drives frames, lifecycle messages,
// coroutines, destruction and scene loads for the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 40f;
		public static Action<string> SceneBuilder;
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		static string pendingLevel;
		static AsyncOperation pendingOp;
		internal static double time, unscaledTime;
		internal static float deltaTime, timeScale = 1f;
		internal static int frameCount;
		static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysNow = new HashSet<KeyCode>();

		// ---- driving surface ----
		public static void Step() {
			frameCount++;
			unscaledTime += FrameTime;
			deltaTime = FrameTime * timeScale;
			time += deltaTime;
			keysNow.Clear(); keysNow.UnionWith(keysNext); keysNext.Clear();
			for (int pass = 0; pass < 10; pass++) {
				var pending = Behaviours().Where(b => !b.started).ToList();
				if (pending.Count == 0) break;
				foreach (var b in pending) if (!b.started && Live(b)) { b.started = true; Message(b, "Start"); }
			}
			foreach (var b in Behaviours()) if (b.started && Live(b)) Message(b, "Update");
			foreach (var r in routines.ToList()) if (r.lastFrame != frameCount) r.Advance();
			routines.RemoveAll(r => r.done);
			foreach (var b in Behaviours()) if (b.started && Live(b)) Message(b, "LateUpdate");
			Physics2D.Simulate();
			FlushDestroys();
			if (pendingLevel != null) LoadNow();
			keysNow.Clear();
		}
		public static void Run(float seconds) {
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
			for (int i = 0; i < n; i++) Step();
		}
		public static void Reset() {
			for (int i = 0; i < 10 && roots.Count > 0; i++) foreach (var t in roots.ToList()) DestroyNow(t.gameObject);
			roots.Clear(); routines.Clear(); doomed.Clear();
			foreach (var o in Resources.cache.Values) if (o is GameObject g) DestroyTree(g); else if ((object)o != null) o.destroyed = true;
			Resources.cache.Clear();
			Physics2D.Clear();
			pendingLevel = null; pendingOp = null;
			time = unscaledTime = deltaTime = 0; timeScale = 1f; frameCount = 0;
			keysNext.Clear(); keysNow.Clear();
			Application.loadedLevelName = "";
			Random.Reset();
		}
		public static void PressKey(KeyCode key) { keysNext.Add(key); }
		public static void Pause(bool paused) {
			foreach (var t in AllTransforms(false).ToList())
				foreach (var c in t.gameObject.components.ToList()) if (c is MonoBehaviour && c.awoken) Message(c, "OnApplicationPause", paused);
		}
		// active objects in hierarchy order (roots in creation order, children in order, depth first)
		public static IEnumerable<GameObject> ActiveObjects() { return AllTransforms(false).Select(t => t.gameObject); }
		// enabled components of that type on active objects, in hierarchy order
		public static Component[] FindActive(Type type) {
			return AllTransforms(false).SelectMany(t => t.gameObject.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed && c.IsEnabled).ToArray();
		}

		// ---- internals ----
		internal static IEnumerable<Transform> AllTransforms(bool includeInactive) {
			var list = new List<Transform>();
			foreach (var r in roots.ToList()) Walk(r, includeInactive, list);
			return list;
		}
		static void Walk(Transform t, bool inactive, List<Transform> list) {
			var g = t.gameObject;
			if (g.destroyed || !(inactive || g.activeSelf)) return;
			list.Add(t);
			foreach (var c in t.children.ToList()) Walk(c, inactive, list);
		}
		static List<MonoBehaviour> Behaviours() {
			return AllTransforms(false).SelectMany(t => t.gameObject.components).OfType<MonoBehaviour>().Where(Live).ToList();
		}
		static bool Live(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int argc) {
			var key = (type, name, argc);
			if (methods.TryGetValue(key, out var m)) return m;
			for (var t = type; t != null && t != typeof(Component) && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
			return methods[key] = m;
		}
		internal static bool Message(Component c, string name, object arg = null, bool withArg = false) {
			withArg |= arg != null;
			var m = FindMethod(c.GetType(), name, withArg ? 1 : 0) ?? (withArg ? FindMethod(c.GetType(), name, 0) : null);
			if (m == null) return false;
			try {
				var ps = m.GetParameters().Length == 1 ? new[] { arg } : null;
				var res = m.Invoke(c, ps);
				if (res is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
			} catch (Exception ex) {
				Debug.LogError((ex is TargetInvocationException ? ex.InnerException : ex).ToString());
			}
			return true;
		}
		internal static bool Send(GameObject g, string name, object value) {
			bool any = false;
			foreach (var c in g.components.ToList()) if (!c.destroyed) any |= Message(c, name, value, value != null);
			return any;
		}
		internal static void Awaken(Component c) {
			if (c.awoken) return;
			c.awoken = true;
			Message(c, "Awake");
			if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Message(c, "OnEnable");
		}
		internal static void ActivationChanged(GameObject g, bool was) {
			bool now = g.activeInHierarchy;
			if (was != now) Activate(g, now);
		}
		static void Activate(GameObject g, bool on) {
			foreach (var c in g.components.ToList()) {
				if (c.destroyed) continue;
				if (on) { if (!c.awoken) Awaken(c); else if (c is Behaviour b && b.enabled) Message(c, "OnEnable"); }
				else if (c.awoken) {
					if (c is Behaviour b && b.enabled) Message(c, "OnDisable");
					if (c is MonoBehaviour mb) StopCoroutines(mb, r => true);
				}
			}
			foreach (var ch in g.transform.children.ToList()) if (ch.gameObject.activeSelf && !ch.gameObject.destroyed) Activate(ch.gameObject, on);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e, string name) {
			if (e == null) return null;
			if (!owner || !owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner?.name + "' is inactive!");
				return null;
			}
			var r = new Coroutine(owner, e, name);
			routines.Add(r);
			r.Advance();
			return r;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) {
			foreach (var r in routines) if (r.owner == owner && which(r)) r.done = true;
		}

		internal static void Destroy(Object obj, bool now) {
			if ((object)obj == null || obj.destroyed) return;
			if (now) DestroyNow(obj); else if (!doomed.Contains(obj)) doomed.Add(obj);
		}
		static void FlushDestroys() {
			var list = doomed.ToList(); doomed.Clear();
			foreach (var o in list) DestroyNow(o);
		}
		static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject g) {
				if (g.activeInHierarchy) Activate(g, false);
				DestroyTree(g);
				var t = g.transform;
				if (t.parent != null) t.parent.children.Remove(t); else roots.Remove(t);
			} else if (obj is Component c) {
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Message(c, "OnDisable");
				if (c is MonoBehaviour mb) StopCoroutines(mb, r => true);
				if (c.awoken) Message(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			} else obj.destroyed = true;
		}
		static void DestroyTree(GameObject g) {
			foreach (var ch in g.transform.children.ToList()) DestroyTree(ch.gameObject);
			foreach (var c in g.components.ToList()) {
				if (c is MonoBehaviour mb) StopCoroutines(mb, r => true);
				if (c.awoken && !(c is Transform)) Message(c, "OnDestroy");
				c.destroyed = true;
			}
			g.destroyed = true;
		}

		internal static AsyncOperation RequestLevel(string name) {
			pendingLevel = name;
			return pendingOp = new AsyncOperation();
		}
		static void LoadNow() {
			string name = pendingLevel; var op = pendingOp;
			pendingLevel = null; pendingOp = null;
			foreach (var t in roots.ToList()) if (!t.gameObject.dontDestroy) DestroyNow(t.gameObject);
			Application.loadedLevelName = name;
			SceneBuilder?.Invoke(name);
			if (op != null) op.isDone = true;
		}

		internal static Object Instantiate(Object original) {
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject || original is Component) return Prefab.Clone(original);
			if (original is ScriptableObject) return (Object)Activator.CreateInstance(original.GetType());
			return original;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string name;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		double until;
		internal bool done;
		internal int lastFrame;
		internal Coroutine(MonoBehaviour owner, IEnumerator e, string name) { this.owner = owner; this.name = name; stack.Push(e); }
		bool Waiting() {
			switch (wait) {
				case null: return false;
				case WaitForSeconds _: return Engine.time < until - 1e-6;
				case Coroutine c: return !c.done;
				case WWW w: return !w.isDone;
				case AsyncOperation a: return !a.isDone;
				default: return false;
			}
		}
		internal void Advance() {
			if (done) return;
			if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
			if (Waiting()) return;
			wait = null;
			lastFrame = Engine.frameCount;
			while (stack.Count > 0) {
				var e = stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogError(ex.ToString()); done = true; return; }
				if (done) return;
				if (!more) { stack.Pop(); continue; }
				var y = e.Current;
				if (y is IEnumerator inner) { stack.Push(inner); continue; }
				wait = y;
				if (y is WaitForSeconds ws) until = Engine.time + ws.seconds;
				return;
			}
			done = true;
		}
	}
}
