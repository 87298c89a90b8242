/*
 * Gives each wall segment within conversionRadius a SpikyWall carrying this converter's damage and
 * knockback, plus three spike sprites along its width. Start waits for the first frame to end,
 * collects segments through the base class, then runs applySpikes once. Sprite sizes taper toward
 * both ends of the segment list and are jittered randomly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WallSpikifier : WallConverter {
  public int   cellDamage = 1;
  public float cellKnockback;

  protected IEnumerator Start () {
    yield return new WaitForEndOfFrame();
    wallSegments = getWallSegments ();
    applySpikes ();
  }

  // add appropriate Adhesive scripts and child sprites to spikify the wall
  protected void applySpikes () {
    int count = -1;
    foreach (GameObject seg in wallSegments)
    {
      count++;
      # region add an adhesive to the walls
      SpikyWall newSeg = (SpikyWall)seg.AddComponent ("SpikyWall");
      newSeg.damage = cellDamage;
      newSeg.knockback = cellKnockback;
      newSeg.parentScript = gameObject.GetComponent <WallSpikifier>();
      float size = seg.GetComponent <BoxCollider2D> ().size.x;
      float rot  = seg.transform.eulerAngles.z * Mathf.Deg2Rad;
      #endregion

      #region create spike children on the wall
      float scaleFactor = 1f;
      // Taper: the first five segments get 0.2, 0.4 … 1.0 and the last five get 1.0 … 0.2. With 12
      // segments, index 8 gets (12 - 8) / 5 = 0.8. With fewer than ten segments both factors can
      // apply, e.g. 3 segments, index 1: 0.4 × 0.4 = 0.16.
      if (count < 5)
        scaleFactor *= (count+1)/5f;
      if (count >= wallSegments.Count-5)
        scaleFactor *= (wallSegments.Count-count)/5f;
      for (int i = 0; i < 3; ++i)
      {
        GameObject spikeSprite  = Instantiate (Resources.Load ("WallSpikeSprite")) as GameObject;
        spikeSprite.name        = "WallSpikeSprite";
        spikeSprite.transform.parent   = seg.transform;
        // Sprites start at 0, 1/3 and 2/3 of the collider width from the segment's position, along
        // the direction of its z rotation.
        spikeSprite.transform.position = new Vector3(seg.transform.position.x, seg.transform.position.y, -2)
                                       + (size/3*i)*new Vector3 (Mathf.Cos(rot),Mathf.Sin(rot),0);
        spikeSprite.transform.localEulerAngles = new Vector3 (0, 0, 90);
        // Random.value lies in [0, 1], so the scale runs from 0.5 to 1 times the end taper.
        float scale = scaleFactor * (0.5f + 0.5f * Random.value);
        spikeSprite.transform.localScale = new Vector3 (scale, scale, scale);
        // The whole local position, including the along-wall offset, is multiplied by scale, and
        // its y becomes 0.2 × scale. Smaller spikes therefore end up nearer the segment's origin.
        spikeSprite.transform.localPosition = scale * new Vector3 (spikeSprite.transform.localPosition.x, 0.2f, spikeSprite.transform.localPosition.z);
      }
      #endregion
    }
  }
  
  protected override void OnDrawGizmos () {
    Gizmos.color = Color.red;
    Gizmos.DrawWireSphere (transform.position, conversionRadius);
  }
}
