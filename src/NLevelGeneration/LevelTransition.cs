using UnityEngine;
using System.Collections;
using NMenu;

namespace NLevelGeneration
{
	/// <summary>
	/// Fades the level's start and end messages in and out on the GUIText, and at the end covers
	/// the screen by fading in the GUITexture.
	/// </summary>
	public class LevelTransition : TransitionText
	{
		private const int fadeSteps = 20;

		IEnumerator Start()
		{
			return showMessages(startMessages, startWaitTimes);
		}

		public void FadeOut(callbackFunc callback)
		{
			StartCoroutine(endLevel(callback));
		}

		IEnumerator endLevel(callbackFunc callback)
		{
			IEnumerator messages = showMessages(endMessages, endWaitTimes);
			while (messages.MoveNext())
			{
				yield return messages.Current;
			}

			for (int s = 1; s <= fadeSteps; s++)
			{
				yield return new WaitForSeconds(fadeTime / fadeSteps);
				guiTexture.color = withAlpha(guiTexture.color, s / (float) fadeSteps);
			}
			callback();
		}

		// Each message: wait, fade in, wait again, fade out
		IEnumerator showMessages(string[] messages, float[] waitTimes)
		{
			for (int i = 0; i < messages.Length; i++)
			{
				guiText.text = messages[i];
				guiText.color = withAlpha(guiText.color, 0);
				yield return new WaitForSeconds(waitTimes[i]);
				for (int s = 1; s <= fadeSteps; s++)
				{
					yield return new WaitForSeconds(fadeTime / fadeSteps);
					guiText.color = withAlpha(guiText.color, s / (float) fadeSteps);
				}

				yield return new WaitForSeconds(waitTimes[i]);
				for (int s = 1; s <= fadeSteps; s++)
				{
					yield return new WaitForSeconds(fadeTime / fadeSteps);
					guiText.color = withAlpha(guiText.color, 1 - s / (float) fadeSteps);
				}
			}
		}

		static Color withAlpha(Color c, float alpha)
		{
			return new Color(c.r, c.g, c.b, alpha);
		}
	}
}
