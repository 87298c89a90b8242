using UnityEngine;

public class health_representation : MonoBehaviour {

	public static Sprite[] white_blood_cell_health;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	/// <summary>
	/// Runs once, the first time the class is used, and fills the shared sprite array.
	/// </summary>
	static health_representation ()
	{
		white_blood_cell_health = Resources.LoadAll<Sprite> ("Sprites/white-blood-cell-health");
	}
	
}
