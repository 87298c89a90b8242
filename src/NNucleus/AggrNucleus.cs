/*
 * Shows a cell's current health as sprites arranged in a ring inside the nucleus. initHealth
 * creates one "AggressiveHealth" object per point of current health and then calls
 * adjustHealthObjs, which spreads them evenly by angle and ties each to the cell's rigidbody with
 * a spring. A single remaining point is shown enlarged at the centre.
 */
using UnityEngine;
using NCell;

namespace NNucleus
{
	public class AggrNucleus : Nucleus
	{
		/// <summary>
		/// Largest scale a health object may keep; set in Awake so it is ready before health is
		/// laid out.
		/// </summary>
		Vector3 origVec;

		protected void Awake()
        {
            origVec = new Vector3(0.65f, 0.65f, 0.65f);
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
			// Sized for max health, but only current-health slots are filled; later slots stay
			// null.
			HealthObjs = new GameObject[cell.getMaxHealth()];
			for (int i = 0; i < cell.getCurHealth(); ++i)
			{
				HealthObjs[i] = Instantiate(Resources.Load("AggressiveHealth")) as GameObject;
				HealthObjs[i].transform.parent = this.transform;
				HealthObjs[i].transform.localPosition = new Vector2(0,0);
			}
			adjustHealthObjs();
			this.transform.localPosition = new Vector2(0,0);
		}
		/// <summary>
		/// Adjusts the healthObjs equal distances apart around the nucleus for better visualization of health 
		/// </summary>
		public override void adjustHealthObjs()
		{
			Cell cell = transform.parent.gameObject.GetComponent<Cell>();
			// Needs initHealth first, so HealthObjs holds an object for each point of current
			// health.
			int size = cell.getCurHealth();
			for (int i = 0; i < size; ++i)
			{
				// Steps of 360/size degrees. Example: size 7 gives steps of about 51.4 degrees.
				// Size 0 skips the loop.
				HealthObjs[i].transform.localEulerAngles = new Vector3 (0, 0, -90+360f/size*i);
				if (HealthObjs[i].transform.localScale.magnitude > origVec.magnitude) HealthObjs[i].transform.localScale = origVec;
				HealthObjs[i].rigidbody2D.GetComponent<SpringJoint2D>().connectedBody = cell.rigidbody2D;
				// Spring length grows with count: size 1 gives 0.48, size 11 gives 0.58.
				HealthObjs[i].rigidbody2D.GetComponent<SpringJoint2D>().anchor = new Vector2(0, -((size-1)/100.0f+0.48f));
			}
			if (size == 1)
			{
				// The lone object is doubled after the cap above and pulled to the centre.
				HealthObjs[0].transform.localScale *= 2;
				HealthObjs[0].rigidbody2D.GetComponent<SpringJoint2D>().connectedBody = cell.rigidbody2D;
				HealthObjs[0].transform.localPosition = new Vector2(0,0);
				HealthObjs[0].rigidbody2D.GetComponent<SpringJoint2D>().anchor = new Vector2(0, 0);
			}
		}
	}
}
