/*
 * Makes wall segments within conversionRadius springy. After the first frame ends, Start collects
 * them through the base class. applyParticles then adds a SpringyWall to each, set with
 * pullbackAmount, launchSpeed and this GameObject as its springifier, plus three SpringEmitter
 * particle children. DeSpring later removes those SpringyWall components again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WallSpringifier : WallConverter {
  public bool  bounceFlag;
  public float pullbackAmount = 3;
  public float launchSpeed = 10;

  public int destroyFlag = -1;

  protected IEnumerator Start() {
    yield return new WaitForEndOfFrame ();
    wallSegments = getWallSegments();
    applyParticles();
  }
  /// <summary>
  /// Relies on Start having filled wallSegments. The spawned SpringEmitter children are left in
  /// place.
  /// </summary>
  public void DeSpring()
  {
    foreach (GameObject seg in wallSegments)
    {
      Destroy(seg.GetComponent<SpringyWall>());
    }
  }
  protected override void applyParticles () {
    int count = -1;
    foreach (GameObject seg in wallSegments) {
      count++;
      // A segment that already holds a SpringyWall means two springifiers overlap. This logs an
      // error and pauses the editor through Debug.Break.
      if (seg.GetComponent <SpringyWall>()) {
        Debug.LogError ("WallSpringifiers are not allowed to overlap. TODO: Write code that allows WallSpringifiers to overlap.");
        Debug.Break();
      }

      # region add spring property to the wall
      seg.AddComponent ("SpringyWall");
      seg.GetComponent <SpringyWall>().pullbackAmount = pullbackAmount;
      seg.GetComponent <SpringyWall>().launchSpeed    = launchSpeed;
      seg.GetComponent <SpringyWall> ().springifier = this.gameObject;
      float size = seg.GetComponent <BoxCollider2D>().size.x;
      float rot  = seg.transform.eulerAngles.z * Mathf.Deg2Rad;

      #endregion

      #region scale child spring sprites to fit the wall
      float scale = 1f;
      // Uses the same end taper as the spike sprites: 0.2 up to 1.0 over the first five segments
      // and back down over the last five. Here it shrinks each emitter's startSize.
      if (count < 5)
        scale *= (count+1)/5f;
      if (count >= wallSegments.Count-5)
        scale *= (wallSegments.Count-count)/5f;
      for (int i = 0; i < 3; ++i) {
        GameObject SpringEmitter = Instantiate(Resources.Load ("SpringEmitter")) as GameObject;
        SpringEmitter.name       = "SpringEmitter";
        SpringEmitter.transform.parent = seg.transform;
        SpringEmitter.particleSystem.startSize = SpringEmitter.particleSystem.startSize * scale;
        SpringEmitter.transform.position    = new Vector3 (seg.transform.position.x, seg.transform.position.y, -2)
                                            + (size/3f*i)*new Vector3 (Mathf.Cos(rot),Mathf.Sin(rot),0);
      }
      #endregion
    }
  }
  
  protected override void OnDrawGizmos () {
    Gizmos.color = Color.cyan;
    Gizmos.DrawWireSphere (transform.position, conversionRadius);
  }
}
