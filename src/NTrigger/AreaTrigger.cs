using UnityEngine;

namespace NTrigger
{
	// Area that wakes its cells while the player is inside
	public class AreaTrigger : MonoBehaviour
	{
		[SerializeField] NCell.Cell[] cells;

		public void triggerAction()
		{
			foreach (NCell.Cell cell in cells)
			{
				cell.activate();
			}
		}

		public void triggerExitAction()
		{
			foreach (NCell.Cell cell in cells)
			{
				cell.deactivate();
			}
		}
	}
}
