/*
 * Runs an eagle through a timed four-state loop. After a wait it flies right at 5 units/s to its
 * stop x and hovers for 3–5 s with its trigger enabled, then flies left at -5 units/s to x -16.5
 * and waits 4–7 s before repeating. Update only chooses the velocity and state, and FixedUpdate
 * pushes that velocity into the rigidbody. Other scripts can force a fly-out, hurry it in at 9
 * units/s, or ask whether it is leaving. Touching the player while it hovers hands the player to
 * Eagled.
 */
using UnityEngine;

public class EagleScript : MonoBehaviour {
    private enum eaglestate {waittoflyin, flyin, waittoflyout, flyout}
    private eaglestate state;
    private Animator animator;
    Vector2 eaglemovement;

    private float waittimer = 3.0f;
    private float stopposflyinx = -6.0f;
    private float stopposflyoutx = -16.5f;
    // Use this for initialization
    void Start () {
		// With xboxsize set, the hover point moves slightly left, to -5.85.
		if(Globals.xboxsize){
			stopposflyinx = -5.85f;
		}
        eaglemovement = new Vector2(0f, 0f);
        animator = GetComponent<Animator>();
    }
    
    // Update is called once per frame
    void Update () {
        // Nothing moves or counts down before the game starts, so the first 3 s wait only begins
        // after that.
        if(Globals.GameState == Globals.gamestate.prestart){
            return;
        }
        if(state == eaglestate.waittoflyin){
            waittimer -= Time.deltaTime;
            if(waittimer < 0.0f){
                eaglemovement.x = 5.0f;
                
                state = eaglestate.flyin;
            }
        }else if(state == eaglestate.flyin){
            if(transform.position.x >= stopposflyinx){
                eaglemovement.x = 0.0f;
                state = eaglestate.waittoflyout;
                waittimer = Random.Range(3.0f, 5.0f);
                // The trigger is live only while hovering, and OnTriggerEnter2D also checks the
                // state, so any contact in flight is ignored.
                collider2D.enabled = true;
            }
        }else if(state == eaglestate.waittoflyout){
            waittimer -= Time.deltaTime;
            if(waittimer < 0.0f){
                eaglemovement.x = -5.0f;
                state = eaglestate.flyout;
                collider2D.enabled = false;
            }
        }else if(state == eaglestate.flyout){
            if(transform.position.x <= stopposflyoutx){
                eaglemovement.x = 0.0f;
                state = eaglestate.waittoflyin;
                waittimer = Random.Range(4.0f, 7.0f);
            }
        }
    }
    
    public void EagleFlyOut(){
        collider2D.enabled = false;
        eaglemovement.x = -5.0f;
        state = eaglestate.flyout;
        animator.Play("eagle", 0, 0.0f);
    }
    
    public void SendOutEagle(){
        if(state == eaglestate.waittoflyin){
            eaglemovement.x = 9.0f;
            state = eaglestate.flyin;
        }else if(state == eaglestate.flyin){
            eaglemovement.x = 9.0f;
        }else if(state == eaglestate.waittoflyout){
            // A hovering eagle isn't moved; its remaining hover is reset to 4–5 s, which can
            // lengthen or shorten it.
            waittimer = Random.Range(4.0f, 5.0f);
        }else if(state == eaglestate.flyout){
            eaglemovement.x = 9.0f;
            state = eaglestate.flyin;
        }
    }
    
    public bool IsEagleFlyOut(){
        if(state == eaglestate.flyout){
            return true;
        }
        return false;
    }

    void FixedUpdate () {
        rigidbody2D.velocity = eaglemovement;
    }
    
    void OnTriggerEnter2D(Collider2D collider){
        if(state != eaglestate.waittoflyout){
            return;
        }
        PlayerController player = collider.gameObject.GetComponent<PlayerController>();
        if(player != null){
            animator.Play("eaglecarry", 0, 0.0f);
            waittimer = Random.Range(3.0f, 4.0f);
            player.Eagled();
        }
    }
}
