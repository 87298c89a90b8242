/*
 * Steering helpers that drive a physics body by torque and thrust. Rotate turns the body toward a
 * heading, and AdjSpeed thrusts along the current facing. The movement helpers thrust only once
 * the facing is close to the wanted heading. Force sizes come from the object's Cell component.
 */
using UnityEngine;

using NCell;

namespace NAIUtility{
	 public class AIUtility
    {
        public AIUtility() {}
        
        public static void MoveTo (GameObject gameObject, Vector2 destination)
        {	
            float angle = Mathf.Rad2Deg * Mathf.Atan2(destination.y - gameObject.transform.position.y, destination.x 
                    - gameObject.transform.position.x);
            Rotate(gameObject, angle);

            // Thrust waits until the facing is within 30° of the heading. Speed is capped at the
            // remaining distance, so 3 units from the goal it thrusts only while slower than 3.
            if(Mathf.Abs(Mathf.DeltaAngle(angle, gameObject.transform.rotation.eulerAngles.z)) < 30f)
                AdjSpeed(gameObject, ((Vector2)gameObject.transform.position - destination).magnitude);
        }

    	public static void Ram(GameObject gameObject, Vector2 destination, float speed)
    	{
    		float angle = Mathf.Rad2Deg * Mathf.Atan2(destination.y - gameObject.transform.position.y, destination.x 
                    - gameObject.transform.position.x);
            Rotate(gameObject, angle); 

            if(Mathf.Abs(Mathf.DeltaAngle(angle, gameObject.transform.rotation.eulerAngles.z)) < 20f)
                AdjSpeed(gameObject, 9999f);
    	}

        public static void Rotate(GameObject gameObject, float angle)
        {
            // Picks the shorter turning direction. Adding 720 keeps the operand positive, since
            // atan2 gives -180..180 and euler z is 0..360. Angle 10 with z 350 gives 380 % 360 =
            // 20, so positive torque turns 20° rather than 340°.
            if((angle - gameObject.transform.eulerAngles.z + 720) % 360 >= 180)
                gameObject.rigidbody2D.AddTorque(-gameObject.GetComponent<Cell>().getRotationForce());
            else
                gameObject.rigidbody2D.AddTorque(gameObject.GetComponent<Cell>().getRotationForce());
            // Angular drag is 360/(gap+1): 360 when aligned and about 2 when 179° off, so the spin
            // is damped as the body lines up.
            gameObject.rigidbody2D.angularDrag = 360f/Mathf.Min(Vector2.Angle(new Vector2(Mathf.Cos(angle*Mathf.PI/180),
                          Mathf.Sin(angle*Mathf.PI/180)), gameObject.transform.right) + 1f, 9999999f);
        }

        public static void Rotate(GameObject gameObject, Transform target)
        {
            float angle = Mathf.Rad2Deg * Mathf.Atan2(target.position.y - gameObject.transform.position.y, target.position.x 
                    - gameObject.transform.position.x);
            Rotate(gameObject, angle);
        }

        public static void Attack(GameObject gameObject, GameObject targetObject)
        {
            // Beyond 200 units it leads the target by five times its velocity; closer in, it rams
            // the target's current position.
            if((gameObject.transform.position - targetObject.transform.position).magnitude > 200f)
                Intercept(gameObject, targetObject);
            else
                Ram(gameObject, targetObject.transform.position, 9999f);
        }

        public static void Intercept(GameObject gameObject, GameObject targetObject)
        {
            Ram(gameObject, (Vector2)(targetObject.transform.position) + (5 * targetObject.rigidbody2D.velocity) , 9999f);
        }

        public static void AdjSpeed(GameObject gameObject, float speed)
        {
            if (gameObject.rigidbody2D.velocity.magnitude < speed)
                gameObject.rigidbody2D.AddForce(gameObject.GetComponent<Cell>().getAppliedForce()*
                    new Vector2(Mathf.Cos(gameObject.transform.rotation.eulerAngles.z*Mathf.PI/180),
                                Mathf.Sin(gameObject.transform.rotation.eulerAngles.z*Mathf.PI/180)));
        }    
    }
}
