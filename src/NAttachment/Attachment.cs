/*
 * An item fixed to a cell that damages any Cell-tagged object it strikes, unless the collider it
 * meets is tagged Spike. On touching a wall segment it becomes a trigger, so it passes through. It
 * becomes solid again when it next overlaps anything that is not a wall segment.
 */
using UnityEngine;
using NItem;
using NCell;
namespace NAttachment
{
    public class Attachment : Item
    {
        public Attachment() {}
        protected override void Start()
        {
            base.Start ();
        }
        protected override void Update()
        {
            base.Update ();
        }
        void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.gameObject.tag == "Cell" && collision.collider.tag != "Spike")
            {
                collision.gameObject.GetComponent<Cell>().damageCell(this.gameObject);
            }
            else if (collision.gameObject.tag == "WallSegment") {
                collider2D.isTrigger = true;
            }
        }
        void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.gameObject.tag != "WallSegment")
                collider2D.isTrigger = false;
        }
    }
}
