// Stand-in for the game engine's physics (not the real engine): moving bodies and box overlaps, no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		Vector3 accel;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		/// <summary>
		/// Sets the rotation at once, while Unity applies MoveRotation in the next physics step.
		/// </summary>
		public void MoveRotation(Quaternion q) => rotation = q;
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) f /= mass;
			if (mode < ForceMode.Impulse) accel += f; else velocity += f;
		}

		internal void Step(float dt)
		{
			if (isKinematic) { accel = Vector3.zero; return; }
			velocity += (accel + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			accel = Vector3.zero;
			velocity *= Mathf.Max(0, 1 - drag * dt);
			angularVelocity *= Mathf.Max(0, 1 - angularDrag * dt);
			position += velocity * dt;
			if (angularVelocity != Vector3.zero) rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * rotation;
		}
	}

	/// <summary>A box of size s around c in local space.</summary>
	public class Collider : Component
	{
		internal Vector3 c, s = Vector3.one;
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		public Bounds bounds
		{
			get
			{
				var h = Vector3.Scale(s, transform.lossyScale) / 2;
				var r = transform.rotation;
				Vector3 a = r * new Vector3(h.x, 0, 0), b = r * new Vector3(0, h.y, 0), d = r * new Vector3(0, 0, h.z);
				var e = new Vector3(Mathf.Abs(a.x) + Mathf.Abs(b.x) + Mathf.Abs(d.x), Mathf.Abs(a.y) + Mathf.Abs(b.y) + Mathf.Abs(d.y), Mathf.Abs(a.z) + Mathf.Abs(b.z) + Mathf.Abs(d.z));
				return new Bounds(transform.TransformPoint(c), e * 2);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get => c; set => c = value; }
		public Vector3 size { get => s; set => s = value; }
	}

	/// <summary>A plain box of the given size.</summary>
	public class MeshCollider : Collider
	{
		public Vector3 size { get => s; set => s = value; }
	}

	public struct ContactPoint { public Vector3 point; }

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal class Pair { public Collider a, b; public bool trigger; }
		internal static Dictionary<(int, int), Pair> contacts = new Dictionary<(int, int), Pair>();

		internal static void Step(float dt)
		{
			foreach (var rb in Engine.All<Rigidbody>(false).ToArray()) if (rb) rb.Step(dt);
			var cols = Engine.All<Collider>(false).Where(x => x.enabled).ToArray();
			var bounds = cols.Select(x => x.bounds).ToArray();
			var bodies = cols.Select(x => x.attachedRigidbody).ToArray();
			var now = new Dictionary<(int, int), Pair>();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++)
				{
					// Contacts come from overlapping world-aligned boxes, so a rotated box or a
					// mesh collider can touch here where Unity's exact shapes would not.
					if (ReferenceEquals(bodies[i], bodies[j]) || !bounds[i].Intersects(bounds[j])) continue;
					Collider a = cols[i], b = cols[j];
					if (a.id > b.id) (a, b) = (b, a);
					now[(a.id, b.id)] = contacts.TryGetValue((a.id, b.id), out var p) ? p : new Pair { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
				}
			var old = contacts;
			contacts = now;
			foreach (var kv in old) if (!now.ContainsKey(kv.Key)) Notify(kv.Value, "Exit");
			foreach (var kv in now) if (!old.ContainsKey(kv.Key)) Notify(kv.Value, "Enter");
		}

		static void Notify(Pair p, string phase)
		{
			Tell(p.a, p.b, p.trigger, phase);
			Tell(p.b, p.a, p.trigger, phase);
		}

		static void Tell(Collider self, Collider other, bool trigger, string phase)
		{
			if (!self) return;
			object arg = other;
			if (!trigger)
			{
				Bounds x = self.bounds, y = other.bounds;
				// There is one contact at the centre of the two boxes' overlap, while Unity
				// reports points on the actual touching surfaces.
				var point = (Vector3.Max(x.min, y.min) + Vector3.Min(x.max, y.max)) / 2;
				arg = new Collision { collider = other, contacts = new[] { new ContactPoint { point = point } } };
			}
			string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
			Engine.SendAll(self.gameObject, msg, arg);
			var body = self.attachedRigidbody;
			if (body && body.gameObject != self.gameObject) Engine.SendAll(body.gameObject, msg, arg);
		}
	}
}
