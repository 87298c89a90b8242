/*
 * Projectile that cures one point of disease on a non-player cell whose segment it hits and is
 * destroyed on any cell or wall segment. Passing through a DiseaseBlob adds one cure to the player
 * and destroys both.
 */
using UnityEngine;
using NNonPlayerCell;
using NPlayerCell;
using NPhysicsObject;

namespace NProjectile
{
    public class CureBullet : PhysicsObject
    {
        protected override void Start()
        {
        }

        protected override void Update()
        {
        }

        protected void OnCollisionEnter2D(Collision2D target)
        {
            if (target.gameObject.tag == "CellSegment")
            {
                // Segments sit under the cell's Wall child, so the cell is two levels up.
                if(target.gameObject.transform.parent.parent.GetComponent<NonPlayerCell>()){
                    target.gameObject.transform.parent.parent.GetComponent<NonPlayerCell>().cureCell(1);
                }
                // Destroyed even when the hit cell is not a NonPlayerCell.
                Destroy (gameObject);   
            }
            else if (target.gameObject.tag == "WallSegment")
            {
                Destroy (gameObject);   
			}
        }

        protected void OnTriggerEnter2D(Collider2D target)
        {
            if (target.gameObject.name == "DiseaseBlob") 
            {
				GameObject.Find("PlayerCell").GetComponent<PlayerCell>().addCure(1);
				Destroy (target.gameObject);
				Destroy(gameObject);
            }
        }
    }
}
