/*
 * Base for objects carrying an integer value, which is 1 unless given. fire does nothing here and
 * is overridden by subclasses such as Cannon. Both constructors call Start before setting value.
 */
using UnityEngine;


namespace NItem
{
    public class Item : MonoBehaviour
    {
        [SerializeField]
        protected int value;
        
        public Item() 
        {
            Start();
            value = 1;
        }

        public Item(int ivalue) 
        {
            Start();
            value = ivalue;
        }

        protected virtual void Start() {}

        protected virtual void Update() {}

        protected virtual void FixedUpdate() {}
        
        public int getValue()
        {
            return value;
        }

        public void setValue (int newVal) {
            value = newVal;
        }
        
        public virtual void fire(){}
    }
}
