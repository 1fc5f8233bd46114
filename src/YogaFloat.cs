/*
 * Floats an object up and down in local space between bottomy and topy at 0.75 units per second.
 * It starts downward and reverses whenever the clamped y lands exactly on a limit.
 */
using UnityEngine;

public class YogaFloat : MonoBehaviour {
	
	public float topy;
	public float bottomy;
	bool movingdown = true;
	
	float movespeed = 0.75f;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (movingdown) {
			Vector3 pos = this.transform.localPosition;
			pos.y = Mathf.Max(bottomy, pos.y - movespeed*Time.deltaTime);
			this.transform.localPosition = pos;
			if (pos.y == bottomy) movingdown = false;
			
		} else {
			Vector3 pos = this.transform.localPosition;
			pos.y = Mathf.Min(topy, pos.y + movespeed*Time.deltaTime);
			this.transform.localPosition = pos;
			if (pos.y == topy) movingdown = true;
		}
		
	}
}
