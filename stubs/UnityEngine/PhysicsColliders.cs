// Stand-in for Unity 4's colliders (Collider, BoxCollider, SphereCollider, MeshCollider, WheelCollider) and the
// wheel structs WheelHit, WheelFrictionCurve and JointSpring. Plain physics: each collider is a box in the world.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		// Every collider made, so physics need not search the scene; destroyed ones are dropped as they are met.
		internal static readonly List<Collider> all = new List<Collider>();

		bool isEnabled = true;
		bool trigger;

		public Collider() { all.Add(this); }

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool isTrigger { get { return trigger; } set { trigger = value; } }

		// The body this collider moves with: a Rigidbody on its object or on a parent.
		public Rigidbody attachedRigidbody { get { return gameObject != null ? gameObject.GetComponentInParent<Rigidbody>() : null; } }

		// The world box is kept with the local placement of every transform above the collider and with the
		// collider's own box; it is measured again when any of those has changed.
		Transform[] poseChain = new Transform[0];
		float[] poseValues = new float[0];
		Bounds poseBounds;

		// World-space box around the collider.
		public Bounds bounds
		{
			get
			{
				if (!PoseUnchanged()) { poseBounds = MeasureBounds(); RememberPose(); }
				return poseBounds;
			}
		}

		Bounds MeasureBounds()
		{
			Vector3 middle, h;
			Quaternion r;
			WorldBox(out middle, out r, out h);
			if (IsBall) return new Bounds(middle, h * 2f);
			Vector3 ax = r * new Vector3(h.x, 0f, 0f), ay = r * new Vector3(0f, h.y, 0f), az = r * new Vector3(0f, 0f, h.z);
			Vector3 extents = new Vector3(
				Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
				Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
				Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			return new Bounds(middle, extents * 2f);
		}

		// The collider's own box (a ball's cube) in the world: its middle, its turn and its half size.
		void WorldBox(out Vector3 middle, out Quaternion r, out Vector3 h)
		{
			Transform t = transform;
			r = t.rotation;
			Vector3 s = t.lossyScale;
			Vector3 center, size;
			LocalBox(out center, out size);
			middle = t.position + r * Vector3.Scale(s, center);
			h = IsBall ? size * (0.5f * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)))) : Vector3.Scale(size * 0.5f, s);
		}

		void RememberPose()
		{
			List<Transform> chain = new List<Transform>();
			for (Transform t = transform; t != null; t = t.parentTransform) chain.Add(t);
			float[] v = new float[chain.Count * 10 + 6];
			int k = 0;
			foreach (Transform t in chain)
			{
				Vector3 p = t.localPosition, s = t.localScale;
				Quaternion r = t.localRotation;
				v[k++] = p.x; v[k++] = p.y; v[k++] = p.z;
				v[k++] = r.x; v[k++] = r.y; v[k++] = r.z; v[k++] = r.w;
				v[k++] = s.x; v[k++] = s.y; v[k++] = s.z;
			}
			Vector3 c, size;
			LocalBox(out c, out size);
			v[k++] = c.x; v[k++] = c.y; v[k++] = c.z; v[k++] = size.x; v[k++] = size.y; v[k] = size.z;
			poseChain = chain.ToArray();
			poseValues = v;
		}

		bool PoseUnchanged()
		{
			int n = poseChain.Length;
			if (n == 0 || poseValues.Length != n * 10 + 6) return false;
			float[] v = poseValues;
			Transform t = transform;
			int k = 0;
			for (int i = 0; i < n; i++, t = t.parentTransform)
			{
				if (t == null || !ReferenceEquals(t, poseChain[i])) return false;
				Vector3 p = t.localPosition, s = t.localScale;
				Quaternion r = t.localRotation;
				if (v[k] != p.x || v[k + 1] != p.y || v[k + 2] != p.z || v[k + 3] != r.x || v[k + 4] != r.y || v[k + 5] != r.z
					|| v[k + 6] != r.w || v[k + 7] != s.x || v[k + 8] != s.y || v[k + 9] != s.z) return false;
				k += 10;
			}
			if (!ReferenceEquals(t, null)) return false;
			Vector3 c, size;
			LocalBox(out c, out size);
			return v[k] == c.x && v[k + 1] == c.y && v[k + 2] == c.z && v[k + 3] == size.x && v[k + 4] == size.y && v[k + 5] == size.z;
		}

		// The collider's own box, in its transform's local space; a ball gives its centre and diameter.
		internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }
		internal virtual bool IsBall { get { return false; } }

		// The eight corners of the collider's own box (a ball's cube) in the world, turned with its transform.
		internal Vector3[] WorldCorners()
		{
			Vector3 middle, h;
			Quaternion r;
			WorldBox(out middle, out r, out h);
			Vector3[] corners = new Vector3[8];
			int i = 0;
			for (int x = -1; x <= 1; x += 2)
				for (int y = -1; y <= 1; y += 2)
					for (int z = -1; z <= 1; z += 2)
						corners[i++] = middle + r * new Vector3(h.x * x, h.y * y, h.z * z);
			return corners;
		}
	}

	public sealed class BoxCollider : Collider
	{
		Vector3 boxCenter = Vector3.zero;
		Vector3 boxSize = Vector3.one;

		public Vector3 center { get { return boxCenter; } set { boxCenter = value; } }
		public Vector3 size { get { return boxSize; } set { boxSize = value; } }

		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = boxCenter; s = boxSize; }
	}

	public sealed class SphereCollider : Collider
	{
		Vector3 ballCenter = Vector3.zero;
		float ballRadius = 0.5f;

		public Vector3 center { get { return ballCenter; } set { ballCenter = value; } }
		public float radius { get { return ballRadius; } set { ballRadius = value; } }

		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = ballCenter; s = Vector3.one * (ballRadius * 2f); }
		internal override bool IsBall { get { return true; } }
	}

	// A mesh is not read here: the collider is the unit box of its object, so the object's scale sizes it.
	public sealed class MeshCollider : Collider
	{
		bool isConvex;
		public bool convex { get { return isConvex; } set { isConvex = value; } }
	}

	public struct WheelFrictionCurve
	{
		public float extremumSlip;
		public float extremumValue;
		public float asymptoteSlip;
		public float asymptoteValue;
		public float stiffness;
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public struct WheelHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public Vector3 forwardDir;
		public Vector3 sidewaysDir;
		public float force;
		public float forwardSlip;
		public float sidewaysSlip;
	}

	// Keeps its settings. On each fixed step motorTorque pushes the attached rigidbody along the wheel's heading,
	// brakeTorque slows it, steerAngle turns it, and rpm follows the speed. There is no ground, so it is never grounded.
	public sealed class WheelCollider : Collider
	{
		Vector3 wheelCenter = Vector3.zero;
		float wheelRadius = 0.5f;
		float wheelMass = 1f;
		float travel = 0.3f;
		JointSpring spring = new JointSpring { spring = 5500f, damper = 1000f, targetPosition = 0f };
		WheelFrictionCurve forward = new WheelFrictionCurve { extremumSlip = 1f, extremumValue = 20000f, asymptoteSlip = 2f, asymptoteValue = 10000f, stiffness = 1f };
		WheelFrictionCurve sideways = new WheelFrictionCurve { extremumSlip = 1f, extremumValue = 20000f, asymptoteSlip = 2f, asymptoteValue = 10000f, stiffness = 1f };
		float motor, brake, steer, turnRate;

		public Vector3 center { get { return wheelCenter; } set { wheelCenter = value; } }
		public float radius { get { return wheelRadius; } set { wheelRadius = value; } }
		public float mass { get { return wheelMass; } set { wheelMass = value; } }
		public float suspensionDistance { get { return travel; } set { travel = value; } }
		public JointSpring suspensionSpring { get { return spring; } set { spring = value; } }
		public WheelFrictionCurve forwardFriction { get { return forward; } set { forward = value; } }
		public WheelFrictionCurve sidewaysFriction { get { return sideways; } set { sideways = value; } }
		public float motorTorque { get { return motor; } set { motor = value; } }
		public float brakeTorque { get { return brake; } set { brake = value; } }
		public float steerAngle { get { return steer; } set { steer = value; } }
		public float rpm { get { return turnRate; } }
		public bool isGrounded { get { return false; } }

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			return false;
		}

		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = wheelCenter; s = Vector3.one * (wheelRadius * 2f); }
		internal override bool IsBall { get { return true; } }

		// The way the wheel rolls: its transform's forward turned by steerAngle about its up axis.
		internal Vector3 Heading() { return transform.rotation * (Quaternion.Euler(0f, steer, 0f) * Vector3.forward); }

		internal void FollowSpeed(Vector3 bodyVelocity)
		{
			turnRate = wheelRadius > 0f ? Vector3.Dot(bodyVelocity, Heading()) / (2f * Mathf.PI * wheelRadius) * 60f : 0f;
		}

		internal void Stop() { turnRate = 0f; }
	}
}
