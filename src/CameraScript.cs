/*
 * Keeps the camera centred on a target and switches wall segments on or off as they enter or leave
 * a margin around the view. Each Update finds colliders on layer 8 (mask 256) in a box reaching a
 * fifth of the viewport past each edge. It enables those not seen in the last frame, disables
 * those seen then but not now, and keeps the current set for the next comparison.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraScript : MonoBehaviour {
	[SerializeField]
	private Transform target;
	public LinkedList<Collider2D> inAreaColliders;
    protected LinkedList<Collider2D> prevArea;
    public List<Transform> SegTransforms;
	// Use this for initialization
	void Start () {
		inAreaColliders = new LinkedList<Collider2D> (
			Physics2D.OverlapAreaAll(Camera.main.ViewportToWorldPoint(new Vector2(-0.1f, -0.1f)), 
				Camera.main.ViewportToWorldPoint(new Vector2(1.1f, 1.1f)),
                256));
        prevArea = new LinkedList<Collider2D>(Physics2D.OverlapAreaAll(new Vector2(9999999f, 9999999f), new Vector2(9999998f, 9999998f)));
    }
	
	
	// Update is called once per frame
	void Update () {
		if (target != null)
			transform.position = new Vector3(target.position[0], target.position[1], -10);
		inAreaColliders = new LinkedList<Collider2D> (
			Physics2D.OverlapAreaAll(Camera.main.ViewportToWorldPoint(new Vector2(-0.2f, -0.2f)), 
				Camera.main.ViewportToWorldPoint(new Vector2(1.2f, 1.2f)),
                256));

        foreach (Collider2D c in inAreaColliders)
        {
            // Remove doubles as the membership test. Whatever is left in prevArea after this loop
            // is exactly the colliders that have left the area.
            if (!prevArea.Remove(c))
            {
                c.gameObject.GetComponent<NWallSegment.WallSegment>().enable();
            }
		}

        foreach (Collider2D c in prevArea)
        {

            c.gameObject.GetComponent<NWallSegment.WallSegment>().disable();
        }
        prevArea = inAreaColliders; 
	}
}
