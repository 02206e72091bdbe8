// Stand-in for the Unity engine's physics, navigation and bomb particles, plainly: box colliders,
// contact messages, rays, gravity that rests on what is below, rolling, straight-line agents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 min, max;
		public bool Touches(Bounds o, float eps)
		{
			return min.x <= o.max.x + eps && o.min.x <= max.x + eps && min.y <= o.max.y + eps && o.min.y <= max.y + eps
				&& min.z <= o.max.z + eps && o.min.z <= max.z + eps;
		}
		public bool OverlapsXZ(Bounds o)
		{
			return min.x < o.max.x - 1e-3f && o.min.x < max.x - 1e-3f && min.z < o.max.z - 1e-3f && o.min.z < max.z - 1e-3f;
		}
		public bool Contains(Vector3 p)
		{
			return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
		}
		public float Distance(Vector3 p)
		{
			float dx = Math.Max(Math.Max(min.x - p.x, 0), p.x - max.x);
			float dy = Math.Max(Math.Max(min.y - p.y, 0), p.y - max.y);
			float dz = Math.Max(Math.Max(min.z - p.z, 0), p.z - max.z);
			return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}
	}

	// A collider is a box: a unit box scaled by the object, or a set size and centre.
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		public Vector3 center = Vector3.zero;
		internal virtual Vector3 Size { get { return Vector3.one; } }

		public Bounds bounds
		{
			get
			{
				Vector3 h = Size * 0.5f;
				Bounds b = new Bounds { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
					b.min = new Vector3(Math.Min(b.min.x, p.x), Math.Min(b.min.y, p.y), Math.Min(b.min.z, p.z));
					b.max = new Vector3(Math.Max(b.max.x, p.x), Math.Max(b.max.y, p.y), Math.Max(b.max.z, p.z));
				}
				return b;
			}
		}
		internal Rigidbody body { get { return GetComponent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Size { get { return size; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>
		/// The capsule is a box here, 2×radius wide and at least 2×radius tall, so the defaults
		/// give 1 by 2 by 1; Unity's capsule has rounded ends.
		/// </summary>
		internal override Vector3 Size { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public Vector3 angularVelocity = Vector3.zero;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;
		public float maxAngularVelocity = 7f;
		public RigidbodyConstraints constraints;
		public void AddForce(Vector3 force) { velocity += force / mass * Engine.FrameTime; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform { get { return collider.transform; } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<ParticleSystem, float> playing = new Dictionary<ParticleSystem, float>();
		const float Gravity = 9.81f;

		internal static void Clear() { contacts.Clear(); playing.Clear(); }

		static List<Collider> Live()
		{
			return Engine.SceneObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
		}

		// The nearest collider a ray crosses within its length, not one it starts inside.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			foreach (Collider c in Live())
			{
				Bounds b = c.bounds;
				if (b.Contains(origin)) continue;
				float tmin = 0f, tmax = maxDistance;
				if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref tmin, ref tmax)) continue;
				if (!Slab(origin.y, d.y, b.min.y, b.max.y, ref tmin, ref tmax)) continue;
				if (!Slab(origin.z, d.z, b.min.z, b.max.z, ref tmin, ref tmax)) continue;
				if (tmin < best)
				{
					best = tmin;
					hit = new RaycastHit { collider = c, distance = tmin, point = origin + d * tmin };
				}
			}
			return hit.collider != null;
		}

		static bool Slab(float o, float d, float min, float max, ref float tmin, ref float tmax)
		{
			if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
			tmin = Math.Max(tmin, t1);
			tmax = Math.Min(tmax, t2);
			return tmin <= tmax;
		}

		public static bool CheckSphere(Vector3 position, float radius)
		{
			return Live().Any(c => c.bounds.Distance(position) <= radius);
		}

		internal static void Played(ParticleSystem ps) { playing[ps] = Time.time; }
		internal static void Stopped(ParticleSystem ps) { playing.Remove(ps); }
		internal static bool IsPlaying(ParticleSystem ps) { return playing.ContainsKey(ps); }

		internal static void Step(float dt)
		{
			List<Collider> live = Live();
			foreach (Rigidbody rb in live.Select(c => c.body).Where(b => b != null).Distinct().ToList())
				Move(rb, live, dt);
			foreach (NavMeshAgent agent in Engine.SceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<NavMeshAgent>()).Where(a => a != null).ToList())
				agent.Walk(dt);
			Contacts(live);
			Particles(live);
		}

		// Gravity falls to the highest non-trigger collider below; a trigger falls through.
		static void Move(Rigidbody rb, List<Collider> live, float dt)
		{
			if (rb.isKinematic || dt <= 0f) return;
			Collider own = rb.GetComponent<Collider>();
			Transform t = rb.transform;
			RigidbodyConstraints k = rb.constraints;
			if (rb.useGravity && (k & RigidbodyConstraints.FreezePositionY) == 0) rb.velocity.y -= Gravity * dt;
			Vector3 step = rb.velocity * dt;
			bool resting = false;
			if (own != null && !own.isTrigger)
			{
				Bounds b = own.bounds;
				float top = float.MinValue;
				foreach (Collider c in live)
				{
					if (c.gameObject == rb.gameObject || c.isTrigger) continue;
					Bounds o = c.bounds;
					if (o.OverlapsXZ(b) && o.max.y <= b.min.y + 0.1f && o.max.y > top) top = o.max.y;
				}
				if (top > float.MinValue && b.min.y + step.y <= top + 1e-4f)
				{
					step.y = top - b.min.y;
					rb.velocity.y = 0f;
					resting = true;
				}
			}
			if (resting && rb.angularVelocity.sqrMagnitude > 0f)
			{
				Vector3 w = rb.angularVelocity;
				if (w.magnitude > rb.maxAngularVelocity) w = w.normalized * rb.maxAngularVelocity;
				step += Vector3.Cross(w, new Vector3(0, (own.bounds.max.y - own.bounds.min.y) * 0.5f, 0)) * dt;
			}
			if ((k & RigidbodyConstraints.FreezePositionX) != 0) step.x = 0;
			if ((k & RigidbodyConstraints.FreezePositionY) != 0) step.y = 0;
			if ((k & RigidbodyConstraints.FreezePositionZ) != 0) step.z = 0;
			// Only the position changes. Angular velocity becomes a rolling step, but the rotation
			// is never updated, and nothing stops a body moving sideways into another. Unity's
			// physics would do both.
			t.position += step;
		}

		// Where two colliders start to touch and one has a Rigidbody, both get the message.
		static void Contacts(List<Collider> live)
		{
			// Only enter messages are sent. A pair is remembered while it touches, and there is no
			// OnCollisionStay, OnCollisionExit, OnTriggerStay or OnTriggerExit as in Unity.
			var now = new HashSet<(Collider, Collider)>();
			var boxes = live.ToDictionary(c => c, c => c.bounds);
			var bodied = new HashSet<Collider>(live.Where(c => c.body != null));
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					if (a.gameObject == b.gameObject || (!bodied.Contains(a) && !bodied.Contains(b))) continue;
					if (!boxes[a].Touches(boxes[b], 1e-3f)) continue;
					now.Add((a, b));
					if (contacts.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger)
					{
						Engine.Send(a.gameObject, "OnTriggerEnter", new object[] { b }, false);
						Engine.Send(b.gameObject, "OnTriggerEnter", new object[] { a }, false);
					}
					else
					{
						Engine.Send(a.gameObject, "OnCollisionEnter", new object[] { new Collision { collider = b } }, false);
						Engine.Send(b.gameObject, "OnCollisionEnter", new object[] { new Collision { collider = a } }, false);
					}
				}
			contacts = now;
		}

		// While a system on an active object tagged BOMB plays, each collider within its reach is
		// hit by its particles every frame.
		static void Particles(List<Collider> live)
		{
			foreach (var pair in playing.ToList())
			{
				ParticleSystem ps = pair.Key;
				if (ps.destroyed || !ps.gameObject.activeInHierarchy || Time.time - pair.Value > ps.startLifetime)
				{
					playing.Remove(ps);
					continue;
				}
				if (ps.gameObject.tag != "BOMB") continue;
				// No particles are simulated. Reach is a sphere of startSpeed times startLifetime
				// around the system (5 units with the defaults), tested against each collider's
				// box. Unity sends this message only for real particle hits with collision turned
				// on.
				float reach = ps.startSpeed * ps.startLifetime;
				foreach (GameObject target in live.Where(c => c.gameObject != ps.gameObject && c.bounds.Distance(ps.transform.position) <= reach)
					.Select(c => c.gameObject).Distinct().ToList())
					Engine.Send(target, "OnParticleCollision", new object[] { ps.gameObject }, false);
			}
		}
	}

	public class ParticleSystem : Component
	{
		public float startSpeed = 5f;
		public float startLifetime = 1f;
		public int maxParticles = 1000;
		public float emissionRate = 10f;
		public bool isPlaying { get { return Physics.IsPlaying(this); } }
		public void Play() { Physics.Played(this); }
		public void Stop() { Physics.Stopped(this); }
		public void Clear() { }
		internal override void OnActivated() { Play(); }
	}

	// Walks straight toward its destination at speed while not stopped.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public bool updatePosition = true;
		bool stopped;
		bool hasDestination;
		Vector3 destination;

		public bool SetDestination(Vector3 target) { destination = target; hasDestination = true; return true; }
		public void Stop() { stopped = true; }

		internal void Walk(float dt)
		{
			if (stopped || !updatePosition || !hasDestination || !enabled) return;
			Vector3 target = new Vector3(destination.x, transform.position.y, destination.z);
			transform.position = Vector3.MoveTowards(transform.position, target, speed * dt);
		}
	}
}
