using UnityEngine;
using NNonPlayerCell;
using NCell;
using NVirus;
using NPickup;
using NPhysicsObject;

namespace NCellSegment
{
	public class CellSegment : MonoBehaviour
	{
		[SerializeField]public Vector2 OriginalPosition;
		public int SegmentID;
		public Cell parentCellScript;

		public void Start()
		{
			tag = "CellSegment";
			OriginalPosition = transform.localPosition;

			// The collider is switched off and on again around the material change so the new
			// physics material takes effect after startup.
			collider2D.enabled = false; // "Dumb" solution.  See below
			collider2D.sharedMaterial = Resources.Load<PhysicsMaterial2D> ("Materials/Cell Material"); // Interesting way of applying physics material.  Used to set via object itself
			collider2D.enabled = true; // Because Unity hates setting physics coefficients after starting up
		}

		public void OnTriggerEnter2D (Collider2D target)
		{
			// Assumes parentCellScript was set before any trigger contact; it is null otherwise.
			if (target.tag == "Pickup" && parentCellScript.canPickupItems) // Can this cell pick the item up?
			{
				parentCellScript.applyItem (target.gameObject.GetComponent<Pickup>().getItem()); 
				Destroy (target.gameObject);
			}
		}
		/// <summary>
		/// Used to enable hinge and spring joint 2D components (used to hold cell together in certain cells)
		/// </summary>
		public void enable()
		{
			// Kinematic is turned off before the joints are enabled so they can move the segment.
			gameObject.rigidbody2D.isKinematic = false;
			GetComponent<HingeJoint2D> ().enabled = true;
			GetComponent<SpringJoint2D>().enabled = true;
			gameObject.rigidbody2D.WakeUp();
		}

		/// <summary>
		/// Used to disable hinge and spring joint 2D components (used to hold cell together in certain cells)
		/// </summary>
		public void disable()
		{
			gameObject.rigidbody2D.isKinematic = true;
			GetComponent<HingeJoint2D> ().enabled = false;
			GetComponent<SpringJoint2D>().enabled = false;
			gameObject.rigidbody2D.Sleep();
		}
	}
}
