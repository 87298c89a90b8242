using UnityEngine;
using System.Collections;

// Wall segment that launches whatever hits it and springs back into place
public class SpringyWall : MonoBehaviour
{
	public float pullbackAmount;
	public float launchSpeed;
	public GameObject springifier;

	private Vector3 origPos;

	void Start()
	{
		origPos = transform.localPosition;
	}

	void OnCollisionEnter2D(Collision2D c)
	{
		if (c.rigidbody != null)
		{
			Vector2 away = ((Vector2)c.gameObject.transform.position - (Vector2)transform.position).normalized;
			c.rigidbody.velocity = launchSpeed * away;
			// The segment gives way, opposite to the launch
			transform.position -= (Vector3)(pullbackAmount * away);
			StopAllCoroutines();
			StartCoroutine(springBack(0.2f));
		}
	}

	IEnumerator springBack(float seconds)
	{
		Vector3 pulledPos = transform.localPosition;
		Vector3 distVec = origPos - pulledPos;
		int numSteps = 10;

		// The last step lands exactly on the original position
		for (int i = 1; i < numSteps+1; i++)
		{
			yield return new WaitForSeconds(seconds / numSteps);
			transform.localPosition = pulledPos + distVec * (i / (float) numSteps);
		}
	}
}
