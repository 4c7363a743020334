// Stand-in for Unity 4's Physics static class, RaycastHit, Collision and ContactPoint (plain physics, no PhysX).
// Rays are tested against collider world boxes; each fixed step moves the rigidbodies, then turns collider
// overlaps into OnTriggerEnter/Stay/Exit and OnCollisionEnter messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each fixed step, Simulate groups wheel colliders by their rigidbody and steps every active
	/// body with its wheels. FindContacts then tests live collider pairs for box overlap. It
	/// compares them with the static contacts table from the step before to choose enter, stay or
	/// exit messages. Raycasts and contacts both skip destroyed, disabled and inactive colliders.
	/// Pairs passed to IgnoreCollision are kept out of contacts through their order-free PairKey.
	/// </summary>
	public struct RaycastHit
	{
		Vector3 hitPoint, hitNormal;
		float hitDistance;
		Collider hitCollider;

		internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
		{
			hitPoint = point; hitNormal = normal; hitDistance = distance; hitCollider = collider;
		}

		public Vector3 point { get { return hitPoint; } set { hitPoint = value; } }
		public Vector3 normal { get { return hitNormal; } set { hitNormal = value; } }
		public float distance { get { return hitDistance; } set { hitDistance = value; } }
		public Collider collider { get { return hitCollider; } }
		public Rigidbody rigidbody { get { return hitCollider != null ? hitCollider.attachedRigidbody : null; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
	}

	public struct ContactPoint
	{
		Vector3 contactPoint, contactNormal;
		Collider self, other;

		internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
		{
			contactPoint = point; contactNormal = normal; self = thisCollider; other = otherCollider;
		}

		public Vector3 point { get { return contactPoint; } }
		public Vector3 normal { get { return contactNormal; } }
		public Collider thisCollider { get { return self; } }
		public Collider otherCollider { get { return other; } }
	}

	// What the receiver hit: the other collider, its object and body, and where they touch.
	public class Collision
	{
		Collider otherCollider;
		Vector3 relative;
		ContactPoint[] touching;

		internal Collision(Collider other, Vector3 relativeVelocity, ContactPoint[] contacts)
		{
			otherCollider = other; relative = relativeVelocity; touching = contacts;
		}

		public Collider collider { get { return otherCollider; } }
		public Rigidbody rigidbody { get { return otherCollider != null ? otherCollider.attachedRigidbody : null; } }
		public GameObject gameObject { get { return otherCollider != null ? otherCollider.gameObject : null; } }
		public Transform transform { get { return otherCollider != null ? otherCollider.transform : null; } }
		public Vector3 relativeVelocity { get { return relative; } }
		public ContactPoint[] contacts { get { return touching; } }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		// Kept so scripts read back what they set; this stand-in applies no gravity (DESIGN.md).
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static readonly HashSet<long> ignoredPairs = new HashSet<long>();

		sealed class Contact
		{
			public Collider a, b;
			public bool trigger;
		}
		static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

		static long PairKey(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			if (x > y) { int t = x; x = y; y = t; }
			return ((long)x << 32) | (uint)y;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) return;
			if (ignore) ignoredPairs.Add(PairKey(collider1, collider2));
			else ignoredPairs.Remove(PairKey(collider1, collider2));
		}

		// Colliders that take part this step: enabled, on active objects, not destroyed.
		static List<Collider> LiveColliders()
		{
			Collider.all.RemoveAll(c => c.destroyed);
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Collider.all)
				if (IsLive(c)) list.Add(c);
			return list;
		}

		static bool IsLive(Collider c)
		{
			return c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		}
		// The nearest collider box the ray enters within maxDistance. A ray that starts inside a box does not hit it.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in Cast(origin, direction, maxDistance, layerMask))
				if (!found || hit.distance < hitInfo.distance) { hitInfo = hit; found = true; }
			return found;
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return RaycastAll(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return RaycastAll(origin, direction, maxDistance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			return Cast(origin, direction, maxDistance, layerMask).ToArray();
		}

		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (direction.sqrMagnitude == 0f) return hits;
			Vector3 dir = direction.normalized;
			foreach (Collider c in Collider.all)
			{
				if (c.destroyed || !IsLive(c) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float distance;
				Vector3 normal;
				if (RayEntersBox(origin, dir, c.bounds, out distance, out normal) && distance <= maxDistance)
					hits.Add(new RaycastHit(origin + dir * distance, normal, distance, c));
			}
			return hits;
		}

		// Slab test: where the ray enters the box, and the face it enters through.
		static bool RayEntersBox(Vector3 origin, Vector3 dir, Bounds box, out float enter, out Vector3 normal)
		{
			enter = 0f;
			normal = Vector3.zero;
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			Vector3 min = box.min, max = box.max;
			int nearAxis = -1;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
				float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
				float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
				if (Math.Abs(d) < 1e-9f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tNear) { tNear = t1; nearAxis = axis; }
				if (t2 < tFar) tFar = t2;
				if (tNear > tFar) return false;
			}
			if (nearAxis < 0 || tNear < 0f) return false;
			enter = tNear;
			float s = -Math.Sign(nearAxis == 0 ? dir.x : nearAxis == 1 ? dir.y : dir.z);
			normal = nearAxis == 0 ? new Vector3(s, 0f, 0f) : nearAxis == 1 ? new Vector3(0f, s, 0f) : new Vector3(0f, 0f, s);
			return true;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		// Called by the engine once per fixed step, after FixedUpdate.
		internal static void Simulate(float dt)
		{
			Dictionary<Rigidbody, List<WheelCollider>> wheels = new Dictionary<Rigidbody, List<WheelCollider>>();
			foreach (Collider c in LiveColliders())
			{
				WheelCollider w = c as WheelCollider;
				if (w == null) continue;
				Rigidbody body = w.attachedRigidbody;
				if (body == null) { w.Stop(); continue; }
				List<WheelCollider> list;
				if (!wheels.TryGetValue(body, out list)) wheels[body] = list = new List<WheelCollider>();
				list.Add(w);
			}
			Rigidbody.all.RemoveAll(b => b.destroyed);
			foreach (Rigidbody body in Rigidbody.all.ToArray())
			{
				if (body.gameObject == null || !body.gameObject.activeInHierarchy) continue;
				List<WheelCollider> list;
				wheels.TryGetValue(body, out list);
				body.Step(dt, list);
			}
			FindContacts();
		}

		// Compares this step's overlaps with the last step's and sends the messages, after all pairs are known.
		static void FindContacts()
		{
			List<Collider> live = LiveColliders();
			Bounds[] boxes = new Bounds[live.Count];
			Rigidbody[] bodies = new Rigidbody[live.Count];
			for (int i = 0; i < live.Count; i++) { boxes[i] = live[i].bounds; bodies[i] = live[i].attachedRigidbody; }

			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			List<Action> messages = new List<Action>();
			// Sweep along x: after sorting by the left edge, only boxes starting before one ends can touch it.
			int[] order = new int[live.Count];
			float[] left = new float[live.Count], right = new float[live.Count];
			for (int i = 0; i < live.Count; i++) { order[i] = i; left[i] = boxes[i].min.x; right[i] = boxes[i].max.x; }
			Array.Sort((float[])left.Clone(), order);
			for (int oi = 0; oi < order.Length; oi++)
				for (int oj = oi + 1; oj < order.Length && left[order[oj]] <= right[order[oi]]; oj++)
				{
					int i = Math.Min(order[oi], order[oj]), j = Math.Max(order[oi], order[oj]);
					Collider a = live[i], b = live[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra != null && ra == rb) continue;
					// Layers play no part in which pairs can touch here, unlike Unity, which skips
					// pairs whose layers are set to ignore each other.
					bool trigger = a.isTrigger || b.isTrigger;
					if (trigger)
					{
						if (ra == null && rb == null) continue;
					}
					else
					{
						// Wheels touch the ground by rays in Unity, so they make no contacts; a contact needs a moving body.
						if (a is WheelCollider || b is WheelCollider) continue;
						if ((ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					}
					long key = PairKey(a, b);
					if (ignoredPairs.Contains(key) || !Overlap(boxes[i], boxes[j])) continue;

					Contact known;
					bool isNew = !contacts.TryGetValue(key, out known) || known.trigger != trigger;
					now[key] = new Contact { a = a, b = b, trigger = trigger };
					if (trigger)
					{
						string message = isNew ? "OnTriggerEnter" : "OnTriggerStay";
						messages.Add(() => { Send(a, message, b); Send(b, message, a); });
					}
					else if (isNew)
					{
						Bounds ba = boxes[i], bb = boxes[j];
						Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero;
						messages.Add(() =>
						{
							Send(a, "OnCollisionEnter", Touch(a, ba, b, bb, vb - va));
							Send(b, "OnCollisionEnter", Touch(b, bb, a, ba, va - vb));
						});
					}
				}

			// A pair that stopped overlapping while both sides are still live has ended; any other is dropped silently.
			foreach (KeyValuePair<long, Contact> old in contacts)
			{
				if (now.ContainsKey(old.Key)) continue;
				Contact c = old.Value;
				if (!c.trigger || !IsLive(c.a) || !IsLive(c.b)) continue;
				messages.Add(() => { Send(c.a, "OnTriggerExit", c.b); Send(c.b, "OnTriggerExit", c.a); });
			}
			contacts = now;

			foreach (Action send in messages) send();
		}

		static Collision Touch(Collider self, Bounds selfBox, Collider other, Bounds otherBox, Vector3 relativeVelocity)
		{
			// There is one contact point, at the centre of the overlap of the two boxes, with a
			// box-face normal; Unity reports the points where the actual shapes touch, which can
			// be several.
			Vector3 lo = Vector3.Max(selfBox.min, otherBox.min), hi = Vector3.Min(selfBox.max, otherBox.max);
			Vector3 point = (lo + hi) * 0.5f;
			// Push-out direction: along the axis of least overlap, from the other box toward this one.
			Vector3 depth = hi - lo, away = selfBox.center - otherBox.center;
			Vector3 normal;
			if (depth.x <= depth.y && depth.x <= depth.z) normal = new Vector3(away.x >= 0f ? 1f : -1f, 0f, 0f);
			else if (depth.y <= depth.z) normal = new Vector3(0f, away.y >= 0f ? 1f : -1f, 0f);
			else normal = new Vector3(0f, 0f, away.z >= 0f ? 1f : -1f);
			return new Collision(other, relativeVelocity, new[] { new ContactPoint(point, normal, self, other) });
		}

		// To the collider's object, and to its rigidbody's object when that is another one.
		static void Send(Collider self, string message, object argument)
		{
			if (self == null) return;
			GameObject g = self.gameObject;
			if (g != null) g.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != g) body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
		}
	}
}
