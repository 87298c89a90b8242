/*
 * One edge of the AI state graph. It holds the state to move to and the condition that
 * updateBehavior calls each step; a nonzero result means the edge is taken. The object it was
 * built for is stored with it.
 */
using NAIBehaviorState;
using NAICondition;
using UnityEngine;

namespace NTransition
{
    public class AITransition
    {
        protected AIBehaviorState target;

        public AICondition conditionPriority;
        protected GameObject gameObject;

        public AITransition(AIBehaviorState bState, AICondition cond, GameObject obj)
        {
            target = bState;
            conditionPriority = cond;
            gameObject = obj;
        }

        protected virtual void Start()
        {
            //Condition by default is always true
            conditionPriority = delegate()
            {
                return 1;
            };
        }

        protected virtual void Update() { }

        public AIBehaviorState getTarget()
        {
            return target;
        }
    }
}
