using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using NAIPersonalityFSM;
using NCell;
using NNonPlayerCell;

namespace NVirus
{
	/// <summary>
	/// Roaming cell that finds the nearest NonPlayerCell with an AIBasic component, parks next to
	/// it and raises that cell's infectCount every physics step.
	/// </summary>
	public class Virus :  Cell
	{
		[SerializeField]private float infectRadius = 10.0f;
		[SerializeField]private float activeRadius = 10.0f;
		[SerializeField]private int infectRate = 5;
		[SerializeField]private bool activated;
		private bool infecting;
		private NonPlayerCell target;
		private ParticleSystem pSys;
		private List<NonPlayerCell> npCells;
		protected override void Start ()
		{
			base.Start ();
			// Apparently the prefab for the viral particle has the sillest name
			if (transform.Find ("VirusParticles")) pSys = transform.Find ("VirusParticles").particleSystem;
			else if (transform.Find ("VirusParticles(Clone)")) pSys = transform.Find ("VirusParticles(Clone)").particleSystem;
			// The following few lines change some weird and unwanted transformations done by outside scripts.
			Sprite neutralInf = (Sprite) Resources.LoadAll("Sprites/enemy-health")[4];
			Transform nucleus = transform.Find ("NeutralNucleus");
			for (int i = 0; i < (nucleus.childCount); i++)
			{
				nucleus.GetChild(i).GetComponent<SpriteRenderer>().sprite = neutralInf;
			}
			npCells = new List<NonPlayerCell>();
			// The target list is captured once here; cells that gain AIBasic later are never
			// added, and destroyed ones are filtered out in searchCells.
			foreach (NonPlayerCell npCell in FindObjectsOfType <NonPlayerCell>().Where(npCell => npCell.GetComponent<AIBasic>()))
			{
				npCells.Add(npCell);
			}
			// Particles are drawn on top so they can be seen before the virus reaches its target
			pSys.renderer.sortingLayerName = "OnTop";
			pSys.renderer.sortingOrder = 0;
		}
		
		protected override void Update()
		{
			base.Update();
		}

		protected override void FixedUpdate()
		{
			base.FixedUpdate();
			// Viral states
			if (activated)
			{
				// State order: no target, then search; has target, then approach and stop; stopped
				// within 3, then infect until the gap exceeds 5.
				if (!infecting && target == null)
				{
					searchCells(true); // Find a new target cell
				}
				else if (!infecting)
				{
					searchCells(false);
					// Uses edge-to-edge distance (collider radii removed). The 3 to 5 gap keeps it
					// from switching between approaching and infecting at one distance.
					if (cellDistance(target) <= 3.0f)
					{
						virusAdjSpeed(0.0f);
						// Infection begins only once the virus has almost stopped, so the particle
						// aim stays on the target.
						if (rigidbody2D.velocity.magnitude <= 0.1f)
						{
							infecting = true;
							pSys.enableEmission = true;
						}
					}
					else
					{
						virusMoveTo(target.transform.position); // Move toward target cell
					}
				}
				else if (infecting)
				{
					if (cellDistance(target) > 5.0f) // Leave cell alone!
					{
						pSys.enableEmission = false;
						infecting = false;
						// The target is kept for a small drift and dropped only beyond
						// infectRadius.
						if (cellDistance(target) > infectRadius)
						{ 
							target = null;
						}
					}
					else
					{
						// Particle speed is set so particles reach the target in one lifetime.
						// Example: a distance of 6 with lifetime 2 gives speed 3.
						pSys.startSpeed = Vector2.Distance(transform.position, target.transform.position) / pSys.startLifetime; // Targeting system that changes particle velocity based on distance between virus and target
						pSys.transform.eulerAngles = new Vector3 (Mathf.Rad2Deg * -Mathf.Atan2(target.transform.position.y - transform.position.y,target.transform.position.x - transform.position.x),90,0); // Lock onto target
						target.virusInfect(infectRate); // Fixed virus infect rate
					}
				}
			}
			else // Run override to see if virus sprouts into existance
			{
				// An inactive virus wakes when the player's edge comes within activeRadius.
				if (cellDistance(GameObject.Find("PlayerCell").GetComponent<Cell>()) <= activeRadius)
				activate();
			}
		}

		public void endInfection()
		{
			npCells.Remove(target);
			target = null;
			infecting = false;
			pSys.enableEmission = false;
		}

