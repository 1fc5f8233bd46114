/*
 * Loops a sturgeon across the water. After a wait it swims right at 3 units/s until world x 20,
 * then jumps back to local x -19 and waits again. LandOnSturgeon parks it for 3–5 s, after which
 * it plays its rise animation and sits in swimout until DoneSwimmingOut returns it to the left
 * edge. JumpOffSturgeon sends a parked sturgeon on its way instead. SturgeonGone and
 * SendOutSturgeon let other code check and hurry the cycle, and FixedUpdate applies the chosen
 * velocity.
 */
using UnityEngine;

public class SturgeonScript : MonoBehaviour {
    private enum sturgeonstate {waittoswimright, swimright, sturgeoned, swimout}
    private sturgeonstate state;
    private Animator animator;
    Vector2 sturgeonmovement;

    private float waittimer = 3.0f;
    private float swimleftmax = -19.0f;
	private float swimrightmax = 20.0f;
    // Use this for initialization
    void Start () {
        sturgeonmovement = new Vector2(0f, 0f);
        animator = GetComponent<Animator>();
    }
    
    // Update is called once per frame
    void Update () {
        if(Globals.GameState == Globals.gamestate.prestart){
            return;
        }
        if(state == sturgeonstate.waittoswimright){
            waittimer -= Time.deltaTime;
            if(waittimer < 0.0f){
                sturgeonmovement.x = 3.0f;
                
                state = sturgeonstate.swimright;
            }
        }else if(state == sturgeonstate.swimright){
            if(transform.position.x >= swimrightmax){
                transform.localPosition = new Vector3(swimleftmax, transform.localPosition.y, transform.localPosition.z);
                state = sturgeonstate.waittoswimright;
                waittimer = Random.Range(4.0f, 6.0f);
            }
        }else if(state == sturgeonstate.sturgeoned){
            waittimer -= Time.deltaTime;
            sturgeonmovement.x = 0.0f;
            if(waittimer < 0.0f){
                // Once the race is over or slowing, the sturgeon stays parked and rechecks every
                // 20 s instead of rising.
                if(Globals.GameState == Globals.gamestate.raceoverslowing || Globals.GameState == Globals.gamestate.raceover){
                    waittimer = 20.0f;
                    return;
                }
                state = sturgeonstate.swimout;
                animator.Play("sturgeonrise", 0, 0.0f);
            }
        }else if(state == sturgeonstate.swimout){
            
        }
    }
    
    public void DoneSwimmingOut(){
        transform.localPosition = new Vector3(swimleftmax, transform.localPosition.y, transform.localPosition.z);
        state = sturgeonstate.waittoswimright;
        animator.Play("sturgeon", 0, 0.0f);
        waittimer = Random.Range(4.0f, 7.0f);
    }
    
    public void JumpOffSturgeon(){
        if(state == sturgeonstate.sturgeoned){
            sturgeonmovement.x = 3.0f;
            state = sturgeonstate.swimright;
        }
    }
    
    public void LandOnSturgeon(){
        // Ignoring repeat landings keeps the hover timer from restarting while the sturgeon is
        // already parked.
        if(state == sturgeonstate.sturgeoned){
            return;
        }
        sturgeonmovement.x = 0.0f;
        state = sturgeonstate.sturgeoned;
        waittimer = Random.Range(3.0f, 5.0f);
    }

    /// <summary>
    /// True only while waiting off screen; a parked or rising sturgeon counts as present.
    /// </summary>
    public bool SturgeonGone(){
        if(state == sturgeonstate.waittoswimright){
            return true;
        }
        return false;
    }

    public void SendOutSturgeon(){
        if(state == sturgeonstate.waittoswimright){
            sturgeonmovement.x = 3.0f;
            state = sturgeonstate.swimright;
        }else if(state == sturgeonstate.swimright){
            
        }else if(state == sturgeonstate.sturgeoned){
            // A parked sturgeon gets a fresh 3–4 s before rising.
            waittimer = Random.Range(3.0f, 4.0f);
        }else if(state == sturgeonstate.swimout){
            
        }
    }

    void FixedUpdate () {
        rigidbody2D.velocity = sturgeonmovement;
    }
}
