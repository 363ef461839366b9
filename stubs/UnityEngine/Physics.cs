// Stand-in for Unity's physics, kept plain: colliders are boxes aligned to the world axes, a
// CharacterController is a box from its radius and height, a MeshCollider has no shape. Each fixed
// step sends trigger and collision messages for the pairs that begin or stop to overlap.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		static int s_NextId;
		internal readonly int m_Id = ++s_NextId;
		public bool isTrigger;
		public bool enabled = true;

		internal virtual bool Bounds(out Vector3 min, out Vector3 max)
		{
			min = max = Vector3.zero;
			return false;
		}

		/// <summary>The middle of the collider's box in the world, or its position where it has no shape.</summary>
		public Vector3 worldCenter
		{
			get
			{
				Vector3 min, max;
				return Bounds(out min, out max) ? (min + max) / 2 : transform.position;
			}
		}

		// The nearest Rigidbody or CharacterController at or above this collider.
		internal Component Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) {
					Component body = (Component)t.GetComponent<Rigidbody>() ?? t.GetComponent<CharacterController>();
					if (body != null) {
						return body;
					}
				}
				return null;
			}
		}

		internal static bool Box(Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
		{
			Vector3 half = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) / 2;
			min = center - half;
			max = center + half;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 scale = transform.lossyScale;
			return Box(transform.position + Vector3.Scale(scale, center), Vector3.Scale(scale, size), out min, out max);
		}
	}

	/// <summary>
	/// A MeshCollider has no box in this stub, so raycasts and the trigger and collision step pass
	/// through it, unlike Unity, where it collides with its mesh.
	/// </summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2;
		public Vector3 center;
		bool m_Grounded;

		public bool isGrounded { get { return m_Grounded; } }

		internal override bool Bounds(out Vector3 min, out Vector3 max)
		{
			return Box(transform.position + center, new Vector3(radius * 2, height, radius * 2), out min, out max);
		}

		// Moves, then stops on top of a solid collider below it: then it is grounded.
		public void Move(Vector3 motion)
		{
			Vector3 min, max, boxMin, boxMax;
			Bounds(out min, out max);
			float oldBottom = min.y;
			transform.position += motion;
			Bounds(out min, out max);
			m_Grounded = false;
			// Sideways and upward motion passes through every collider in this stub, and only a
			// collider without a body, entered from above, stops the move; Unity's Move stops at
			// any collider in the way.
			foreach (Collider c in Physics.Colliders()) {
				if (c.isTrigger || c.Body != null || !c.Bounds(out boxMin, out boxMax)) {
					continue;
				}
				if (min.x < boxMax.x && max.x > boxMin.x && min.z < boxMax.z && max.z > boxMin.z && min.y < boxMax.y && oldBottom >= boxMax.y - 1e-4f) {
					transform.position += new Vector3(0, boxMax.y - min.y, 0);
					m_Grounded = true;
					Bounds(out min, out max);
				}
			}
		}
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public bool isKinematic;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
	}

	public struct ContactPoint
	{
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Collision : IEnumerable
	{
		public GameObject gameObject;
		public Collider collider;
		public ContactPoint[] contacts;

		public IEnumerator GetEnumerator() { return contacts.GetEnumerator(); }
	}

	public static class Physics
	{
		static HashSet<Tuple<Collider, Collider>> s_Touching = new HashSet<Tuple<Collider, Collider>>();

		internal static List<Collider> Colliders()
		{
			return Engine.s_Objects.Where(go => !go.m_Destroyed && go.activeInHierarchy).SelectMany(go => go.m_Components.OfType<Collider>()).Where(c => c.enabled).ToList();
		}

		// The nearest box that the ray hits within the distance.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float nearest = distance;
			foreach (Collider c in Colliders()) {
				Vector3 min, max;
				if (!c.Bounds(out min, out max)) {
					continue;
				}
				float near = 0, far = float.PositiveInfinity;
				for (int axis = 0; axis < 3; axis++) {
					float o = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
					float d = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
					float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
					float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
					if (Math.Abs(d) < 1e-8f) {
						if (o < lo || o > hi) { near = float.PositiveInfinity; }
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				// A ray that starts inside a box hits it here at distance 0, whereas Unity does
				// not report colliders that contain the ray's origin.
				if (near <= far && near <= nearest) {
					nearest = near;
					hit.collider = c;
					hit.distance = near;
					hit.point = ray.origin + ray.direction * near;
				}
			}
			return hit.collider != null;
		}

		// Pairs need a body on at least one side; colliders under one body never meet.
		internal static void Step()
		{
			List<Collider> colliders = Colliders();
			List<Vector3[]> bounds = new List<Vector3[]>();
			List<Component> bodies = colliders.Select(c => c.Body).ToList();
			foreach (Collider c in colliders) {
				Vector3 min, max;
				bounds.Add(c.Bounds(out min, out max) ? new[] { min, max } : null);
			}
			HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					if (bounds[i] == null || bounds[j] == null || (bodies[i] ?? bodies[j]) == null || bodies[i] == bodies[j] || !Overlap(bounds[i], bounds[j])) {
						continue;
					}
					Collider a = colliders[i], b = colliders[j];
					Tuple<Collider, Collider> pair = a.m_Id < b.m_Id ? Tuple.Create(a, b) : Tuple.Create(b, a);
					touching.Add(pair);
					if (s_Touching.Contains(pair)) {
						continue;
					}
					if (a.isTrigger || b.isTrigger) {
						Deliver(a, "OnTriggerEnter", b);
						Deliver(b, "OnTriggerEnter", a);
					} else {
						Deliver(a, "OnCollisionEnter", Hit(a, b));
						Deliver(b, "OnCollisionEnter", Hit(b, a));
					}
				}
			}
			// Only trigger pairs get an exit message in this stub, and no Stay message is ever
			// sent; Unity also sends OnCollisionExit and the Stay messages.
			foreach (Tuple<Collider, Collider> pair in s_Touching) {
				if (!touching.Contains(pair) && pair.Item1 != null && pair.Item2 != null && (pair.Item1.isTrigger || pair.Item2.isTrigger)) {
					Deliver(pair.Item1, "OnTriggerExit", pair.Item2);
					Deliver(pair.Item2, "OnTriggerExit", pair.Item1);
				}
			}
			s_Touching = touching;
		}

		static bool Overlap(Vector3[] a, Vector3[] b)
		{
			return a[0].x < b[1].x && a[1].x > b[0].x && a[0].y < b[1].y && a[1].y > b[0].y && a[0].z < b[1].z && a[1].z > b[0].z;
		}

		static Collision Hit(Collider self, Collider other)
		{
			Component body = other.Body;
			return new Collision { gameObject = body != null ? body.gameObject : other.gameObject, collider = other, contacts = new[] { new ContactPoint { thisCollider = self, otherCollider = other } } };
		}

		// A message goes to the collider's object and to the object of its body.
		static void Deliver(Collider self, string message, object value)
		{
			if (self.m_Destroyed) {
				return;
			}
			Engine.SendMessage(self.gameObject, message, value, true, false);
			Component body = self.Body;
			if (body != null && body.gameObject != self.gameObject) { Engine.SendMessage(body.gameObject, message, value, true, false); }
		}
	}
}
