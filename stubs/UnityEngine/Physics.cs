// Stands in for Unity's physics (UnityEngine.Physics, Rigidbody, ForceMode, RigidbodyConstraints):
// plain integration, resting on box tops, and axis-aligned box triggers.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Impulse = 1 }

	public enum RigidbodyConstraints { None }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public bool isKinematic, useGravity = true;
		public RigidbodyConstraints constraints;
		bool sleeping;

		public Vector3 position { get { return transform.position; } }

		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }

		// The code only gives impulses.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			sleeping = false;
			velocity += force / mass;
		}

		internal void Step(float dt, List<Collider> cols, Rigidbody[] bodies)
		{
			if (isKinematic || sleeping) return;
			if (useGravity) velocity += Physics.gravity * dt;

			// The body's own box: the union of its solid colliders, or its position when it has none.
			Vector3 pos = transform.position, min = pos, max = pos, cmin, cmax;
			bool any = false;
			for (int i = 0; i < cols.Count; i++)
			{
				if (cols[i].isTrigger || (object)bodies[i] != this) continue;
				Physics.Box(cols[i], out cmin, out cmax);
				if (!any) { min = cmin; max = cmax; any = true; }
				else { min = Physics.Min(min, cmin); max = Physics.Max(max, cmax); }
			}
			Vector3 next = pos + velocity * dt;
			// It lands on the top of a solid box under it that it would fall through in this step.
			for (int i = 0; i < cols.Count; i++)
			{
				if (cols[i].isTrigger || !(cols[i] is BoxCollider) || (object)bodies[i] == this) continue;
				Physics.Box(cols[i], out cmin, out cmax);
				bool across = min.x + next.x - pos.x <= cmax.x && max.x + next.x - pos.x >= cmin.x
					&& min.z + next.z - pos.z <= cmax.z && max.z + next.z - pos.z >= cmin.z;
				if (across && velocity.y <= 0 && (min.y + max.y) / 2 >= cmax.y && min.y + next.y - pos.y <= cmax.y)
				{
					next.y = cmax.y + pos.y - min.y;
					velocity.y = 0;
				}
			}
			transform.position = next;
			if (angularVelocity != Vector3.zero)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public static class Physics
	{
		public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

		static Physics()
		{
			Engine.OnReset += () => pairs.Clear();
		}

		internal static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled) list.Add(c);
			return list;
		}

		// A collider's world box: center and size times the lossy scale, at the world position.
		internal static void Box(Collider c, out Vector3 min, out Vector3 max)
		{
			Vector3 s = c.transform.lossyScale, mid = c.transform.position + Vector3.Scale(c.Center, s);
			Vector3 half = Vector3.Scale(c.Size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))) / 2;
			min = mid - half;
			max = mid + half;
		}

		internal static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		internal static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z)); }
		internal static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z)); }

		internal static void Simulate(float dt)
		{
			List<Collider> cols = Colliders();
			int n = cols.Count;
			Rigidbody[] bodies = new Rigidbody[n];
			for (int i = 0; i < n; i++) bodies[i] = cols[i].attachedRigidbody;
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Step(dt, cols, bodies);
			Vector3[] min = new Vector3[n], max = new Vector3[n];
			for (int i = 0; i < n; i++) Box(cols[i], out min[i], out max[i]);

			// Triggers: a trigger and another collider, at least one with a body (not the same one), as in Unity.
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (!a.isTrigger && !b.isTrigger || (object)bodies[i] == bodies[j] || !Overlap(min[i], max[i], min[j], max[j])) continue;
					now.Add((a, b));
					if (!pairs.Remove((a, b)) && !pairs.Remove((b, a))) Send("OnTriggerEnter", a, b);
				}
			// Pairs that stopped touching; a pair whose collider was destroyed, disabled or deactivated ends silently.
			HashSet<(Collider, Collider)> old = pairs;
			pairs = now;
			foreach ((Collider a, Collider b) in old)
				if (cols.Contains(a) && cols.Contains(b)) Send("OnTriggerExit", a, b);
		}

		// Each side hears of the other, on its own object and on its body's object.
		static void Send(string message, Collider a, Collider b)
		{
			To(a, message, b);
			To(b, message, a);
		}

		static void To(Collider c, string message, Collider other)
		{
			GameObject go = c.gameObject;
			go.SendMessage(message, other);
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(message, other);
		}
	}
}
