using UnityEngine;
using System.Collections;

namespace NPickup
{
	// Pickup object that holds one item as its child
	public class Pickup : MonoBehaviour
	{
		private NItem.Item item;

		// Found in Awake so a freshly instantiated pickup can be set up at once
		void Awake()
		{
			item = GetComponentInChildren<NItem.Item>();
		}

		public NItem.Item getItem()
		{
			return item;
		}

		public void setItemVal(int v)
		{
			item.setValue(v);
		}

		public void flash(Color from, Color to, float seconds)
		{
			StartCoroutine(lerpColor(from, to, seconds));
		}

		IEnumerator lerpColor(Color from, Color to, float seconds)
		{
			SpriteRenderer pickupSprite = GetComponent<SpriteRenderer>();
			int numSteps = 40;

			for (int i = 0; i < numSteps; i++)
			{
				pickupSprite.color = Color.Lerp(from, to, i / (float) numSteps);
				yield return new WaitForSeconds(seconds / numSteps);
			}
			pickupSprite.color = to;
		}
	}
}
