/*
 * Once the first frame ends, turns nearby wall segments into disease walls. For each Wall-tagged
 * object it takes the first WallSegment-tagged child within conversionRadius of the blob. It adds
 * a DiseaseWall holding cureVal and a sprite at sorting order 1, records the segment in
 * changedSegments and hides the blob's own sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace NDisease{
	public class DiseaseBlob : MonoBehaviour {
        public int cureVal; //value needed to reach to cure the disease
		List<GameObject> changedSegments;
		public float conversionRadius;

		// Use this for initialization
		protected IEnumerator Start ()
		{
            // Waiting until the end of the frame lets the search run after the first frame's Start
            // calls.
            yield return new WaitForEndOfFrame();
            GameObject[] walls = GameObject.FindGameObjectsWithTag ("Wall");
            changedSegments = new List<GameObject>();
            foreach (GameObject w in walls)
			{
                Transform[] wallSegmentTransforms = w.GetComponentsInChildren<Transform> ();
                foreach (Transform tt in wallSegmentTransforms)
				{
					if (!tt.CompareTag ("WallSegment"))
						continue;
                    if ((gameObject.transform.position - tt.position).magnitude <= conversionRadius)
					{
						tt.gameObject.AddComponent("DiseaseWall");
                        tt.gameObject.AddComponent("SpriteRenderer");
                        tt.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/raiseem2",
                            typeof(Sprite)) as Sprite;
                        tt.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 1;
                        tt.gameObject.GetComponent<DiseaseWall>().cureVal = cureVal;
                        changedSegments.Add(tt.gameObject);
                        gameObject.GetComponent<SpriteRenderer>().enabled = false;
                        // Leaves only the inner loop, so at most one segment per wall is
                        // converted.
                        break;
					}
				}
			}
		}
	
		// Update is called once per frame
		protected void Update ()
		{
		}
	}
}
