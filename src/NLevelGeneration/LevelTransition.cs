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
		private delegate void alphaSetter(float alpha);
		private bool ending;

		IEnumerator Start()
		{
			return showMessages(startMessages, startWaitTimes);
		}

		// Runs the end sequence once, and ends the start messages if they still run
		public void FadeOut(callbackFunc callback)
		{
			if (ending)
			{
				return;
			}
			ending = true;
			StopAllCoroutines();
			StartCoroutine(endLevel(callback));
		}

		IEnumerator endLevel(callbackFunc callback)
		{
			IEnumerator messages = showMessages(endMessages, endWaitTimes);
			while (messages.MoveNext())
			{
				yield return messages.Current;
			}

			IEnumerator cover = fade(setCoverAlpha, true);
			while (cover.MoveNext())
			{
				yield return cover.Current;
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
				foreach (bool fadeIn in new[] { true, false })
				{
					yield return new WaitForSeconds(waitTimes[i]);
					IEnumerator textFade = fade(setTextAlpha, fadeIn);
					while (textFade.MoveNext())
					{
						yield return textFade.Current;
					}
				}
			}
		}

		// Sets the alpha each frame by the time that has passed, and ends on the frame nearest fadeTime
		IEnumerator fade(alphaSetter setAlpha, bool fadeIn)
		{
			float start = Time.time;
			while (Time.time - start < fadeTime - Time.deltaTime / 2)
			{
				yield return null;
				float part = (Time.time - start) / fadeTime;
				setAlpha(fadeIn ? part : 1 - part);
			}
			setAlpha(fadeIn ? 1 : 0);
		}

		void setTextAlpha(float alpha)
		{
			guiText.color = withAlpha(guiText.color, alpha);
		}

		void setCoverAlpha(float alpha)
		{
			guiTexture.color = withAlpha(guiTexture.color, alpha);
		}

		static Color withAlpha(Color c, float alpha)
		{
			return new Color(c.r, c.g, c.b, alpha);
		}
	}
}
