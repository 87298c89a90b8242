/*
 * Converts wall segments within conversionRadius into disease walls after the first frame ends.
 * Start collects the segments through the base class. applyParticles then gives each segment a
 * DiseaseWall carrying minVelocity and cureVal, and one DiseaseEmitter child. Segments that
 * already hold a DiseaseWall are skipped, so overlapping diseasifiers keep the first one's
 * settings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace NDisease {
  public class WallDiseasifier : WallConverter {
    public int cureVal;
    [SerializeField] private float minVelocity = 10f;


    /// <summary>
    /// wallSegments stays null until the first frame has ended and segments are gathered.
    /// </summary>
    protected IEnumerator Start () {
      yield return new WaitForEndOfFrame();
      wallSegments = getWallSegments ();
      applyParticles ();
    }
    
    protected override void applyParticles()
    {
      int count = 0;
      foreach (GameObject seg in wallSegments)
      {
        count++;
        # region add an adhesive to the walls
        if (seg.GetComponent <DiseaseWall>()) continue;
        DiseaseWall newSeg = (DiseaseWall)seg.AddComponent("DiseaseWall");
        newSeg.minVelocity = minVelocity;
        newSeg.cureVal = cureVal;
        float size = seg.GetComponent <BoxCollider2D> ().size.x;
        float rot  = seg.transform.eulerAngles.z * Mathf.Deg2Rad;
        #endregion

        #region create a disease emitter on the wall
        float scale = 1f;
        // The loop runs only for i = 0, so the offset along the wall is zero and the emitter sits
        // at the segment's position at z = -2.
        for (int i = 0; i < 1; ++i)
        {
          GameObject DisEm  = Instantiate(Resources.Load ("DiseaseEmitter")) as GameObject;
          DisEm.name        = "DiseaseEmitter";
          DisEm.transform.parent   = seg.transform;
          DisEm.transform.position = new Vector3 (seg.transform.position.x, seg.transform.position.y, -2)
              + (size/1f*i)*new Vector3 (Mathf.Cos(rot),Mathf.Sin(rot),0)    ;
          DisEm.particleSystem.startSize = DisEm.particleSystem.startSize * scale;
        }
        #endregion
      }
    }
    
    protected override void OnDrawGizmos ()
    {
      Gizmos.color = Color.green;
      Gizmos.DrawWireSphere (transform.position, conversionRadius);
    }

  }
}
