using UnityEngine;
using NLevelGeneration;

// Wins the level; sits on the LevelManager
public class trigger_win : MonoBehaviour
{
	public void temp()
	{
		GetComponent<LevelTransition>().FadeOut(() =>
		{
			Application.LoadLevel(0);
		});
	}
}
