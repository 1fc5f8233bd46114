using UnityEngine;

public class TimeScript : MonoBehaviour {
	public TextMesh time;
	
	void Start () {
		time.text = "TIME" + "\n" + "0" + ":" + "00" + "." + "00";
	}
	
	void Update () {
		// Despite the names, this is whole minutes and the seconds within the minute; 75.42 s
		// shows as 1:15.42.
		int seconds = Mathf.FloorToInt(Globals.timeran) / 60;
		int secondsTens = Mathf.FloorToInt(Globals.timeran) % 60;
		int centiseconds = Mathf.FloorToInt(Globals.timeran*100)%100;
		
		time.text = "TIME" + "\n" + seconds + ":" + secondsTens.ToString("00") + "." + centiseconds.ToString("00");
	}
}
