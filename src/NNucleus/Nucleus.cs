using UnityEngine;
using NCell;

namespace NNucleus
{
	/// <summary>
	/// Nucleus that draws the cell's health as "Health" objects spread in a ring.
	/// </summary>
	public class Nucleus : NOrganelle.Organelle
	{
		protected GameObject[] HealthObjs;

		public virtual void initHealth()
		{
			Cell cell = transform.parent.gameObject.GetComponent<Cell>();
			// Sized by max health but filled only up to current health.
			HealthObjs = new GameObject[cell.getMaxHealth()];
			for (int i = 0; i < cell.getCurHealth(); ++i)
			{
				HealthObjs[i] = Instantiate(Resources.Load("Health")) as GameObject;
				HealthObjs[i].transform.parent = this.transform;
				HealthObjs[i].transform.localPosition = new Vector2(0,0);
			}
			adjustHealthObjs();
			this.transform.localPosition = new Vector2(0,0);
		}

		// Spreads the health objects equal distances apart around the nucleus
		public virtual void adjustHealthObjs()
		{
			Cell cell = transform.parent.gameObject.GetComponent<Cell>();
			int size = cell.getCurHealth();
			for (int i = 0; i < size; ++i)
			{
				HealthObjs[i].transform.localEulerAngles = new Vector3 (0, 0, -90+360f/size*i);
				SpringJoint2D spring = HealthObjs[i].GetComponent<SpringJoint2D>();
				spring.connectedBody = cell.rigidbody2D;
				spring.anchor = new Vector2(0, -((size-1)/100.0f+0.48f));
			}
		}

		// Called after health dropped, so the lost objects sit just past current health
		public void removeHealthObj(int i)
		{
			int slot = transform.parent.gameObject.GetComponent<Cell>().getCurHealth() + i;
			Destroy(HealthObjs[slot]);
			HealthObjs[slot] = null;
		}

		// Called after health rose, so the new objects fill the slots just below current health
		public void addHealthObj(int i)
		{
			int slot = transform.parent.gameObject.GetComponent<Cell>().getCurHealth() - 1 - i;
			GameObject live = System.Array.Find(HealthObjs, obj => obj != null);
			HealthObjs[slot] = Instantiate(live) as GameObject;
			HealthObjs[slot].transform.parent = this.transform;
			HealthObjs[slot].transform.localPosition = new Vector2(0,0);
			HealthObjs[slot].transform.localScale = live.transform.localScale;
		}
	}
}
