/*
 * Sends a vulture across the screen in repeated passes once StartVultures is called. After a
 * random delay it flies at a scroll-based speed until world x -17, then snaps back to local x 17.
 * It then either schedules another pass or goes idle if StopVultures was requested. Contact with
 * the player calls HitEnemyVulture.
 */
using UnityEngine;

public class VultureScript : MonoBehaviour {
    private Animator animator;
    private enum vulturestate {waittoflyin, flyin, none}
    public bool isLow;
    private vulturestate state = vulturestate.none;
    private float waittimer = 4.0f;
    private bool stop;
    private float startposflyinx = 17.0f;
    private float stopposflyinx = -17.0f;
    Vector2 vulturemovement;

    // Use this for initialization
    void Start () {
        vulturemovement = new Vector2(0.0f, 0.0f);
    }
    
    // Update is called once per frame
    void Update () {
        if(state == vulturestate.waittoflyin){
            waittimer -= Time.deltaTime;
            if(waittimer < 0.0f){
                // Speed is 0.65 of the scroll speed capped at 20, signed by scrolldirection.x; a
                // scroll speed of 20 gives 13, and 40 gives 26, capped to 20.
                vulturemovement.x = Mathf.Min(Globals.scrollspeed.x * 0.65f, 20.0f) * Globals.scrolldirection.x;
                
                state = vulturestate.flyin;
            }
        }else if(state == vulturestate.flyin){
            if(transform.position.x <= stopposflyinx){
                transform.localPosition = new Vector3(startposflyinx, transform.localPosition.y, transform.localPosition.z);
                vulturemovement.x = 0.0f;
                // StopVultures takes effect only here, at the end of a pass.
                if(stop){
                    state = vulturestate.none;
                    stop = false;
                }else{
                    state = vulturestate.waittoflyin;
                }
                if(Globals.GameMode == Globals.gamemode.arcade){
                    waittimer = Random.Range(2.0f, 4.0f);
                }else{
                    waittimer = Random.Range(4.0f, 7.0f);
                }
            }
        }
    }

    void FixedUpdate () {
        rigidbody2D.velocity = vulturemovement;
    }
    
    public void StartVultures(){
        waittimer = Random.Range(0.0f, 5.0f);
        state = vulturestate.waittoflyin;
    }
    
    public void StopVultures(){
        stop = true;
    }
    
	/// <summary>
	/// Pushes the next pass 3–5 s out; during a pass it only sets the timer, which the next wait
	/// then overwrites.
	/// </summary>
	public void DalmationBoatAhead(){
        waittimer = Random.Range(3.0f, 5.0f);
	}
	
	void OnTriggerEnter2D(Collider2D collider){
        PlayerController player = collider.gameObject.GetComponent<PlayerController>();
        if(player != null){
            player.HitEnemyVulture();
        }
    }
}
