// Stand-in for the engine's physics (UnityEngine), plain and without a solver: colliders taken as
// their world bounds (a sphere as a sphere, the others as axis-aligned boxes), ray, line, sphere
// and overlap queries, rigidbodies moved by their velocity, and trigger and collision messages for
// overlapping colliders. Wheel colliders only hold their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum RigidbodyConstraints { None = 0, FreezeRotationZ = 64 }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		public Rigidbody attachedRigidbody
		{
			get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
		}

		// What a hit or a collision names: the rigidbody's transform where there is one, else its own.
		internal Transform named { get { var r = attachedRigidbody; return r ? r.transform : transform; } }

		internal Vector3 worldCenter => transform.TransformPoint(center);
		/// <summary>
		/// Boxes keep to the world axes here, whatever the transform's rotation or scale, and a
		/// capsule always stands along Y. The engine's colliders turn and scale with their object.
		/// </summary>
		internal virtual Vector3 extents => Vector3.zero;

		public Vector3 ClosestPointOnBounds(Vector3 p)
		{
			Vector3 c = worldCenter, e = extents;
			return new Vector3(Mathf.Clamp(p.x, c.x - e.x, c.x + e.x), Mathf.Clamp(p.y, c.y - e.y, c.y + e.y), Mathf.Clamp(p.z, c.z - e.z, c.z + e.z));
		}

		internal virtual Vector3 Nearest(Vector3 p) => ClosestPointOnBounds(p);

		internal virtual bool Contains(Vector3 p, float grow)
		{
			Vector3 d = p - worldCenter, e = extents;
			return Mathf.Abs(d.x) <= e.x + grow && Mathf.Abs(d.y) <= e.y + grow && Mathf.Abs(d.z) <= e.z + grow;
		}

		// Distance along the ray to where it enters the bounds grown by grow, or -1.
		internal virtual float Enter(Vector3 o, Vector3 d, float grow, out Vector3 normal)
		{
			Vector3 c = worldCenter, e = extents + Vector3.one * grow;
			float tMin = 0, tMax = float.MaxValue;
			normal = Vector3.zero;
			return Slab(o.x, d.x, c.x - e.x, c.x + e.x, Vector3.right, ref tMin, ref tMax, ref normal)
				&& Slab(o.y, d.y, c.y - e.y, c.y + e.y, Vector3.up, ref tMin, ref tMax, ref normal)
				&& Slab(o.z, d.z, c.z - e.z, c.z + e.z, Vector3.forward, ref tMin, ref tMax, ref normal) ? tMin : -1;
		}

		// Narrows the ray's span inside the box along one axis; false when the span is empty.
		static bool Slab(float o, float d, float lo, float hi, Vector3 axis, ref float tMin, ref float tMax, ref Vector3 normal)
		{
			if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d, sign = -1;
			if (t1 > t2) { (t1, t2) = (t2, t1); sign = 1; }
			if (t1 > tMin) { tMin = t1; normal = axis * sign; }
			tMax = Math.Min(tMax, t2);
			return tMin <= tMax;
		}

		internal bool Overlaps(Collider other)
		{
			if (other is SphereCollider s) return OverlapsSphere(s.worldCenter, s.radius);
			if (this is SphereCollider me) return other.OverlapsSphere(me.worldCenter, me.radius);
			Vector3 a = worldCenter, b = other.worldCenter, ea = extents, eb = other.extents;
			return Mathf.Abs(a.x - b.x) <= ea.x + eb.x && Mathf.Abs(a.y - b.y) <= ea.y + eb.y && Mathf.Abs(a.z - b.z) <= ea.z + eb.z;
		}
		internal virtual bool OverlapsSphere(Vector3 p, float r) => (ClosestPointOnBounds(p) - p).sqrMagnitude <= r * r;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 extents => size / 2;
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		internal override Vector3 extents => new Vector3(radius, Mathf.Max(radius, height / 2), radius);
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 extents => Vector3.one * radius;
		internal override Vector3 Nearest(Vector3 p) => worldCenter + (p - worldCenter).normalized * radius;
		internal override bool Contains(Vector3 p, float grow) => (p - worldCenter).magnitude <= radius + grow;
		internal override bool OverlapsSphere(Vector3 p, float r) => (p - worldCenter).magnitude <= radius + r;
		internal override float Enter(Vector3 o, Vector3 d, float grow, out Vector3 normal)
		{
			Vector3 m = o - worldCenter;
			float r = radius + grow, b = Vector3.Dot(m, d), c = m.sqrMagnitude - r * r, disc = b * b - c;
			normal = Vector3.zero;
			if (disc < 0) return -1;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0) return -1;
			normal = (o + d * t - worldCenter).normalized;
			return t;
		}
	}

	public class WheelCollider : Component
	{
		public float steerAngle, motorTorque, brakeTorque, radius = 0.5f, rpm;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
		/// <summary>
		/// Torque is divided by mass here, not by the inertia tensor the engine uses. Step never
		/// turns a body by angularVelocity.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic) angularVelocity += mode == ForceMode.Impulse ? torque / mass : torque * Time.fixedDeltaTime / mass;
		}
		// An impulse away from the centre, falling to zero at the radius.
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			// upwardsModifier is ignored here. In the engine it lifts the direction of the push.
			Vector3 d = transform.position - position;
			float dist = d.magnitude;
			if (dist >= radius) return;
			AddForce((dist > 1e-5f ? d / dist : Vector3.up) * force * (1 - dist / radius), mode);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider != null ? collider.named : null;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.named.gameObject;
		public Transform transform => collider.named;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public const int AllLayers = ~0;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		// Whether ray, line, sphere and overlap queries find trigger colliders.
		public static bool queriesHitTriggers = true;

		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignoredLayers.Add((layer1, layer2)); ignoredLayers.Add((layer2, layer1)); }
			else { ignoredLayers.Remove((layer1, layer2)); ignoredLayers.Remove((layer2, layer1)); }
		}

		static bool Finds(Collider c, int layerMask, bool triggers) =>
			c && c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && (triggers || !c.isTrigger);
		static List<Collider> Colliders(int layerMask, bool triggers) =>
			Engine.Active<Collider>().FindAll(c => Finds(c, layerMask, triggers));

		static bool Cast(Vector3 origin, float grow, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in Engine.InScene<Collider>())
			{
				if (!Finds(c, layerMask, queriesHitTriggers)) continue;
				// A ray that starts inside a collider, or on its surface, does not hit it.
				if (c.Contains(origin, grow)) continue;
				float t = c.Enter(origin, d, grow, out var normal);
				if (t < 0 || t > best) continue;
				best = t;
				// A sphere touches the collider at the collider's point nearest to its centre.
				Vector3 at = origin + d * t;
				hit = new RaycastHit { point = grow > 0 ? c.Nearest(at) : at, normal = normal, distance = t, collider = c };
			}
			return hit.collider != null;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
			Cast(origin, 0, direction, out hitInfo, maxDistance, layerMask);

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) =>
			Cast(start, 0, end - start, out hitInfo, (end - start).magnitude, layerMask);

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
			Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask);

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
			Colliders(layerMask, queriesHitTriggers).FindAll(c => c.OverlapsSphere(position, radius)).ToArray();

		// One fixed step: bodies move by their velocity, then overlaps send their messages.
		internal static void Step(float dt)
		{
			// Drag, constraints and angular velocity take no part here, and overlapping bodies are
			// never pushed apart, unlike under the engine's solver. OnCollisionStay and
			// OnCollisionExit are never sent.
			foreach (var rb in Engine.Active<Rigidbody>())
			{
				if (rb.isKinematic) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.transform.position += rb.velocity * dt;
			}

			var all = Colliders(AllLayers, true);
			var bodies = all.ToDictionary(c => c, c => c.attachedRigidbody);
			var now = new HashSet<(Collider, Collider)>();
			foreach (var a in all)
			{
				if (bodies[a] == null) continue;
				foreach (var b in all)
				{
					if (a == b || bodies[b] == bodies[a] || (bodies[b] != null && b.GetInstanceID() < a.GetInstanceID())) continue;
					if (ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer)) || !a.Overlaps(b)) continue;
					now.Add((a, b));
				}
			}
			foreach (var pair in now)
			{
				bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
				if (contacts.Contains(pair)) { if (trigger) Send(pair, "OnTriggerStay"); }
				else Send(pair, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
			}
			// Colliders that were disabled, deactivated or destroyed leave without a message.
			var present = new HashSet<Collider>(all);
			foreach (var pair in contacts)
				if (!now.Contains(pair) && present.Contains(pair.Item1) && present.Contains(pair.Item2) && (pair.Item1.isTrigger || pair.Item2.isTrigger)) Send(pair, "OnTriggerExit");
			contacts = now;
		}

		// To each collider's object, and to its rigidbody's object where that is another one.
		static void Send((Collider, Collider) pair, string message)
		{
			void To(Collider self, Collider other)
			{
				if (!self || !other) return;
				object arg = message == "OnCollisionEnter" ? new Collision { collider = other } : (object)other;
				var targets = new List<GameObject> { self.gameObject };
				if (self.named.gameObject != self.gameObject) targets.Add(self.named.gameObject);
				// Disabled behaviours get nothing here. The engine sends trigger and collision
				// messages to disabled behaviours too.
				foreach (var g in targets)
					foreach (var c in g.components.ToArray())
						if (c is MonoBehaviour m && m.started && m.isActiveAndEnabled) Engine.Call(m, message, arg);
			}
			To(pair.Item1, pair.Item2);
			To(pair.Item2, pair.Item1);
		}
	}
}
