/*
 * An attachment that fires a bullet loaded from the "CureBullet" resource. It can fire at most
 * once every 30 frames, since cooldown drops by one per Update and each shot sets it to 30.
 */
using UnityEngine;
using NCell;

namespace NAttachment
{
    public class Cannon : Attachment
    {
        int cooldown;
        public Cannon() {}
        protected override void Start ()
        {
            cooldown = 0 ;
        }
        protected override void Update () 
        {
            cooldown = Mathf.Max(0, cooldown - 1);
        }
        public override void fire()
        {
            if (cooldown > 0)
                return;
            var bullet = Instantiate(Resources.Load("CureBullet")) as GameObject;
            // Spawns at the front of the box collider: at facing 0° the bullet appears half the
            // box width right of the centre.
            bullet.transform.position = new Vector2(transform.position.x + 
                Mathf.Cos(transform.eulerAngles.z * Mathf.PI/180)*GetComponent<BoxCollider2D>().size.x/2, transform.position.y +
                Mathf.Sin(transform.eulerAngles.z * Mathf.PI/180)*GetComponent<BoxCollider2D>().size.y/2);
            // The bullet is pushed along the parent's heading, not the cannon's own.
            bullet.rigidbody2D.AddForce(50f*new Vector2(Mathf.Cos(transform.parent.transform.eulerAngles.z * Mathf.PI/180), 
                                                        Mathf.Sin(transform.parent.transform.eulerAngles.z * Mathf.PI/180)));
            cooldown = 30;
        }
    }
}
