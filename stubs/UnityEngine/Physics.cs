// Stand-in for UnityEngine (Unity 4 engine API): 2D physics (Collider2D, BoxCollider2D as axis-aligned boxes,
// Rigidbody2D falling, Physics2D.Linecast, trigger enter/exit), LayerMask, and the 3D Rigidbody/Collider/BoxCollider state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center { get; set; }
		public Vector2 size { get; set; } = new Vector2(1, 1);
		internal void Box(out Vector2 min, out Vector2 max) {
			// The box follows position only and ignores rotation and scale, whereas Unity sizes
			// and turns a BoxCollider2D with its transform.
			Vector2 c = (Vector2)transform.position + center, h = size / 2f;
			min = new Vector2(c.x - Math.Abs(h.x), c.y - Math.Abs(h.y));
			max = new Vector2(c.x + Math.Abs(h.x), c.y + Math.Abs(h.y));
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		internal float angularVelocity;
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool fixedAngle { get; set; }
		/// <summary>
		/// Torque is added straight to angular velocity, with no inertia or time step, whereas in
		/// Unity it changes velocity by torque over inertia.
		/// </summary>
		public void AddTorque(float torque) { angularVelocity += torque; }
	}

	// only whether something was hit is asked
	public struct RaycastHit2D
	{
		internal Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public struct Ray2D { }

	public struct LayerMask
	{
		// fixed layer indexes of the project's layers
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "terrain", 8 }, { "terrain_moving", 9 },
		};
		public static int NameToLayer(string layerName) { return layerName != null && layers.TryGetValue(layerName, out int i) ? i : -1; }
	}

	public static class Physics2D
	{
		static readonly HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		internal static void Clear() { touching.Clear(); }
		static List<BoxCollider2D> Active() {
			return Engine.AllTransforms().SelectMany(t => t.gameObject.components).OfType<BoxCollider2D>()
				.Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy).ToList();
		}
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) {
			Vector2 d = end - start;
			// Returns the first matching box in collection order, not the nearest one as Unity
			// does.
			foreach (var c in Active()) {
				if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				c.Box(out var min, out var max);
				float t0 = 0, t1 = 1;
				if (Slab(start.x, d.x, min.x, max.x, ref t0, ref t1) && Slab(start.y, d.y, min.y, max.y, ref t0, ref t1))
					return new RaycastHit2D { collider = c };
			}
			return new RaycastHit2D();
		}
		// narrows [t0, t1] to the part of the segment within [min, max] on one axis
		static bool Slab(float s, float d, float min, float max, ref float t0, ref float t1) {
			if (Math.Abs(d) < 1e-9f) return s >= min && s <= max;
			float a = (min - s) / d, b = (max - s) / d;
			t0 = Math.Max(t0, Math.Min(a, b));
			t1 = Math.Min(t1, Math.Max(a, b));
			return t0 <= t1;
		}
		static bool Overlap(BoxCollider2D a, BoxCollider2D b) {
			a.Box(out var amin, out var amax); b.Box(out var bmin, out var bmax);
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y;
		}
		internal static void Simulate() {
			float dt = Time.deltaTime;
			foreach (var t in Engine.AllTransforms().ToList())
				foreach (var rb in t.gameObject.components.OfType<Rigidbody2D>().ToList()) {
					if (rb.destroyed || rb.isKinematic) continue;
					rb.velocity += new Vector2(0, -9.81f * rb.gravityScale * dt);
					t.position += new Vector3(rb.velocity.x * dt, rb.velocity.y * dt, 0);
					if (!rb.fixedAngle && rb.angularVelocity != 0) t.Rotate(new Vector3(0, 0, rb.angularVelocity * dt));
				}
			var cols = Active();
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			// Only pairs that include a trigger are tracked, so solid boxes pass through each
			// other with no OnCollisionEnter2D, whereas Unity keeps them apart and sends collision
			// messages.
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					var a = cols[i]; var b = cols[j];
					if (a.id > b.id) { var x = a; a = b; b = x; }
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b)) now.Add((a, b));
				}
			foreach (var p in now) if (!touching.Contains(p)) Notify(p, "OnTriggerEnter2D");
			foreach (var p in touching) if (!now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed) Notify(p, "OnTriggerExit2D");
			touching.Clear(); touching.UnionWith(now);
		}
		static void Notify((BoxCollider2D a, BoxCollider2D b) p, string msg) {
			if (!p.a.destroyed && !p.b.destroyed) Engine.Send(p.a.gameObject, msg, p.b);
			if (!p.a.destroyed && !p.b.destroyed) Engine.Send(p.b.gameObject, msg, p.a);
		}
	}
}
