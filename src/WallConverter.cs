using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base for components that convert each "WallSegment"-tagged child of a "Wall"-tagged object that
/// lies within conversionRadius of this object.
/// </summary>
public abstract class WallConverter : MonoBehaviour {
  protected List <GameObject> wallSegments;
  public    float             conversionRadius = 5f;

  protected List <GameObject> getWallSegments() {
    List <GameObject> segs = new List<GameObject>();
    GameObject[] walls = GameObject.FindGameObjectsWithTag ("Wall");
    foreach (GameObject wl in walls) {
      // GetComponentsInChildren also returns the wall's own Transform, which is why the tag check
      // below is needed.
      Transform[] wls = wl.GetComponentsInChildren <Transform>();
      foreach (Transform wseg in wls) {
        // must be a wall segment (not a parent GameObject)
        if (!wseg.CompareTag ("WallSegment"))
          continue;

        // is the wall segment inside this wall converter's range?
        if ((this.gameObject.transform.position - wseg.position).magnitude <= conversionRadius) {
          segs.Add (wseg.gameObject);
        }
      }
    }
    // The list is empty when no segment is in range. A segment at exactly conversionRadius is
    // included.
    return segs;
  }

  protected virtual void applyParticles (){}

  // draw a concentric circle around the wall converter
  protected virtual void OnDrawGizmos () {
    Gizmos.color = Color.white;
    Gizmos.DrawWireSphere (transform.position, conversionRadius);
  }
}
