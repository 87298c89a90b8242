/*
 * An area that pushes bodies in a fixed direction. Each physics step that a rigidbody stays in its
 * trigger, it gets flowForce along flowAngle degrees. Start optionally adds a flow particle child
 * and turns the object by the same angle.
 */
using UnityEngine;


namespace NBloodCurrent
{
    public class BloodCurrent : MonoBehaviour
    {
        [SerializeField]
        protected float flowAngle;
        [SerializeField]
        protected float flowForce;
        [SerializeField]
        protected bool particleShow = true;

        public BloodCurrent()
        {
        }

        void Start ()
        {
            if (particleShow) {
                GameObject BloodSprite = Instantiate (Resources.Load ("FlowParticle")) as GameObject;
                BloodSprite.transform.parent = this.transform;
                // Set in world space after parenting, two units left of the current's centre.
                BloodSprite.transform.position = new Vector3 (transform.position.x -2, transform.position.y, 0);
            }
            collider2D.transform.Rotate (0, 0, flowAngle);
        }

        void Update ()
        {
        }

        public float getFlowAngle ()
        {
            return flowAngle;
        }

        public float getFlowForce ()
        {
            return flowForce;
        }

        // Applies the flow force to any rigidbody within the collider
        protected void OnTriggerStay2D (Collider2D target)
        {
            // Turns degrees into a direction: flowAngle 90 gives (0,1), so flowForce 5 pushes
            // straight up with force 5 on each call.
            Vector2 angleVector = new Vector2 (
                                      Mathf.Cos (flowAngle * Mathf.PI / 180),
                                      Mathf.Sin (flowAngle * Mathf.PI / 180));
            if (target.rigidbody2D) {
                target.gameObject.rigidbody2D.AddForce (angleVector * flowForce);
            }
        }

        // Draws a wire cube marking the current in the editor
        public void OnDrawGizmos()
        {
            Gizmos.color = new Color(0.7f, 0.7f, 0.7f);
            Gizmos.DrawWireCube(transform.position, new Vector3(4,4,4));
        }
    }
}
