/*
 * Shakes the camera around the position it had at Start. A strong shake lasts 1 second and a
 * weaker one lasts 0.6 seconds, and their random offsets shrink as their timers run down.
 */
using UnityEngine;

public class SScamera : MonoBehaviour 
{	
	private Vector3 setPosition;
	
	private float shaketimer;
	private float littleshaketimer;
	
	private float maxshaketimer = 1.0f;
	private float maxlittleshaketimer = 0.6f;
	
	void Start () {
		setPosition = transform.position;
	}
	
	void Update () {
		
		// Rebuilding from setPosition each frame keeps the offsets from adding up, and it
		// overrides any other movement of this transform.
		Vector3 tempposition = setPosition;
		
		if (shaketimer > 0.0f) {
			// A running strong shake cancels any weak shake.
			littleshaketimer = 0.0f;
			
			shaketimer = shaketimer - Time.deltaTime;
			// The offset range scales with the time left; at 0.5 s remaining it is up to 0.125
			// each way.
			tempposition.x = tempposition.x + Random.Range(shaketimer * -0.25f, shaketimer * 0.25f);
			tempposition.y = tempposition.y + Random.Range(shaketimer * -0.25f, shaketimer * 0.25f);	
		}
		
		
		if (littleshaketimer > 0.0f) {
			
			littleshaketimer = littleshaketimer - Time.deltaTime;
			tempposition.x = tempposition.x + Random.Range(littleshaketimer * -0.2f, littleshaketimer * 0.2f);
			tempposition.y = tempposition.y + Random.Range(littleshaketimer * -0.2f, littleshaketimer * 0.2f);	
		}
		
		
		transform.position = tempposition;
		
	}
	
	public void startShake() {
		shaketimer = maxshaketimer;
	}
	
	public void startLittleShake() {
		littleshaketimer = maxlittleshaketimer;
	}
}
