using UnityEngine;

public class TimeScript : MonoBehaviour {
	public TextMesh time;
	
	void Start () {
		time.text = "TIME" + "\n" + "0" + ":" + "00" + "." + "00";
	}
	
	void Update () {
		// Whole minutes and the seconds within the minute; 75.42 s shows as 1:15.42.
		int minutes = Mathf.FloorToInt(Globals.timeran) / 60;
		int seconds = Mathf.FloorToInt(Globals.timeran) % 60;
		int centiseconds = Mathf.FloorToInt(Globals.timeran*100)%100;
		
		time.text = "TIME" + "\n" + minutes + ":" + seconds.ToString("00") + "." + centiseconds.ToString("00");
	}
}
