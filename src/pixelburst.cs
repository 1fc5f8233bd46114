using UnityEngine;

public class pixelburst : MonoBehaviour {

	private Vector2 movement;
	
	float fadeValue;
	
	//life of burst
	float fadeouttimer = 2.0f;
	
	// Use this for initialization
	void Start () {
		// Drifts left at 3 units/s through physics.
		movement = new Vector2(-3.0f, 0.0f);
	}
	
	// Update is called once per frame
	void Update () {
		
		if (fadeouttimer > 0.0f) {
			fadeouttimer -= Time.deltaTime;
			// Alpha is timer/4, so it fades from 0.5 to 0 over the 2 s life before being
			// destroyed.
			fadeValue = Mathf.Max(0.0f, fadeouttimer/4.0f);
			
			renderer.material.color = new Color(1f,1f,1f,fadeValue);
			
			
		} else {
			Destroy(gameObject);
		}
		
	}
	
	void FixedUpdate () {
		rigidbody2D.velocity = movement;	
	}
}
