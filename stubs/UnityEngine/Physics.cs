// Stand-in for Unity's engine API (UnityEngine): Rigidbody, colliders. Plain stand-in code: no gravity, no solid contacts, triggers by world-space boxes.
using System;
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true, isKinematic;
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			// Changes velocity at once, scaled by the fixed 0.02 s step; Unity applies added force
			// at the next physics step.
			velocity += mode == ForceMode.Force ? force / mass * dt : mode == ForceMode.Acceleration ? force * dt : mode == ForceMode.Impulse ? force / mass : force;
		}
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Vector3 center;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.p) if (t.go.GetComponent(typeof(Rigidbody)) is Rigidbody r) return r;
				return null;
			}
		}
		internal virtual Vector3 Extents => Vector3.zero;
		internal bool Overlaps(Collider o)
		{
			Vector3 a = transform.position + transform.rotation * center, b = o.transform.position + o.transform.rotation * o.center, d = a - b, e = Extents + o.Extents;
			return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z;
		}
	}
	public class BoxCollider : Collider { public Vector3 size = Vector3.one; internal override Vector3 Extents => size * 0.5f; }
	public class SphereCollider : Collider { public float radius = 0.5f; internal override Vector3 Extents => new Vector3(radius, radius, radius); }
	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		internal override Vector3 Extents => new Vector3(radius, Math.Max(height / 2, radius), radius);
	}
	public class Collision { }
	public class PhysicMaterial : Object { }
}
