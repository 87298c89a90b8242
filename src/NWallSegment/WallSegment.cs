using UnityEngine;

namespace NWallSegment
{
	public class WallSegment : MonoBehaviour
	{
		// Wakes the segment when it comes near the screen
		public void enable()
		{
			gameObject.rigidbody2D.isKinematic = false;
			GetComponent<HingeJoint2D>().enabled = true;
			GetComponent<SpringJoint2D>().enabled = true;
			gameObject.rigidbody2D.WakeUp();
		}

		// Freezes the segment once it is off screen
		public void disable()
		{
			gameObject.rigidbody2D.isKinematic = true;
			GetComponent<HingeJoint2D>().enabled = false;
			GetComponent<SpringJoint2D>().enabled = false;
			gameObject.rigidbody2D.Sleep();
		}
	}
}
