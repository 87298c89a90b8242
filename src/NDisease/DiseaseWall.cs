using UnityEngine;
using NNonPlayerCell;

namespace NDisease
{
	// Wall segment that infects the non-player cells that hit it hard enough
	public class DiseaseWall : MonoBehaviour
	{
		public int cureVal;
		public float minVelocity = 10f;

		void OnCollisionEnter2D(Collision2D c)
		{
			NonPlayerCell cell = c.gameObject.GetComponent<NonPlayerCell>();
			if (cell && c.relativeVelocity.magnitude >= minVelocity)
			{
				cell.infectCell(cureVal, false);
			}
		}
	}
}
