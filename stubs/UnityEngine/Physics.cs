// Stand-in for Unity's physics, plain: every collider is an axis-aligned box at its object's position
// plus its center. Rays hit the nearest box; character controllers and rigidbodies stand on the highest
// box top that they cross going down, else they fall on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		internal abstract Vector3 Size { get; }
		internal Vector3 Min => transform.position + center - Size / 2;
		internal Vector3 Max => transform.position + center + Size / 2;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Size => size;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 Size => new Vector3(2 * radius, 2 * radius, 2 * radius);
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2;
		internal override Vector3 Size => new Vector3(2 * radius, height, 2 * radius);
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f, height = 2, slopeLimit = 45;
		public bool isGrounded;
		internal override Vector3 Size => new Vector3(2 * radius, height, 2 * radius);

		/// <summary>
		/// Unlike Unity, whose Move sweeps the capsule, stops or slides at walls and returns
		/// collision flags, this stub moves the full motion, passes through sides and only lands on
		/// a box top its bottom crossed; it returns nothing.
		/// </summary>
		public void Move(Vector3 motion)
		{
			float feet = Min.y;
			transform.position += motion;
			isGrounded = Physics.Land(this, feet);
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public bool isKinematic;
		public Vector3 velocity;

		public void AddForce(Vector3 force) => velocity += force * Engine.DeltaTime / mass;

		/// <summary>
		/// The upwardsModifier argument is ignored here, whereas Unity uses it to shift the
		/// explosion point downward so that the force lifts the body.
		/// </summary>
		public void AddExplosionForce(float power, Vector3 position, float radius, float upwardsModifier)
		{
			Vector3 away = transform.position - position;
			if (away.magnitude < radius) velocity += away.normalized * power * (1 - away.magnitude / radius) / mass;
		}

		internal void Step()
		{
			if (isKinematic) return;
			// Gravity here is a fixed 9.81 downward with no useGravity switch, unlike Unity, which
			// applies Physics.gravity only when useGravity is set.
			velocity.y -= 9.81f * Engine.DeltaTime;
			Collider own = collider;
			float feet = own ? own.Min.y : transform.position.y;
			transform.position += velocity * Engine.DeltaTime;
			if (own && velocity.y <= 0 && Physics.Land(own, feet)) velocity = Vector3.zero;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		static List<Collider> All() => Engine.Current.Live<Collider>().Where(c => c.enabled).ToList();

		// Puts the collider on the highest box top beneath it that its bottom crossed since it was at feet.
		internal static bool Land(Collider self, float feet)
		{
			Vector3 min = self.Min, max = self.Max;
			float? top = null;
			foreach (Collider c in All())
			{
				if (c.gameObject == self.gameObject) continue;
				Vector3 cMin = c.Min, cMax = c.Max;
				if (min.x < cMax.x && max.x > cMin.x && min.z < cMax.z && max.z > cMin.z
					&& cMax.y <= feet + 0.001f && cMax.y >= min.y - 0.001f && (top == null || cMax.y > top)) top = cMax.y;
			}
			if (top == null) return false;
			self.transform.position += Vector3.up * (top.Value - min.y);
			return true;
		}

		// The nearest enabled collider hit within the distance, skipping a box that holds the ray's origin.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			bool found = false;
			foreach (Collider c in All())
			{
				Vector3 min = c.Min, max = c.Max;
				float enter = float.MinValue, exit = float.MaxValue;
				int face = 0;
				bool inside = true, miss = false;
				for (int i = 0; i < 3; i++)
				{
					if (origin[i] < min[i] || origin[i] > max[i]) inside = false;
					if (Math.Abs(d[i]) < 1e-6f) { if (origin[i] < min[i] || origin[i] > max[i]) miss = true; continue; }
					float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
					if (t1 > t2) (t1, t2) = (t2, t1);
					if (t1 > enter) { enter = t1; face = i; }
					exit = Math.Min(exit, t2);
				}
				if (inside || miss || enter > exit || enter < 0 || enter > distance) continue;
				distance = enter;
				found = true;
				var normal = new float[3];
				normal[face] = d[face] > 0 ? -1 : 1;
				hitInfo = new RaycastHit { point = origin + d * enter, normal = new Vector3(normal[0], normal[1], normal[2]), distance = enter, collider = c };
			}
			return found;
		}

		// The colliders whose box comes within the radius.
		public static Collider[] OverlapSphere(Vector3 position, float radius) => All().Where(c =>
		{
			Vector3 min = c.Min, max = c.Max;
			var nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
			return Vector3.Distance(nearest, position) <= radius;
		}).ToArray();
	}
}
