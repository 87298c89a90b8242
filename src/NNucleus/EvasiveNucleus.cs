/*
 * Lays out a cell's current health as "EvasiveHealth" objects in a ring inside the nucleus, spaced
 * evenly by angle and held to the cell by springs. initHealth creates one object per point of
 * current health and then calls adjustHealthObjs.
 */
using UnityEngine;
using NCell;

namespace NNucleus
{
	public class EvasiveNucleus : Nucleus
	{
		/// <summary>
		/// Scale cap for health objects, smaller than the aggressive variant's 0.65.
		/// </summary>
		Vector3 origVec;

        protected void Awake()
		{
            origVec = new Vector3(0.5f, 0.5f, 0.5f);
		}
		
		protected override void Start()
		{
		}

		protected override void Update()
		{	
		}

		public override void initHealth()
		{
			Cell cell = transform.parent.gameObject.GetComponent<Cell>();
			// Array length is max health; only the first current-health entries are created.
			HealthObjs = new GameObject[cell.getMaxHealth()];
			for (int i = 0; i < cell.getCurHealth(); ++i)
			{
				HealthObjs[i] = Instantiate(Resources.Load("EvasiveHealth")) as GameObject;
				HealthObjs[i].transform.parent = this.transform;
				HealthObjs[i].transform.localPosition = new Vector2(0,0);
			}
			adjustHealthObjs();
			this.transform.localPosition = new Vector2(0,0);
		}
		
		public override void adjustHealthObjs()
		{
			Cell cell = transform.parent.gameObject.GetComponent<Cell>();
            int size = cell.getCurHealth();
			for (int i = 0; i < size; ++i)
			{
				// Steps of 360/size degrees; size 3 gives 120 degrees.
				HealthObjs[i].transform.localEulerAngles = new Vector3 (0, 0, -90+360f/size*i);
				if (HealthObjs[i].transform.localScale.magnitude > origVec.magnitude) HealthObjs[i].transform.localScale = origVec;
				HealthObjs[i].rigidbody2D.GetComponent<SpringJoint2D>().connectedBody = cell.rigidbody2D;
				// Anchor distance 0.48 plus 0.01 per extra object.
				HealthObjs[i].rigidbody2D.GetComponent<SpringJoint2D>().anchor = new Vector2(0, -((size-1)/100.0f+0.48f));
			}
		    // A single object is centred with a zero anchor but, unlike the aggressive nucleus,
		    // keeps its size.
		    if (size == 1)
			{
				HealthObjs[0].rigidbody2D.GetComponent<SpringJoint2D>().connectedBody = cell.rigidbody2D;
				HealthObjs[0].transform.localPosition = new Vector2(0,0);
				HealthObjs[0].rigidbody2D.GetComponent<SpringJoint2D>().anchor = new Vector2(0, 0);
			}
		}
	}
}
