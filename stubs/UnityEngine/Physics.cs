// Stand-in for the Unity engine's physics, kept plain: sphere colliders, no gravity, bodies moved by their velocity,
// trigger enter/stay/exit and collision enter between objects of different roots, a joint that tows its body.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Collider : Component {
		public bool isTrigger;
		public Rigidbody attachedRigidbody => Physics.Body(this);
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
		public Vector3 center;
		internal Vector3 worldCenter => transform.TransformPoint(center);
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public Vector3 velocity;
	}

	/// <summary>Keeps the connected body's anchor at this body's anchor, the body turned to trail behind it.</summary>
	public class CharacterJoint : Component {
		public Rigidbody connectedBody;
		public Vector3 anchor;
		/// <summary>
		/// Never read in this stub: Step always uses connectedAnchor as set, whereas Unity works
		/// out the connected anchor itself while this is true.
		/// </summary>
		public bool autoConfigureConnectedAnchor = true;
		public Vector3 connectedAnchor;
	}

	public class Collision {
		public Vector3 relativeVelocity;
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
	}

	public static class Physics {
		static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
		static HashSet<(SphereCollider, SphereCollider)> contacts = new HashSet<(SphereCollider, SphereCollider)>();

		internal static void Reset() { touching.Clear(); contacts.Clear(); }

		static List<T> Active<T>() where T : Component => Object.FindObjectsOfType<T>().ToList();

		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Active<SphereCollider>().Where(c => Vector3.Distance(c.worldCenter, position) < c.radius + radius).ToArray();

		internal static Rigidbody Body(Component c) {
			for (Transform t = c.transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
			return null;
		}

		static bool Moving(Rigidbody rb) => rb != null && !rb.isKinematic;

		internal static void Step(float dt) {
			List<CharacterJoint> joints = Active<CharacterJoint>().Where(j => j.connectedBody && j.connectedBody.gameObject.activeInHierarchy
				&& j.connectedBody.transform.root != j.transform.root).ToList();
			foreach (Rigidbody rb in Active<Rigidbody>().Where(Moving).Except(joints.Select(j => j.connectedBody))) rb.transform.position += rb.velocity * dt;
			foreach (CharacterJoint j in joints) {
				Transform towed = j.connectedBody.transform;
				Vector3 hitch = j.transform.TransformPoint(j.anchor), before = towed.position, pull = hitch - before;
				pull.y = 0;
				if (pull.magnitude > 0.01f) towed.rotation = Quaternion.LookRotation(pull);
				towed.position = hitch - towed.rotation * j.connectedAnchor;
				j.connectedBody.velocity = (towed.position - before) / dt;
			}

			List<SphereCollider> all = Active<SphereCollider>();
			var pairs = new List<(SphereCollider a, SphereCollider b, float gap)>();
			for (int i = 0; i < all.Count; i++)
				for (int k = i + 1; k < all.Count; k++)
					if (all[i].transform.root != all[k].transform.root)
						pairs.Add((all[i], all[k], Vector3.Distance(all[i].worldCenter, all[k].worldCenter) - all[i].radius - all[k].radius));

			// Solid colliders: a new contact calls OnCollisionEnter on both; a moving body is pushed back to touching and stops.
			var nowContacts = new HashSet<(SphereCollider, SphereCollider)>();
			foreach (var (a, b, gap) in pairs.Where(p => !p.a.isTrigger && !p.b.isTrigger)) {
				Rigidbody ra = Body(a), rb = Body(b);
				if (joints.Any(j => (j.GetComponent<Rigidbody>() == ra && j.connectedBody == rb) || (j.GetComponent<Rigidbody>() == rb && j.connectedBody == ra))) continue;
				if (!Moving(ra) && !Moving(rb)) continue;
				bool wasTouching = contacts.Contains((a, b));
				if (gap >= (wasTouching ? 0.01f : 0)) continue;
				nowContacts.Add((a, b));
				Vector3 relative = (ra ? ra.velocity : Vector3.zero) - (rb ? rb.velocity : Vector3.zero);
				foreach (Rigidbody r in new[] { ra, rb }.Where(Moving)) {
					Vector3 away = (r == ra ? a.worldCenter - b.worldCenter : b.worldCenter - a.worldCenter).normalized;
					r.transform.position += away * (-gap + 0.001f);
					r.velocity = Vector3.zero;
				}
				if (wasTouching) continue;
				// Only the collider's own object hears this; Unity also sends it to the object
				// holding the attached Rigidbody when that is a parent.
				a.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = relative, collider = b });
				b.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = -relative, collider = a });
			}
			contacts = nowContacts;

			// Triggers: enter, stay and exit; a collider switched off or destroyed leaves with no exit, as in Unity.
			var nowTouching = new HashSet<(SphereCollider, SphereCollider)>(pairs.Where(p => (p.a.isTrigger || p.b.isTrigger) && p.gap < 0).Select(p => (p.a, p.b)));
			foreach (var (a, b) in touching.Where(p => !nowTouching.Contains(p) && all.Contains(p.Item1) && all.Contains(p.Item2)).ToList()) {
				a.SendMessage("OnTriggerExit", b);
				b.SendMessage("OnTriggerExit", a);
			}
			foreach (var (a, b) in nowTouching) {
				string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
				if (a) a.SendMessage(message, b);
				if (b) b.SendMessage(message, a);
			}
			touching = nowTouching;
		}
	}
}
