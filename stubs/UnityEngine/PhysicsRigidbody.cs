// Stand-in for Unity 4's Rigidbody, ForceMode and RigidbodyConstraints (plain physics, no PhysX):
// forces become velocity and velocity becomes motion on each fixed step; no gravity, no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public sealed class Rigidbody : Component
	{
		// Every rigidbody made, so physics need not search the scene; destroyed ones are dropped as they are met.
		internal static readonly List<Rigidbody> all = new List<Rigidbody>();

		Vector3 linearVelocity = Vector3.zero;
		Vector3 spin = Vector3.zero;
		float bodyMass = 1f;
		float linearDrag = 0f;
		float spinDrag = 0.05f;
		bool kinematic;
		bool gravity = true;
		RigidbodyConstraints freeze = RigidbodyConstraints.None;
		Vector3 customCenter = Vector3.zero;
		bool hasCustomCenter;
		float maxSpin = 7f;

		// The box around the solid colliders, kept for the rest of the fixed step it was measured in.
		Bounds shapeBox;
		float shapeStamp = -1f;
		int shapeFrame = -1;

		public Rigidbody() { all.Add(this); }

		// What was added since the last step: forces (N), accelerations, and instant velocity changes.
		Vector3 forceSum = Vector3.zero, accelSum = Vector3.zero, velocityKick = Vector3.zero;
		Vector3 torqueSum = Vector3.zero, angularAccelSum = Vector3.zero, spinKick = Vector3.zero;

		public Vector3 velocity { get { return linearVelocity; } set { linearVelocity = value; } }
		public Vector3 angularVelocity { get { return spin; } set { spin = value; } }
		public float mass { get { return bodyMass; } set { bodyMass = Mathf.Max(value, 1e-7f); } }
		public float drag { get { return linearDrag; } set { linearDrag = Mathf.Max(value, 0f); } }
		public float angularDrag { get { return spinDrag; } set { spinDrag = Mathf.Max(value, 0f); } }
		public bool isKinematic { get { return kinematic; } set { kinematic = value; } }
		// Kept so scripts read back what they set; this stand-in applies no gravity (DESIGN.md).
		public bool useGravity { get { return gravity; } set { gravity = value; } }
		public RigidbodyConstraints constraints { get { return freeze; } set { freeze = value; } }
		public float maxAngularVelocity { get { return maxSpin; } set { maxSpin = Mathf.Max(value, 0f); } }

		// Local to the body's transform. Until a script sets it, it is the middle of the body's solid colliders.
		public Vector3 centerOfMass
		{
			get { return hasCustomCenter ? customCenter : ColliderCenter(); }
			set { customCenter = value; hasCustomCenter = true; }
		}
		public void ResetCenterOfMass() { hasCustomCenter = false; }
		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		// Diagonal inertia, in the body's axes, of a box around its solid colliders (a 1 m box when it has none).
		public Vector3 inertiaTensor
		{
			get
			{
				Vector3 size = ColliderBox().size;
				if (size == Vector3.zero) size = Vector3.one;
				float k = bodyMass / 12f;
				return new Vector3(
					Mathf.Max(k * (size.y * size.y + size.z * size.z), 1e-4f),
					Mathf.Max(k * (size.x * size.x + size.z * size.z), 1e-4f),
					Mathf.Max(k * (size.x * size.x + size.y * size.y), 1e-4f));
			}
		}

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: forceSum += force; break;
				case ForceMode.Acceleration: accelSum += force; break;
				case ForceMode.Impulse: velocityKick += force / bodyMass; break;
				case ForceMode.VelocityChange: velocityKick += force; break;
			}
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

		public void AddRelativeForce(Vector3 force) { AddRelativeForce(force, ForceMode.Force); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
		public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddRelativeForce(float x, float y, float z, ForceMode mode) { AddRelativeForce(new Vector3(x, y, z), mode); }

		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: torqueSum += torque; break;
				case ForceMode.Acceleration: angularAccelSum += torque; break;
				case ForceMode.Impulse: spinKick += ThroughInertia(torque); break;
				case ForceMode.VelocityChange: spinKick += torque; break;
			}
		}
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }
		public void AddRelativeTorque(Vector3 torque) { AddRelativeTorque(torque, ForceMode.Force); }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.TransformDirection(torque), mode); }

		// A force off the centre of mass also turns the body.
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForceAtPosition(force, position, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			Vector3 lever = Vector3.Cross(position - worldCenterOfMass, force);
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) AddTorque(lever, mode);
			else AddTorque(lever * bodyMass, mode == ForceMode.Acceleration ? ForceMode.Force : ForceMode.Impulse);
		}

		// Angular acceleration that a torque gives, through the diagonal inertia in the body's axes.
		Vector3 ThroughInertia(Vector3 torque)
		{
			Quaternion rot = transform.rotation;
			Vector3 local = Quaternion.Inverse(rot) * torque;
			Vector3 inertia = inertiaTensor;
			return rot * new Vector3(local.x / inertia.x, local.y / inertia.y, local.z / inertia.z);
		}

		// The body's solid colliders as a box in the body's axes (position relative to the transform, unscaled).
		Bounds ColliderBox()
		{
			if (shapeFrame == Time.frameCount && shapeStamp == Time.fixedTime) return shapeBox;
			shapeFrame = Time.frameCount;
			shapeStamp = Time.fixedTime;
			shapeBox = MeasureColliders();
			return shapeBox;
		}

		Bounds MeasureColliders()
		{
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 origin = transform.position;
			bool any = false;
			Bounds box = new Bounds(Vector3.zero, Vector3.zero);
			foreach (Collider c in gameObject.GetComponentsInChildren<Collider>())
			{
				if (c.isTrigger || c is WheelCollider || !c.enabled || c.attachedRigidbody != this) continue;
				foreach (Vector3 corner in c.WorldCorners())
				{
					Vector3 p = inv * (corner - origin);
					if (!any) { box = new Bounds(p, Vector3.zero); any = true; }
					else box.Encapsulate(p);
				}
			}
			return box;
		}

		Vector3 ColliderCenter()
		{
			if (gameObject == null) return Vector3.zero;
			Vector3 c = ColliderBox().center;
			Vector3 s = transform.lossyScale;
			return new Vector3(s.x != 0f ? c.x / s.x : 0f, s.y != 0f ? c.y / s.y : 0f, s.z != 0f ? c.z / s.z : 0f);
		}

		void ClearAdded()
		{
			forceSum = accelSum = velocityKick = Vector3.zero;
			torqueSum = angularAccelSum = spinKick = Vector3.zero;
		}

		// One fixed step: wheels push, brake and steer; forces become velocity; drag and constraints; then motion.
		internal void Step(float dt, List<WheelCollider> wheels)
		{
			if (kinematic)
			{
				ClearAdded();
				if (wheels != null) foreach (WheelCollider w in wheels) w.FollowSpeed(Vector3.zero);
				return;
			}

			if (wheels != null)
				foreach (WheelCollider w in wheels)
					if (w.motorTorque != 0f && w.radius > 0f) forceSum += w.Heading() * (w.motorTorque / w.radius);

			linearVelocity += (forceSum / bodyMass + accelSum) * dt + velocityKick;
			if (torqueSum != Vector3.zero) spin += ThroughInertia(torqueSum) * dt;
			spin += angularAccelSum * dt + spinKick;
			ClearAdded();

			float yawStep = 0f;
			if (wheels != null && wheels.Count > 0)
			{
				Vector3 forward = transform.forward;
				float brakeForce = 0f;
				foreach (WheelCollider w in wheels)
					if (w.brakeTorque > 0f && w.radius > 0f) brakeForce += w.brakeTorque / w.radius;
				float along = Vector3.Dot(linearVelocity, forward);
				if (brakeForce > 0f && along != 0f)
					linearVelocity -= forward * (Mathf.Sign(along) * Mathf.Min(Mathf.Abs(along), brakeForce / bodyMass * dt));
				yawStep = SteerYaw(wheels, Vector3.Dot(linearVelocity, forward)) * dt;
			}

			linearVelocity *= Mathf.Clamp01(1f - linearDrag * dt);
			spin *= Mathf.Clamp01(1f - spinDrag * dt);
			if (spin.magnitude > maxSpin) spin = spin.normalized * maxSpin;

			if ((freeze & RigidbodyConstraints.FreezePositionX) != 0) linearVelocity.x = 0f;
			if ((freeze & RigidbodyConstraints.FreezePositionY) != 0) linearVelocity.y = 0f;
			if ((freeze & RigidbodyConstraints.FreezePositionZ) != 0) linearVelocity.z = 0f;
			if ((freeze & RigidbodyConstraints.FreezeRotationX) != 0) spin.x = 0f;
			if ((freeze & RigidbodyConstraints.FreezeRotationY) != 0) { spin.y = 0f; yawStep = 0f; }
			if ((freeze & RigidbodyConstraints.FreezeRotationZ) != 0) spin.z = 0f;

			Transform t = transform;
			Quaternion turn = Quaternion.identity;
			float angle = spin.magnitude * dt * Mathf.Rad2Deg;
			if (angle > 0f) turn = Quaternion.AngleAxis(angle, spin);
			if (yawStep != 0f)
			{
				// The wheels grip: the body turns about its up axis and its velocity turns with it.
				Quaternion steer = Quaternion.AngleAxis(yawStep * Mathf.Rad2Deg, t.up);
				turn = steer * turn;
				linearVelocity = steer * linearVelocity;
			}
			if (turn != Quaternion.identity)
			{
				Vector3 pivot = worldCenterOfMass;
				t.rotation = turn * t.rotation;
				t.position = pivot + turn * (t.position - pivot);
			}
			t.position = t.position + linearVelocity * dt;

			if (wheels != null) foreach (WheelCollider w in wheels) w.FollowSpeed(linearVelocity);
		}

		// Yaw rate (rad/s) of a car whose steered wheels point off its forward: speed * tan(angle) / wheelbase.
		float SteerYaw(List<WheelCollider> wheels, float forwardSpeed)
		{
			float steerSum = 0f, steerZ = 0f, fixedZ = 0f;
			int steered = 0, fixedCount = 0;
			Transform t = transform;
			foreach (WheelCollider w in wheels)
			{
				float z = Vector3.Dot(w.transform.position - t.position, t.forward);
				// A wheel steers by steerAngle or by its own transform turned on the body, as in Unity.
				Vector3 heading = t.InverseTransformDirection(w.Heading());
				float steer = Mathf.Atan2(heading.x, heading.z) * Mathf.Rad2Deg;
				if (Mathf.Abs(steer) > 0.01f) { steerSum += steer; steerZ += z; steered++; }
				else { fixedZ += z; fixedCount++; }
			}
			if (steered == 0 || forwardSpeed == 0f) return 0f;
			float angle = Mathf.Clamp(steerSum / steered, -89f, 89f) * Mathf.Deg2Rad;
			steerZ /= steered;
			float wheelbase = fixedCount > 0 ? steerZ - fixedZ / fixedCount : steerZ * 2f;
			if (Mathf.Abs(wheelbase) < 0.1f) wheelbase = wheelbase < 0f ? -1f : 1f;
			return forwardSpeed * (float)Math.Tan(angle) / wheelbase;
		}
	}
}
