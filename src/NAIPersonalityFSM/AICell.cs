/*
 * Builds the state graphs for several AI personalities and runs them. The base component builds
 * its graph in Start through initStatesAndTransitions, which must set currentBehaviorState. After
 * that, each physics step first lets the current state pick a transition and then executes
 * whichever state results. Subclasses differ only in which states they create, which conditions
 * link them and where they start. Conditions are anonymous delegates that return 1 to fire and 0
 * not to; they close over the component's fields, so later changes to sensoryRange or activation
 * are seen.
 */
using System.Linq;

using NAIBehaviorState;
using NAICondition;
using NTransition;

using UnityEngine;

namespace NAIPersonalityFSM
{
    public abstract class AIPersonalityFSM : MonoBehaviour
    {
        /// <summary>
        /// Set in the inspector. It is the edge-to-edge gap limit in the player conditions and the
        /// search radius for the white blood cell.
        /// </summary>
        [SerializeField]
        protected float sensoryRange = 10.0f;
        protected AIBehaviorState currentBehaviorState;
        protected AIPersonalityFSM(){}

        protected virtual void Start()
        {
            initStatesAndTransitions();
        }

        /// <summary>
        /// The transition check runs before execution, so a state entered in this step also acts in
        /// this step.
        /// </summary>
        protected virtual void FixedUpdate() 
        { 
            currentBehaviorState = currentBehaviorState.updateBehavior();
            currentBehaviorState.executeBehavior();
        }

        /// <summary>
        /// Subclasses must assign currentBehaviorState here, because FixedUpdate calls through it
        /// without a check.
        /// </summary>
        protected virtual void initStatesAndTransitions() {}
    }

    public class AIAggressive : AIPersonalityFSM 
    {
        public AIAggressive(){}
        
        /// <summary>
        /// Starts idle and attacks once the player is in range. It halts when the player is lost,
        /// then from halting either attacks again if the player returns or goes idle once nearly
        /// stopped.
        /// </summary>
        protected override void initStatesAndTransitions()
        {
            AIBehaviorState attack = new AIBehaviorStateAttack(gameObject); 
            AIBehaviorState doNothing = new AIBehaviorStateDoNothing(gameObject); 
            AIBehaviorState halt = new AIBehaviorStateHalting(gameObject);
            
            AICondition foundPlayer = delegate()
            {
                var playerCell = GameObject.Find("PlayerCell");
                // Measures the gap between circle edges, not centres. Centres 15 apart with radii
                // 2 and 3 leave a gap of 10, which counts as found when sensoryRange is 10.
                float dist =  Vector3.Distance(playerCell.transform.position, 
                    gameObject.transform.position) - gameObject.GetComponent<CircleCollider2D>().radius - playerCell.GetComponent<CircleCollider2D>().radius;
                if (dist <= sensoryRange)
                    return 1;
                return 0;
            };

            AICondition losePlayer = delegate()
            {
                var playerCell = GameObject.Find("PlayerCell");
                float dist =  Vector3.Distance(playerCell.transform.position, 
                    gameObject.transform.position) - gameObject.GetComponent<CircleCollider2D>().radius - playerCell.GetComponent<CircleCollider2D>().radius;
                if (dist > sensoryRange)
                    return 1;
                return 0;
            };

            AICondition velZero = delegate()
            {
                // Nearly stopped means a speed of at most 0.1.
                if (gameObject.rigidbody2D.velocity.magnitude <= 0.1)
                    return 1;
                return 0;
            };

            attack.addTransition(halt, losePlayer, gameObject);
            doNothing.addTransition(attack, foundPlayer, gameObject);
            // Halt checks velZero first. A halting cell that has slowed down goes idle even with
            // the player in range, and re-enters attack from idle on the next step.
            halt.addTransition(doNothing, velZero, gameObject);
            halt.addTransition(attack, foundPlayer, gameObject);
            currentBehaviorState = doNothing;
        }
    }

    public class AIBasic : AIPersonalityFSM 
    {
        public AIBasic() {}
        /// <summary>
        /// The single idle state has no transitions, so this cell never reacts.
        /// </summary>
        protected override void initStatesAndTransitions()
        {
            AIBehaviorState doNothing = new AIBehaviorStateDoNothing(gameObject);
            currentBehaviorState = doNothing;
        }
    }

