/*
 * Fades the AudioSource volume linearly from 0 to 1 over fadeInSeconds, in steps of a tenth of a
 * second. With 10 seconds it sets 101 volumes, i/100.
 */
using UnityEngine;
using System.Collections;

public class SoundFadeIn : MonoBehaviour {
	[SerializeField]
	private float fadeInSeconds = 10f;

	IEnumerator Start () {
		float resolution = 10f;
		int i = 0;
		while (i <= resolution * fadeInSeconds) {
			gameObject.GetComponent<AudioSource>().volume = i / (resolution * fadeInSeconds);
			yield return new WaitForSeconds(1f / resolution);
			i++;
		}
	}
}
