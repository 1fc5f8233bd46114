/*
 * Shows Globals.distanceran with one decimal under a DISTANCE heading, redrawing only when the
 * value differs from the last shown.
 */
using UnityEngine;

public class DistanceScript : MonoBehaviour {
	public TextMesh distance;
	
	private float distanceshown;

	void Start () {
		distance.text = "DISTANCE" + "\n" + "0" + " m";
	}
	
	void Update () {
		if(Globals.distanceran != distanceshown){
			distanceshown = Globals.distanceran;
			distance.text = "DISTANCE" + "\n" + Globals.distanceran.ToString("0.0") + "m";
		}
	}
}
