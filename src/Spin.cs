using UnityEngine;

public class Spin : MonoBehaviour {

	public int spinamount = -1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Not scaled by deltaTime, so the spin rate follows the frame rate.
		transform.Rotate( Vector3.forward *spinamount);
		
	}
}
