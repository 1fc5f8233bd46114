/*
 * Moves a snowflake down and left while Globals.snowing is set. A flake already falling finishes
 * its drop after snowing stops.
 */
using UnityEngine;

public class SnowScript : MonoBehaviour {
	
	public Transform snowbelow;
	private bool falling = false;
	private float xmultiplier = 2;
	
	// Use this for initialization
	void Start () {
		xmultiplier = Random.Range(1.75f, 2.75f);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Globals.snowing == true || falling == true)
		{
		if(Globals.snowing == true) falling = true;
		Vector3 newposition = transform.localPosition;
		
		
		newposition.x -= Time.deltaTime * xmultiplier;
		newposition.y -= Time.deltaTime * 3f;
		
		// Below -4 the flake respawns above snowbelow with a new random x and drift speed, and
		// keeps falling only if snowing continues.
		if(newposition.y <= -4f)
		{
			if(Globals.snowing == true)
			{
				falling = true;
			}
			else
			{
				falling = false;
			}
			
			newposition.x = Random.Range(-0.5f,8f);
			newposition.y = snowbelow.localPosition.y + snowbelow.renderer.bounds.size.y;
			xmultiplier = Random.Range(1.75f, 2.75f);
		}
		
		transform.localPosition = newposition;
		}
	}
	
	public void StartSnowing()
	{
		
	}
}