    public class AIIntermediate : AIPersonalityFSM 
    {
        public AIIntermediate() {}
        /// <summary>
        /// Picks by spike count: attack while the cell has spikes, evade when it has none. Either
        /// one starts only while the player is within sensoryRange.
        /// </summary>
        protected override void initStatesAndTransitions()
        {
            AIBehaviorState attack = new AIBehaviorStateAttack(gameObject);
            AIBehaviorState doNothing = new AIBehaviorStateDoNothing(gameObject);
            AIBehaviorState halt = new AIBehaviorStateHalting(gameObject);
            AIBehaviorState evade = new AIBehaviorStateEvading(gameObject);
            
            AICondition foundPlayerSpike = delegate()
            {
                var playerCell = GameObject.Find("PlayerCell");
                float dist =  Vector3.Distance(playerCell.transform.position, 
                    gameObject.transform.position) - gameObject.GetComponent<CircleCollider2D>().radius - playerCell.GetComponent<CircleCollider2D>().radius;
                if (dist <= sensoryRange)
                {
                	if (gameObject.GetComponent<NCell.Cell>().getCounts().Spikes > 0)
	                    return 1;
              	}
                return 0;
            };
            
            AICondition foundPlayerNoSpike = delegate()
            {
                var playerCell = GameObject.Find("PlayerCell");
                float dist =  Vector3.Distance(playerCell.transform.position, 
                    gameObject.transform.position) - gameObject.GetComponent<CircleCollider2D>().radius - playerCell.GetComponent<CircleCollider2D>().radius;
                if (dist <= sensoryRange)
                {
                	if (gameObject.GetComponent<NCell.Cell>().getCounts().Spikes <1)
	                    return 1;
              	}
                return 0;
            };

            // Only distance counts, so an evading cell keeps evading while the player is in range;
            // an attacking cell that runs out of spikes leaves attack by foundPlayerNoSpike.
            AICondition losePlayer = delegate()
            {
                var playerCell = GameObject.Find("PlayerCell");
                float dist =  Vector3.Distance(playerCell.transform.position, 
                    gameObject.transform.position) - gameObject.GetComponent<CircleCollider2D>().radius - playerCell.GetComponent<CircleCollider2D>().radius;
                if (dist > sensoryRange)
                    return 1;
                return 0;
            };

			AICondition velZero = delegate()
            {
                if (gameObject.rigidbody2D.velocity.magnitude <= 0.1)
                    return 1;
                return 0;
            };

            // On attack, losePlayer is checked first, so a player leaving range sends the cell to
            // halt even if its spikes have run out.
            attack.addTransition(halt, losePlayer, gameObject);
            attack.addTransition(evade, foundPlayerNoSpike, gameObject);
            halt.addTransition(attack, foundPlayerSpike, gameObject);
            halt.addTransition(evade, foundPlayerNoSpike, gameObject);
            halt.addTransition(doNothing, velZero, gameObject);
            doNothing.addTransition(attack, foundPlayerSpike, gameObject);
            doNothing.addTransition(evade, foundPlayerNoSpike, gameObject);
            // Evade leaves either to halt, when the player is out of range, or to attack, once the
            // cell has spikes again.
            evade.addTransition(halt, losePlayer, gameObject);
            evade.addTransition(attack, foundPlayerSpike, gameObject);
            
            currentBehaviorState = doNothing;
        }
    }

    public class AIEvasive : AIPersonalityFSM 
    {
        public AIEvasive(){}

        /// <summary>
        /// Starts in evade rather than idle, so it flees from the first step. Halt goes to idle
        /// when stopped, and idle or halt go to evade when the player is in range.
        /// </summary>
        protected override void initStatesAndTransitions()
        {
            AIBehaviorState doNothing = new AIBehaviorStateDoNothing(gameObject);
            AIBehaviorState evade = new AIBehaviorStateEvading(gameObject); 
            AIBehaviorState halt = new AIBehaviorStateHalting(gameObject);
            
            AICondition foundPlayer = delegate()
            {
                var playerCell = GameObject.Find("PlayerCell");
                float dist =  Vector3.Distance(playerCell.transform.position, 
                    gameObject.transform.position) - gameObject.GetComponent<CircleCollider2D>().radius - playerCell.GetComponent<CircleCollider2D>().radius;
                if (dist <= sensoryRange)
                    return 1;
                return 0;
            };

            AICondition losePlayer = delegate()
            {
                var playerCell = GameObject.Find("PlayerCell");
                float dist =  Vector3.Distance(playerCell.transform.position, 
                    gameObject.transform.position) - gameObject.GetComponent<CircleCollider2D>().radius - playerCell.GetComponent<CircleCollider2D>().radius;
                if (dist > sensoryRange)
                    return 1;
                return 0;
            };

			 AICondition velZero = delegate()
            {
                if (gameObject.rigidbody2D.velocity.magnitude <= 0.1)
                    return 1;
                return 0;
            };

            evade.addTransition(halt, losePlayer, gameObject);
            doNothing.addTransition(evade, foundPlayer, gameObject);
            halt.addTransition(doNothing, velZero, gameObject);
            halt.addTransition(evade, foundPlayer, gameObject);
            currentBehaviorState = evade;
		}
	}

	/// <summary>
	/// Stays idle until the player comes within activeRadius of its centre. It then hunts the
	/// nearest cell of the listed kinds, the player included. Idle goes to attack on foundPathogen,
	/// and attack goes to halt when losePathogen finds no candidate. Halt goes to idle on stopping,
	/// or to attack on foundPathogen.
	/// </summary>
	public class AIWhiteBloodCell : AIPersonalityFSM 
	{
		/// <summary>
		/// Shared by both conditions: foundPathogen sets it from scratch and losePathogen may
		/// replace it. Each change is passed to stateAttack through target().
		/// </summary>
		private GameObject target;
		private AIWhiteBloodCellAttack stateAttack;
        private AIBehaviorState stateDoNothing;
        private AIBehaviorState stateHalting;
        
