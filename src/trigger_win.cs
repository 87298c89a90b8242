using UnityEngine;
using NLevelGeneration;

// Wins the level; sits on the LevelManager
public class trigger_win : MonoBehaviour
{
	// Win checking for a virus made from an infected cell: it counts down like any counted enemy
	public void checkWin()
	{
		GetComponent<eliminate_disease_win>().countDown();
	}

	public void win()
	{
		GetComponent<LevelTransition>().FadeOut(() =>
		{
			Application.LoadLevel(0);
		});
	}
}
