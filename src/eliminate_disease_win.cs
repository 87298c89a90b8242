using UnityEngine;
using System.Collections;
using NCell;
using NNonPlayerCell;
using NVirus;

// Wins the level once every diseased cell and virus is cured or destroyed
public class eliminate_disease_win : MonoBehaviour
{
	private int enemyCount;

	IEnumerator Start()
	{
		// Hostile cells only get their disease in their own Start
		yield return new WaitForEndOfFrame();
		foreach (NonPlayerCell npCell in FindObjectsOfType<NonPlayerCell>())
		{
			if (npCell.getDCount() > 0)
			{
				countEnemy(npCell);
			}
		}
		foreach (Virus virus in FindObjectsOfType<Virus>())
		{
			countEnemy(virus);
		}
	}

	public void addEnemy(int n)
	{
		enemyCount += n;
	}

	public void countDown()
	{
		enemyCount--;
		if (enemyCount == 0)
		{
			GetComponent<trigger_win>().win();
		}
	}

	// The enemy counts down once, on whichever of cure or destruction comes first
	void countEnemy(Cell enemy)
	{
		enemyCount++;
		bool gone = false;
		Cell.triggerdeli once = delegate()
		{
			if (gone)
			{
				return;
			}
			gone = true;
			countDown();
		};
		enemy.onCure += once;
		enemy.onDestroy += once;
	}
}
