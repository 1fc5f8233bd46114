/*
 * Moves a projectile at 1.1 times the current scroll velocity and applies that velocity to its
 * rigidbody each physics step. It destroys itself once local x drops below -20 and reports player
 * contact through HitEnemyBullet.
 */
using UnityEngine;

public class CannonBallScript : MonoBehaviour {
	Vector2 movement;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.localPosition.x < -20.0f) {
			Destroy (gameObject);
		}
		movement = new Vector2(Globals.scrollspeed.x * Globals.scrolldirection.x * 1.1f, 0.0f);
	}
	
	void FixedUpdate () {
		rigidbody2D.velocity = movement;
	}

    void OnTriggerEnter2D(Collider2D collider){
        PlayerController player = collider.gameObject.GetComponent<PlayerController>();
        if(player != null){
            player.HitEnemyBullet();
        }
    }
}
