using UnityEngine;

public class health_representation : MonoBehaviour {

	public static Sprite[] white_blood_cell_health;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	/// <summary>
	/// Fills the shared sprite array when the object wakes.
	/// </summary>
	void Awake ()
	{
		white_blood_cell_health = Resources.LoadAll<Sprite> ("Sprites/white-blood-cell-health");
	}
	
}
