using UnityEngine;

/// <summary>
/// Moves a progress marker along the background's width as the player closes the gap to the
/// washboat.
/// </summary>
public class TrackScript : MonoBehaviour {
	public Transform washboat;
	public Transform player;
	public Transform bg;
	
	public Transform pos;
	
	Vector3 washboatinitialpos;
	
	float tracklength;
	
	void Start () {
		// The Start gap is the full track length, so this assumes the washboat begins ahead of the
		// player.
		tracklength = washboat.localPosition.x - player.localPosition.x;
		
	}
	
	void Update () {
		if(washboat.localPosition.x > player.localPosition.x){
			float washboatdist = washboat.localPosition.x - player.localPosition.x;
			float distancecovered = tracklength - washboatdist;
			// With a starting gap of 100 and a current gap of 25, the marker sits three quarters
			// of the way across.
			float prctofpath = distancecovered / tracklength;
			
			// Starts from the background's left edge, measured as its centre minus half its
			// renderer width.
			float newx = bg.localPosition.x - ((bg.renderer.bounds).size.x*0.5f) + ((bg.renderer.bounds).size.x*prctofpath);
			pos.localPosition = new Vector3(newx, pos.localPosition.y, pos.localPosition.z);
		}
		else{
			// Once the player reaches or passes the washboat, the marker stays at the right edge.
			float newx = bg.localPosition.x + ((bg.renderer.bounds).size.x*0.5f);
			pos.localPosition = new Vector3(newx, pos.localPosition.y, pos.localPosition.z);
		}
	}
}