        [SerializeField]
        private float activeRadius = 10.0f;
        /// <summary>
        /// While false, foundPathogen only checks whether the player is close enough to activate.
        /// </summary>
        [SerializeField]
        private bool activated;
		public AIWhiteBloodCell()
        {
        }

        protected override void initStatesAndTransitions()
        {
            stateAttack = new AIWhiteBloodCellAttack(gameObject);
            stateDoNothing = new AIBehaviorStateDoNothing(gameObject);
            stateHalting = new AIBehaviorStateHalting(gameObject);
			
            AICondition foundPathogen = delegate()
            {
                if (activated)
                {
                    // Keeps the nearest candidate by centre distance; with <=, the later of two
                    // equal distances wins. With range 10 and candidates at 6 then 4, the 6 is
                    // taken first and then replaced by the 4.
                    Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, sensoryRange);
                    float nearestDistance = sensoryRange;
                    float dist;
                    target = null;
                    foreach (Collider2D coll in 
                            colliders.Where(
                                coll => (coll.GetComponent<AIAggressive>() ||
                                         coll.GetComponent<AIEvasive>() ||
                                         coll.GetComponent<AIIntermediate>() ||
                                         coll.GetComponent<NVirus.Virus>()  ||
                                         coll.GetComponent<NPlayerCell.PlayerCell>()))
                    )
                        {
                        dist = Vector2.Distance(transform.position, coll.transform.position);
                        if (dist <= nearestDistance)
                        {
                            target = coll.gameObject;
                            nearestDistance = dist; 
                            
                        }
                    }
                    // target is cleared above, so this is true only when a candidate is in range now.
                    if (target != null)
                    {
                        stateAttack.target(target);
                        return 1;
                    }
                    return 0;
                }

                else 
                {
                    // Activation only wakes the cell; the next step's search picks the target
                    // before the attack is entered.
                    GameObject playerCell = GameObject.Find("PlayerCell");
                    // activeRadius is measured between centres, unlike the player conditions,
                    // which subtract the radii.
                    if (cellDistance(playerCell) <= activeRadius)
                    {
                        activate();
                        return 0;
                    }
                    return 0;
                }
            };

            // As in the search, the player is a candidate; any one at or nearer than the current
            // target becomes the new target and keeps attack going.
            AICondition losePathogen = delegate()
            {
                // Candidates are taken in array order, and the first one no farther than the
                // current target is adopted, even if a nearer one comes later. With the target at
                // 5 and candidates at 7 then 3, the 7 is skipped and the 3 is adopted. The current
                // target always qualifies while it overlaps the circle.
                Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, sensoryRange);
                float dist2;
                if (target == null) {
                    // With no target, any candidate within sensoryRange qualifies.
                    dist2 = sensoryRange;
                }
                else {
                    dist2 = Vector2.Distance(transform.position, target.transform.position);
                }
                float dist;
                foreach (Collider2D coll in 
                        colliders.Where(
                            coll => (coll.GetComponent<AIAggressive>() ||
                                     coll.GetComponent<AIEvasive>() ||
                                     coll.GetComponent<AIIntermediate>() ||
                                     coll.GetComponent<NVirus.Virus>() ||
                                     coll.GetComponent<NPlayerCell.PlayerCell>()))
                )
                    {
                    dist = Vector2.Distance(transform.position, coll.transform.position);
                    if (dist <= dist2)
                    {
                        target = coll.gameObject;
                        stateAttack.target(target);
                        return 0; 
                        
                    }
                }
                return 1;
            };

			AICondition velZero = delegate()
            {
                if (gameObject.rigidbody2D.velocity.magnitude <= 0.1)
                    return 1;
                return 0;
            };

            stateAttack.addTransition(stateHalting, losePathogen, gameObject);
            stateDoNothing.addTransition(stateAttack, foundPathogen, gameObject);
			stateHalting.addTransition(stateDoNothing, velZero, gameObject);
            stateHalting.addTransition(stateAttack, foundPathogen, gameObject);
            currentBehaviorState = stateDoNothing;
        }
        /// <summary>
        /// Centre-to-centre distance in 2D, ignoring z.
        /// </summary>
        float cellDistance(GameObject cell) {
                return Vector2.Distance(transform.position, cell.transform.position);
            }

        /// <summary>
        /// Jumps straight to halting, without activateBehavior or any transition. With activated
        /// false, foundPathogen from halt can only re-activate the cell. So it goes idle once
        /// nearly stopped, unless the player is within activeRadius.
        /// </summary>
        public void deactivate(){
            currentBehaviorState = stateHalting;
            activated = false;
        }
        public void activate() {
            activated = true;
        }
	
	}
}
