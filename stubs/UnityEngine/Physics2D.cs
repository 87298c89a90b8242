// Stand-in for the Unity engine: simple 2D physics (forces, drag, motion, overlap contacts; no contact response).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		internal bool sleeping;
		Vector2 force;
		float torque;

		public void AddForce(Vector2 f) { force += f; sleeping = false; }
		public void AddTorque(float t) { torque += t; sleeping = false; }
		public void Sleep() { sleeping = true; velocity = Vector2.zero; angularVelocity = 0; }
		public void WakeUp() { sleeping = false; }

		internal void step(float dt)
		{
			// No gravity is applied here, unlike Unity, which pulls bodies by gravity times their
			// gravity scale.
			if (!isKinematic && !sleeping)
			{
				velocity = (velocity + force / mass * dt) * (1 / (1 + drag * dt));
				angularVelocity = (angularVelocity + torque / mass * dt) * (1 / (1 + angularDrag * dt));
				transform.position += (Vector3)(velocity * dt);
				transform.Rotate(0, 0, angularVelocity * dt);
			}
			force = Vector2.zero;
			torque = 0;
		}
	}

	public class PhysicsMaterial2D : Object { }

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public PhysicsMaterial2D sharedMaterial;

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody2D) return t.rigidbody2D;
				return null;
			}
		}

		internal Vector2 center { get { return transform.position; } }
		internal abstract Vector2 halfSize { get; }
		internal virtual float circleRadius { get { return -1; } }

		internal bool overlaps(Collider2D o)
		{
			if (circleRadius < 0 && o.circleRadius < 0) return boxOverlap(o.center, o.halfSize);
			return circleRadius < 0 ? touchesCircle(o.center, o.circleRadius) : o.touchesCircle(center, circleRadius);
		}

		internal bool touchesCircle(Vector2 p, float r)
		{
			Vector2 d = p - center;
			Vector2 closest = circleRadius >= 0 ? d.normalized * Mathf.Min(circleRadius, d.magnitude)
				: new Vector2(Mathf.Clamp(d.x, -halfSize.x, halfSize.x), Mathf.Clamp(d.y, -halfSize.y, halfSize.y));
			return (d - closest).magnitude < r;
		}

		internal bool boxOverlap(Vector2 c, Vector2 h)
		{
			return Mathf.Abs(center.x - c.x) < halfSize.x + h.x && Mathf.Abs(center.y - c.y) < halfSize.y + h.y;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float circleRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
		}
		internal override Vector2 halfSize { get { return new Vector2(circleRadius, circleRadius); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 halfSize
		{
			get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2); }
		}
	}

	/// <summary>
	/// Joints exert no force here, unlike Unity.
	/// </summary>
	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public Vector2 anchor;
	}

	public class HingeJoint2D : Joint2D { }

	public class SpringJoint2D : Joint2D { }

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
		public Collider2D collider { get; internal set; }
		public Rigidbody2D rigidbody { get; internal set; }
		public Vector2 relativeVelocity { get; internal set; }
	}

	public static class Physics2D
	{
		// Each touching pair, and whether it touches as a trigger
		internal static Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();

		static IEnumerable<Collider2D> colliders()
		{
			return Engine.liveComponents().OfType<Collider2D>().Where(c => c.enabled);
		}

		internal static void step()
		{
			foreach (Rigidbody2D body in Engine.liveComponents().OfType<Rigidbody2D>().ToList()) body.step(Time.deltaTime);
			var all = colliders().ToList();
			var now = new Dictionary<(Collider2D, Collider2D), bool>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Rigidbody2D a = all[i].attachedRigidbody, b = all[j].attachedRigidbody;
					if (a == b || !all[i].overlaps(all[j])) continue;
					now.Add((all[i], all[j]), all[i].isTrigger || all[j].isTrigger);
				}
			}
			foreach (var pair in now)
			{
				bool wasTrigger;
				bool touched = touching.TryGetValue(pair.Key, out wasTrigger);
				// A collider that turned trigger or solid ends its old contact and starts one of the new kind
				if (touched && wasTrigger != pair.Value)
				{
					if (wasTrigger) contact(pair.Key, "OnTriggerExit2D");
					touched = false;
				}
				// Solid contacts get only OnCollisionEnter2D here, while Unity also sends
				// OnCollisionStay2D and OnCollisionExit2D.
				if (!touched) contact(pair.Key, pair.Value ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
				else if (pair.Value) contact(pair.Key, "OnTriggerStay2D");
			}
			foreach (var pair in touching.Where(p => !now.ContainsKey(p.Key) && p.Key.Item1 && p.Key.Item2 && p.Value).ToList())
			{
				contact(pair.Key, "OnTriggerExit2D");
			}
			touching = now;
		}

		static void contact((Collider2D, Collider2D) pair, string message)
		{
			tell(pair.Item1, pair.Item2, message);
			tell(pair.Item2, pair.Item1, message);
		}

		// Sends the message to the collider's object and to the object of its Rigidbody2D when that sits on a parent.
		static void tell(Collider2D self, Collider2D other, string message)
		{
			object arg = other;
			if (message == "OnCollisionEnter2D")
			{
				Rigidbody2D mine = self.attachedRigidbody, theirs = other.attachedRigidbody;
				arg = new Collision2D
				{
					gameObject = theirs ? theirs.gameObject : other.gameObject,
					collider = other,
					rigidbody = theirs,
					relativeVelocity = (theirs ? theirs.velocity : Vector2.zero) - (mine ? mine.velocity : Vector2.zero)
				};
			}
			var receivers = new List<GameObject> { self.gameObject };
			Rigidbody2D body = self.attachedRigidbody;
			if (body && body.gameObject != self.gameObject) receivers.Add(body.gameObject);
			foreach (GameObject g in receivers)
				foreach (Component c in g.components.ToList()) Messages.send(c, message, arg);
		}

		public static Collider2D[] OverlapAreaAll(Vector2 a, Vector2 b, int layerMask = -1)
		{
			Vector2 c = (a + b) / 2, h = new Vector2(Mathf.Abs(a.x - b.x) / 2, Mathf.Abs(a.y - b.y) / 2);
			// A mask of -1 includes every layer, unlike Unity's default mask, which leaves out the
			// Ignore Raycast layer.
			return colliders().Where(x => (layerMask & (1 << x.gameObject.layer)) != 0 && x.boxOverlap(c, h)).ToArray();
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
		{
			return colliders().Where(x => (layerMask & (1 << x.gameObject.layer)) != 0 && x.touchesCircle(point, radius)).ToArray();
		}
	}
}
