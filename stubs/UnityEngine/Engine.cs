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
		/// <summary>
		/// Every frame lasts exactly 1/40 s of unscaled time, whatever the wall clock does. Unity's
		/// deltaTime instead follows the real time between frames. For example, Run(1f) computes
		/// ceil(40 - 0.001) = 40 and steps 40 frames.
		/// </summary>
		const float FrameTime = 1f / 40f;
		public static Action<string> SceneBuilder;
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		internal static string pendingLevel;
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
			// Physics runs once per frame, here after LateUpdate, and no FixedUpdate message is
			// sent. Unity instead steps physics on its own fixed timestep, sending FixedUpdate,
			// before Update.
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
			pendingLevel = null;
			time = unscaledTime = deltaTime = 0; timeScale = 1f; frameCount = 0;
			keysNext.Clear(); keysNow.Clear();
			Application.loadedLevelName = "";
			Random.Reset();
		}
		public static void PressKey(KeyCode key) { keysNext.Add(key); }
		public static void Pause(bool paused) {
			foreach (var t in AllTransforms().ToList())
				foreach (var c in t.gameObject.components.ToList()) if (c is MonoBehaviour && c.awoken) Message(c, "OnApplicationPause", paused);
		}
		// active objects in hierarchy order (roots in creation order, children in order, depth first)
		public static IEnumerable<GameObject> ActiveObjects() { return AllTransforms().Select(t => t.gameObject); }
		// enabled components of that type on active objects, in hierarchy order
		public static Component[] FindActive(Type type) {
			return AllTransforms().SelectMany(t => t.gameObject.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour b) || b.enabled)).ToArray();
		}

		// ---- internals ----
		// the transforms of active objects
		internal static IEnumerable<Transform> AllTransforms() {
			var list = new List<Transform>();
			foreach (var r in roots.ToList()) Walk(r, list);
			return list;
		}
		static void Walk(Transform t, List<Transform> list) {
			if (t.gameObject.destroyed || !t.gameObject.activeSelf) return;
			list.Add(t);
			foreach (var c in t.children.ToList()) Walk(c, list);
		}
		static List<MonoBehaviour> Behaviours() {
			return AllTransforms().SelectMany(t => t.gameObject.components).OfType<MonoBehaviour>().Where(Live).ToList();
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
		// a message with an argument goes to the one-parameter method of that name, one without to the parameterless one
		internal static void Message(Component c, string name, object arg = null) {
			var m = FindMethod(c.GetType(), name, arg != null ? 1 : 0);
			if (m == null) return;
			try { m.Invoke(c, arg != null ? new[] { arg } : null); }
			catch (Exception ex) { Debug.LogError((ex is TargetInvocationException ? ex.InnerException : ex).ToString()); }
		}
		internal static void Send(GameObject g, string name, object value) {
			foreach (var c in g.components.ToList()) if (!c.destroyed) Message(c, name, value);
		}
		// (no script defines OnEnable, so it is not sent)
		internal static void Awaken(Component c) {
			if (c.awoken) return;
			c.awoken = true;
			Message(c, "Awake");
		}
		internal static void ActivationChanged(GameObject g, bool was) {
			bool now = g.activeInHierarchy;
			if (was != now) Activate(g, now);
		}
		static void Activate(GameObject g, bool on) {
			foreach (var c in g.components.ToList()) {
				if (c.destroyed) continue;
				if (on) Awaken(c);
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

		static void LoadNow() {
			string name = pendingLevel;
			pendingLevel = null;
			foreach (var t in roots.ToList()) if (!t.gameObject.dontDestroy) DestroyNow(t.gameObject);
			Application.loadedLevelName = name;
			SceneBuilder?.Invoke(name);
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// returned by scene loads and UnloadUnusedAssets, which nobody waits on
	public class AsyncOperation { }

	// A yielded WaitForSeconds waits in scaled time, a Coroutine until it ends; a WWW is done when made.
	public sealed class Coroutine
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
			if (wait is WaitForSeconds) return Engine.time < until - 1e-6;
			return wait is Coroutine c && !c.done;
		}
		internal void Advance() {
			if (done || Waiting()) return;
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
