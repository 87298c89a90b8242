using UnityEngine;

/// <summary>
/// Currently does nothing each frame.
/// </summary>
public class GlobalKeyboard : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
	
	}
}
