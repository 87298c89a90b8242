using UnityEngine;

// Wall segment that hurts and pushes away the cells that hit it
public class SpikyWall : MonoBehaviour
{
	public int damage;
	public float knockback;
	public WallSpikifier parentScript;

	void OnCollisionEnter2D(Collision2D c)
	{
		NCell.Cell cell = c.gameObject.GetComponent<NCell.Cell>();
		if (cell)
		{
			cell.doNormalDamageSet(damage);
			Vector2 away = ((Vector2)cell.transform.position - (Vector2)transform.position).normalized;
			c.rigidbody.AddForce(knockback * away);
		}
	}
}