		public NonPlayerCell getTarget() {return target; }
		/// <summary>
		/// Function used by virus object to search surrounding cells for the closest one that can actually be infected (not fat cells for example)
		/// </summary>
		/// <param name="targetNull">If set to <c>true</c>, target cell available to replace old target </param> // Replacement target only when needed to save computation time
		private void searchCells(bool targetNull)
		{
			float distance;
			float minDistance;
			if (targetNull)
				minDistance = infectRadius;
			else
				minDistance = Vector2.Distance (transform.position, target.transform.position);
			// Non-player cells are stored for future and convenience reasons
			foreach (NonPlayerCell npCell in npCells.Where(npCell => npCell != null))
			{
				distance = Vector2.Distance (transform.position, npCell.transform.position);
				if (distance <= minDistance)
				{
					minDistance = distance;
					target = npCell;
				}
			}
		}

		/// <summary>
		/// Returns the distance between the virus cell and the parameterized cell
		/// </summary>
		/// <returns>The distance.</returns>
		/// <param name="targetCell">Target cell.</param>
		private float cellDistance (Cell targetCell)
		{
			if (targetCell != null)
				return Vector2.Distance (transform.position, targetCell.transform.position) - (gameObject.GetComponent<CircleCollider2D> ().radius + targetCell.GetComponent<CircleCollider2D> ().radius);
			// A null cell reports a distance just beyond infectRadius, so callers treat it as out
			// of range.
			return infectRadius + 1.0f;
		}
					
		/// <summary>
		/// Move the virus object to a destination.  Basically moving forward while rotating to face destination and stopping when near destination.
		/// This is only to save space in code, as it originally is the same one or two lines at many different places.
		/// </summary>
		/// <param name="destination">Destination.</param>
		private void virusMoveTo(Vector2 destination)
		{
			float desiredAngle = Mathf.Rad2Deg * Mathf.Atan2(destination.y - transform.position.y,destination.x - transform.position.x);
			virusRotate(desiredAngle); // Aim
			// The virus drives only while its heading is within 30 degrees of the destination.
			if (Mathf.Abs(Mathf.DeltaAngle(desiredAngle, transform.rotation.eulerAngles.z)) < 30.0f) 
			{
				// Target speed shrinks with distance. Example: 20 units away gives 0.1 * 20 = 2.
				virusAdjSpeed(0.1f * (((Vector2)transform.position) - destination).magnitude); // Straighten / Go (if facing correct direction)
			}
		}

		/// <summary>
		/// Adjusts the speed based on a desired speed.
		/// </summary>
		/// <param name="speed">Desired speed.</param>
		private void virusAdjSpeed(float speed)
		{
			if(rigidbody2D.velocity.magnitude < speed)
			{
				rigidbody2D.AddForce(GetComponent<Virus> ().getAppliedForce() * new Vector2 (Mathf.Cos (transform.rotation.eulerAngles.z * Mathf.PI / 180.0f), Mathf.Sin (transform.rotation.eulerAngles.z * Mathf.PI / 180.0f)));
			}
		}

		/// <summary>
		/// Rotates virus toward a desired destination
		/// </summary>
		/// <param name="angle">Angle or destination</param>
		private void virusRotate(float angle)
		{
			// Adding 720 keeps the left side of % positive; a result of 180 or more means
			// clockwise is the shorter or equal turn.
			if ((angle - transform.eulerAngles.z + 720.0f) % 360.0f >= 180.0f) // Turn this way if that way is the same or more efficient
			{
				rigidbody2D.AddTorque(-GetComponent<Virus> ().getRotationForce());
			}
			else  // Turn that way if that way is more efficient 
			{
				rigidbody2D.AddTorque(GetComponent<Virus> ().getRotationForce());
			}
			// Angular drag rises as the heading error falls. Example: a 0 degree error gives 360 /
			// 1 = 360, which stops the spin; 89 degrees gives 4.
			rigidbody2D.angularDrag = 360.0f / Mathf.Min(Vector2.Angle(new Vector2 (Mathf.Cos (angle * Mathf.PI / 180.0f), Mathf.Sin (angle * Mathf.PI / 180.0f)), transform.right) + 1.0f, 9999999.0f); // And stop turning once you're basically facing your intending direction
		}

		/// <summary>
		/// Rotates the virus to face the parameterized Transform.  An override that is used in case the destination changes drastically.
		/// </summary>
		/// <param name="target">Target object</param>
		private void virusRotate(Transform target)
		{
			float angle = Mathf.Rad2Deg * Mathf.Atan2(target.position.y - transform.position.y,target.position.x - transform.position.x);
			virusRotate(angle);
		}

		public override void deactivate()
		{
			activated = false;
		}
		
		public override void activate()
		{
			activated = true;
		}
	}
}
