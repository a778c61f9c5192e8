// Stands in for the Unity engine: box colliders, rigid bodies and the physics queries. No solver:
// bodies move by their velocity, stand on the colliders that have no body, and report contacts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;

		public Rigidbody attachedRigidbody {
			get { return GetComponentInParent<Rigidbody> (); }
		}

		internal virtual Vector3 Center {
			get { return transform.position; }
		}

		internal virtual Vector3 Half {
			get { return Vector3.zero; }
		}
	}

	/// A box along the world axes: the object's rotation turns its center only.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 Center {
			get { return transform.position + transform.rotation * center; }
		}

		internal override Vector3 Half {
			get { return size * 0.5f; }
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool freezeRotation;
	}

	public struct RaycastHit
	{
		public float distance;
		public Vector3 point;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		static bool[,] ignored = new bool[32, 32];
		internal static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>> ();

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore = true)
		{
			ignored [layer1, layer2] = ignored [layer2, layer1] = ignore;
		}

		static Collider[] Colliders (int layerMask)
		{
			return Engine.Components<Collider> (false).Where (c => (layerMask & (1 << c.gameObject.layer)) != 0).ToArray ();
		}

		/// Separating axes: the faces of both boxes.
		static bool Overlap (Vector3 ca, Vector3 ha, Quaternion qa, Vector3 cb, Vector3 hb)
		{
			var a = new [] { qa * Vector3.right, qa * Vector3.up, qa * Vector3.forward };
			var b = new [] { Vector3.right, Vector3.up, Vector3.forward };
			var ra = new [] { ha.x, ha.y, ha.z };
			var rb = new [] { hb.x, hb.y, hb.z };
			foreach (var l in a.Concat (b)) {
				float reach = Enumerable.Range (0, 3).Sum (i => Mathf.Abs (Vector3.Dot (l, a [i])) * ra [i] + Mathf.Abs (Vector3.Dot (l, b [i])) * rb [i]);
				if (Mathf.Abs (Vector3.Dot (l, cb - ca)) > reach)
					return false;
			}
			return true;
		}

		static bool Touch (Collider a, Collider b)
		{
			return !ignored [a.gameObject.layer, b.gameObject.layer] && Overlap (a.Center, a.Half, Quaternion.identity, b.Center, b.Half);
		}

		public static Collider[] OverlapBox (Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
		{
			return Colliders (layerMask).Where (c => Overlap (center, halfExtents, orientation, c.Center, c.Half)).ToArray ();
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius, int layerMask)
		{
			return Colliders (layerMask).Where (c => {
				var d = position - c.Center;
				var h = c.Half;
				var inside = new Vector3 (Mathf.Clamp (d.x, -h.x, h.x), Mathf.Clamp (d.y, -h.y, h.y), Mathf.Clamp (d.z, -h.z, h.z));
				return (d - inside).magnitude <= radius;
			}).ToArray ();
		}

		/// The nearest box that the ray enters within maxDistance; a ray that starts inside a box misses it.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -5)
		{
			hitInfo = new RaycastHit ();
			var dir = direction.normalized;
			bool found = false;
			foreach (var c in Colliders (layerMask)) {
				float t = Enter (origin - c.Center, dir, c.Half);
				if (t >= 0 && t <= maxDistance && (!found || t < hitInfo.distance)) {
					found = true;
					hitInfo = new RaycastHit { distance = t, point = origin + dir * t };
				}
			}
			return found;
		}

		static float Enter (Vector3 o, Vector3 d, Vector3 h)
		{
			float near = float.MinValue, far = float.MaxValue;
			var oo = new [] { o.x, o.y, o.z };
			var dd = new [] { d.x, d.y, d.z };
			var hh = new [] { h.x, h.y, h.z };
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs (dd [i]) < 1e-8f) {
					if (Mathf.Abs (oo [i]) > hh [i])
						return -1;
					continue;
				}
				float t1 = (-hh [i] - oo [i]) / dd [i], t2 = (hh [i] - oo [i]) / dd [i];
				near = System.Math.Max (near, System.Math.Min (t1, t2));
				far = System.Math.Min (far, System.Math.Max (t1, t2));
			}
			return near <= far && near >= 0 ? near : -1;
		}

		/// Moves the bodies, puts those that sank into a bodiless collider back on top of it, then
		/// sends OnTriggerEnter or OnCollisionEnter to both objects of each pair that began to touch.
		internal static void Step (float dt)
		{
			var all = Engine.Components<Collider> (false).ToArray ();
			foreach (var rb in Engine.Components<Rigidbody> (false).ToArray ()) {
				if (rb.useGravity)
					rb.velocity += gravity * dt;
				rb.transform.position += rb.velocity * dt;
				// freezeRotation is never read, so angularVelocity still turns the body in this
				// stub, unlike Unity, where freezeRotation stops physics from rotating it.
				if (rb.angularVelocity.sqrMagnitude > 0)
					rb.transform.rotation = Quaternion.AngleAxis (rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg, rb.angularVelocity) * rb.transform.rotation;
				var own = rb.GetComponent<Collider> ();
				if (own == null || own.isTrigger)
					continue;
				foreach (var c in all.Where (c => !c.isTrigger && c.attachedRigidbody == null && Touch (own, c))) {
					// The lift always puts the body's bottom on the top face of the bodiless box,
					// whatever side it came in from, unlike Unity, which pushes the body out along
					// the contact; for example, a bottom at 0.3 under a top face at 0.5 gives a
					// lift of 0.2.
					float lift = c.Center.y + c.Half.y - (own.Center.y - own.Half.y);
					rb.transform.position += Vector3.up * lift;
					if (rb.velocity.y < 0)
						rb.velocity = new Vector3 (rb.velocity.x, 0, rb.velocity.z);
				}
			}
			var now = new HashSet<KeyValuePair<Collider, Collider>> ();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++) {
					Collider a = all [i], b = all [j];
					if (!a || !b || a.attachedRigidbody == b.attachedRigidbody || !Touch (a, b))
						continue;
					var pair = new KeyValuePair<Collider, Collider> (a, b);
					now.Add (pair);
					if (contacts.Contains (pair))
						continue;
					// Only the enter messages are sent, with no argument, unlike Unity, which also
					// sends the Stay and Exit messages and passes the other collider or a
					// Collision.
					string message = a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter";
					a.gameObject.SendMessage (message);
					b.gameObject.SendMessage (message);
				}
			contacts = now;
		}
	}
}
