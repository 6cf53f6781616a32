// Stand-in for the Unity engine (not Unity itself): plain 2D physics. Bodies that aren't kinematic move by
// their velocity, slowed by their linear drag, each fixed step (no gravity, no collision response);
// colliders that start or stop overlapping send the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		/// <summary>Linear drag: each step the velocity is divided by 1 + drag * dt.</summary>
		public float drag;
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public bool isTrigger;

		internal Vector2 Center { get { Vector3 s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); } }
		internal virtual Vector2 HalfSize { get { return Vector2.zero; } }
		internal virtual bool Contains(Vector2 p, float margin)
		{
			Vector2 d = p - Center;
			return Math.Abs(d.x) <= HalfSize.x + margin && Math.Abs(d.y) <= HalfSize.y + margin;
		}
		internal Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody2D rb = t.GetComponent<Rigidbody2D>(); if (rb != null) return rb; }
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 HalfSize { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) * 0.5f; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
		internal override Vector2 HalfSize { get { return new Vector2(WorldRadius, WorldRadius); } }
		internal override bool Contains(Vector2 p, float margin) { return (p - Center).magnitude <= WorldRadius + margin; }
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
		public Vector2 normal;
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public ContactPoint2D[] contacts { get; internal set; }
	}

	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		static readonly Dictionary<string, int> userLayers = new Dictionary<string, int>();

		public static int NameToLayer(string name)
		{
			int index = Array.IndexOf(builtIn, name);
			return index >= 0 && name != "" ? index : (userLayers.TryGetValue(name, out index) ? index : -1);
		}

		/// <summary>Names a user layer (8 to 31), as the project's tag manager does.</summary>
		public static void Define(int layer, string name) { userLayers[name] = layer; }
		internal static void Reset() { userLayers.Clear(); }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~4;
		const float ContactOffset = 0.01f;
		static readonly HashSet<Tuple<Collider2D, Collider2D>> ignored = new HashSet<Tuple<Collider2D, Collider2D>>();
		static readonly HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

		internal static void Reset() { ignored.Clear(); touching.Clear(); }

		public static void IgnoreCollision(Collider2D a, Collider2D b)
		{
			ignored.Add(Tuple.Create(a, b));
			ignored.Add(Tuple.Create(b, a));
		}

		static List<Collider2D> Colliders()
		{
			return Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			return Colliders().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Contains(point, 0f));
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			return Colliders().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Overlaps(c, point, radius));
		}

		static bool Overlaps(Collider2D c, Vector2 center, float radius)
		{
			if (c is CircleCollider2D) return c.Contains(center, radius);
			Vector2 d = center - c.Center, h = c.HalfSize;
			Vector2 nearest = c.Center + new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y));
			return (center - nearest).magnitude <= radius;
		}

		static bool Overlaps(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D) return Overlaps(b, a.Center, ((CircleCollider2D)a).WorldRadius + ContactOffset);
			if (b is CircleCollider2D) return Overlaps(a, b.Center, ((CircleCollider2D)b).WorldRadius + ContactOffset);
			Vector2 d = a.Center - b.Center, h = a.HalfSize + b.HalfSize;
			return Math.Abs(d.x) <= h.x + ContactOffset && Math.Abs(d.y) <= h.y + ContactOffset;
		}

		// The normal of the contact as seen by 'self': it points from the other collider to this one,
		// along the axis of least overlap.
		static Vector2 Normal(Collider2D self, Collider2D other)
		{
			Vector2 d = self.Center - other.Center, h = self.HalfSize + other.HalfSize;
			return h.x - Math.Abs(d.x) < h.y - Math.Abs(d.y) ? new Vector2(Mathf.Sign(d.x), 0) : new Vector2(0, Mathf.Sign(d.y));
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody2D body in Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList())
			{
				if (body.isKinematic) continue;
				body.velocity *= 1f / (1f + body.drag * dt);
				body.transform.position += (Vector3)(body.velocity * dt);
			}
			List<Collider2D> colliders = Colliders();
			// Pairs with a destroyed collider are dropped without any exit message. Unity, with
			// its default callbacks-on-disable setting, sends OnTriggerExit2D or OnCollisionExit2D
			// when a touching collider is destroyed.
			touching.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (a.destroyed || b.destroyed || a.gameObject == b.gameObject || ignored.Contains(Tuple.Create(a, b))) continue;
					// A kinematic body against a static collider or another kinematic body still
					// gets OnCollision messages here. Unity, unless full kinematic contacts are
					// turned on, sends only trigger messages for such pairs.
					if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
					bool now = Overlaps(a, b), before = touching.Contains(pair);
					// Only changes in overlap send messages. Unity also sends OnTriggerStay2D and
					// OnCollisionStay2D on each step that a pair keeps touching.
					if (now == before) continue;
					if (now) touching.Add(pair); else touching.Remove(pair);
					Notify(a, b, now);
					Notify(b, a, now);
				}
			}
		}

		static void Notify(Collider2D self, Collider2D other, bool enter)
		{
			if (self.isTrigger || other.isTrigger)
			{
				self.gameObject.SendMessage(enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", other, SendMessageOptions.DontRequireReceiver);
				return;
			}
			Vector2 point = (self.Center + other.Center) * 0.5f;
			Collision2D collision = new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { point = point, normal = Normal(self, other) } } };
			self.gameObject.SendMessage(enter ? "OnCollisionEnter2D" : "OnCollisionExit2D", collision, SendMessageOptions.DontRequireReceiver);
		}
	}
}
