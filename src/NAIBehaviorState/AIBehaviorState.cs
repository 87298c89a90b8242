/*
 * Defines the states of a per-object AI state machine. Each state keeps an ordered list of
 * transitions, and each transition pairs a target state with a condition. The owner calls
 * updateBehavior once per step: it moves to the first target whose condition is nonzero and calls
 * that target's activateBehavior, or else stays put. The owner then calls executeBehavior on the
 * returned state. For the concrete states here, that steers the object through AIUtility, against
 * the object named "PlayerCell" or against a target set from outside.
 */
using UnityEngine;
using System.Collections.Generic;
using NTransition;
using NAICondition;
using NAIUtility;

namespace NAIBehaviorState
{
    public abstract class AIBehaviorState
    {
        protected LinkedList<AITransition> transitions;
        protected GameObject gameObject;

        public AIBehaviorState(GameObject obj)
        {
            transitions = new LinkedList<AITransition>();
            gameObject = obj;
        }

        public virtual void activateBehavior() { }

        public virtual void executeBehavior() { }

        /// <summary>
        /// Transitions are tried in the order they were added, so when two conditions hold at once
        /// the earlier addTransition wins. At most one transition is taken per call.
        /// </summary>
        public AIBehaviorState updateBehavior()
        {
            foreach(AITransition t in transitions)
            {
                if(t.conditionPriority() != 0)
                {
                    t.getTarget().activateBehavior();
                    return t.getTarget();
                }
            }
            return this;
        }

        public void addTransition(AIBehaviorState target, AICondition condition, GameObject obj)
        {
            AITransition transition = new AITransition(target, condition, obj);
            transitions.AddLast(transition);
        }
    }

    public class AIBehaviorStateAttack : AIBehaviorState
    {
        public AIBehaviorStateAttack(GameObject obj): base(obj)
        { }

        public override void activateBehavior()
        {
            base.activateBehavior();
        }

        public override void executeBehavior()
        {
            base.executeBehavior();
            AIUtility.Attack(gameObject, GameObject.Find("PlayerCell"));
        }
    }

    public class AIBehaviorStateDoNothing : AIBehaviorState
    {
        public AIBehaviorStateDoNothing(GameObject obj): base(obj)
        { }

        public override void activateBehavior()
        {
            base.activateBehavior();
        }

        public override void executeBehavior()
        {
            base.executeBehavior();
        }
    }

    public class AIBehaviorStateEvading : AIBehaviorState
    {
        public AIBehaviorStateEvading(GameObject obj): base(obj)
        { }

        public override void activateBehavior()
        {
            base.activateBehavior();
        }

        public override void executeBehavior()
        {
            base.executeBehavior();
            GameObject cell = GameObject.Find("PlayerCell");
            // Aims at the point mirrored through this object, away from the player. With self at
            // (3,1) and the player at (1,1) the destination is (5,1), two units further from the
            // player.
            AIUtility.MoveTo(gameObject, 2 * (Vector2)gameObject.transform.position - (Vector2)cell.transform.position);
        }
    }

    public class AIBehaviorStateHalting : AIBehaviorState
    {
        public AIBehaviorStateHalting(GameObject obj): base(obj)
        { }

        public override void activateBehavior()
        {
            base.activateBehavior();
        }

        public override void executeBehavior()
        {
            base.executeBehavior();
            // AdjSpeed thrusts only while speed is below the given value, and no speed is below 0.
            // So this state applies no thrust and lets the body coast.
            AIUtility.AdjSpeed(gameObject, 0);
        }
    }
    public class AIWhiteBloodCellAttack : AIBehaviorState
    {
        GameObject cellTarget;
        public AIWhiteBloodCellAttack(GameObject obj): base(obj)
        {
                cellTarget = null;
        }

        public override void activateBehavior()
        {
            base.activateBehavior();
        }

        public override void executeBehavior()
        {
            base.executeBehavior();
            AIUtility.Attack(gameObject, cellTarget);
        }
        /// <summary>
        /// Sets the object that executeBehavior attacks; it is null until this is called.
        /// </summary>
        public void target(GameObject target)
        {
            cellTarget = target;
        }
    }
}
