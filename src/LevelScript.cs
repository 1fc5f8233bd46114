using UnityEngine;

/// <summary>
/// Sets the level label once at start; it is not refreshed later.
/// </summary>
public class LevelScript : MonoBehaviour {
	public TextMesh level;
	
	void Start () {
		level.text = "LEVEL " + Globals.arcadelevelactual;
	}
	
	void Update () {
		
	}
}
