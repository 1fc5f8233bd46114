/*
 * Controls one enemy dog attached to an iceberg. Start or SetDogState picks a type, and
 * ResetDogState sets its animation, collider, ground height and x offset from the iceberg, or
 * hides it for none. Each frame Update drifts it with the scroll, and when its x crosses a
 * per-type threshold it starts a run, a single jump, beagle poses or one cannon shot. Jumps use
 * hand-rolled gravity in FixedUpdate, which also applies the velocity and keeps the shadow beside
 * the dog. Player contact calls HitEnemyDog, and ShootOver ends a cannon shot.
 */
using UnityEngine;

public class EnemyDogScript : MonoBehaviour {
    /// <summary>
    /// Set this before Start, or change it through SetDogState, which also rebuilds the dog.
    /// </summary>
    public Globals.enemydogtype type;
    private enum enemydogstate {stand, run, jump, shoot}
    private enemydogstate state;
	private bool isGrounded = true;
	/// <summary>
	/// Ground height the dog stands on and lands at; ResetDogState replaces it per type.
	/// </summary>
	private float bottomClamp = -2.5f; 
    /// <summary>
    /// Downward acceleration in units/s², applied only while the dog is airborne.
    /// </summary>
    private float gravity = -60.0f;
    private float bottomfootposition = -3.3f;
    private Animator animator;

    Vector2 movement;

    public Transform parenticeberg;

    public AudioClip jumpsound;
    public AudioClip cannonsound;
    public GameObject cannonballPrefab;

    /// <summary>
    /// One-shot flags, so each trigger fires once per reset even though the dog stays past its
    /// threshold on later frames.
    /// </summary>
    bool hasjumped;
    bool haspointed;
    bool hashowled;

    bool hasshot;

    public Transform shadow;
    private Vector3 shadowinitialscale;
    private Vector3 shadowdoublescale;
    
    // Use this for initialization
    void Start () {
        // The scale is captured before the first reset because every reset restores the shadow to
        // it.
        shadowinitialscale = shadow.localScale;
        animator = GetComponent<Animator>();

        shadowdoublescale = shadowinitialscale;
        // Double dobermans get a shadow 4 units wide in x, keeping the original y and z.
        shadowdoublescale.x = 4.0f;

        ResetDogState();
    }

    public void SetDogState(Globals.enemydogtype t){
        type = t;
        ResetDogState();
    }

    /// <summary>
    /// Restores every per-use flag and rebuilds the dog for the current type, so a reused dog can
    /// fire its triggers again.
    /// </summary>
    void ResetDogState(){
        shadow.localScale = shadowinitialscale;
        // The starting drift is half the scroll speed, in the scroll direction.
        movement = new Vector2(Globals.scrollspeed.x * Globals.scrolldirection.x * 0.5f, 0.0f);

        hasjumped = false;
        hasshot = false;
        haspointed = false;
        hashowled = false;

        shadow.renderer.enabled = true;
        BoxCollider2D collider2d = GetComponent<BoxCollider2D>();
        // Default hitbox; only the double doberman widens it, to 0.75.
        collider2d.size = new Vector2(0.3f, 0.2f);

        // The none type hides sprite, shadow and collider and parks the dog at the iceberg's x.
        if(type == Globals.enemydogtype.none){
            shadow.renderer.enabled = false;
            renderer.enabled = false;
            collider2D.enabled = false;
            state = enemydogstate.stand;
            transform.localPosition = new Vector3(parenticeberg.localPosition.x, transform.localPosition.y, transform.localPosition.z);
        }else if(type == Globals.enemydogtype.beagle){
            renderer.enabled = true;
            collider2D.enabled = true;
            animator.Play("beagle", 0, 0.0f);
            state = enemydogstate.stand;
            
            // Dobermans and beagles stand at -2.25, or -2.1 with xboxsize; bulldogs use -2.5 or
            // -2.3, and the cannon dog uses -2.5 or -2.4.
            bottomClamp = -2.25f;
            if(Globals.xboxsize){
                bottomClamp = -2.1f;
            }
            transform.localPosition = new Vector3(parenticeberg.localPosition.x, bottomClamp, transform.localPosition.z);
            
        }else if(type == Globals.enemydogtype.doberman){
            renderer.enabled = true;
            collider2D.enabled = true;
            animator.Play("doberman", 0, 0.0f);
            state = enemydogstate.stand;
            
            bottomClamp = -2.25f;
            if(Globals.xboxsize){
                bottomClamp = -2.1f;
            }
            transform.localPosition = new Vector3(parenticeberg.localPosition.x, bottomClamp, transform.localPosition.z);
            
        }else if(type == Globals.enemydogtype.runningdoberman){
            renderer.enabled = true;
            collider2D.enabled = true;
            animator.Play("doberman", 0, 0.0f);
            state = enemydogstate.stand;
            
            bottomClamp = -2.25f;
            if(Globals.xboxsize){
                bottomClamp = -2.1f;
            }
            // Runners start 3 units to the right of the iceberg's x.
            transform.localPosition = new Vector3(parenticeberg.localPosition.x+3.0f, bottomClamp, transform.localPosition.z);
        }else if(type == Globals.enemydogtype.doubledoberman){
            renderer.enabled = true;
            collider2D.enabled = true;
            collider2d.size = new Vector2(0.75f, 0.2f);
            shadow.localScale = shadowdoublescale;
            animator.Play("dobermandouble", 0, 0.0f);
            state = enemydogstate.stand;
            
            bottomClamp = -2.25f;
            if(Globals.xboxsize){
                bottomClamp = -2.1f;
            }
            transform.localPosition = new Vector3(parenticeberg.localPosition.x+3.0f, bottomClamp, transform.localPosition.z);
        }else if(type == Globals.enemydogtype.bulldog){
            renderer.enabled = true;
            collider2D.enabled = true;
            animator.Play("bulldogb", 0, 0.0f);
            state = enemydogstate.stand;
            
            bottomClamp = -2.5f;
            if(Globals.xboxsize){
                bottomClamp = -2.3f;
            }
            transform.localPosition = new Vector3(parenticeberg.localPosition.x, bottomClamp, transform.localPosition.z);
        }else if(type == Globals.enemydogtype.bulldoghighjump){
            renderer.enabled = true;
            collider2D.enabled = true;
            animator.Play("bulldogb", 0, 0.0f);
            state = enemydogstate.stand;
            
            bottomClamp = -2.5f;
            if(Globals.xboxsize){
                bottomClamp = -2.3f;
            }
            transform.localPosition = new Vector3(parenticeberg.localPosition.x + 1.0f, bottomClamp, transform.localPosition.z);
        }else if(type == Globals.enemydogtype.bulldoglowjump){
            renderer.enabled = true;
            collider2D.enabled = true;
            animator.Play("bulldog", 0, 0.0f);
            state = enemydogstate.stand;
            
            bottomClamp = -2.5f;
            if(Globals.xboxsize){
                bottomClamp = -2.3f;
            }
            transform.localPosition = new Vector3(parenticeberg.localPosition.x, bottomClamp, transform.localPosition.z);
        }else if(type == Globals.enemydogtype.cannondog){
            renderer.enabled = true;
            collider2D.enabled = true;
            animator.Play("cannondog", 0, 0.0f);
            state = enemydogstate.stand;
            
            bottomClamp = -2.5f;
            if(Globals.xboxsize){
                bottomClamp = -2.4f;
            }
            transform.localPosition = new Vector3(parenticeberg.localPosition.x + 0.5f, bottomClamp, transform.localPosition.z);
        }
    }
	
	// Update is called once per frame
	void Update () {
        // Standing dogs re-read the scroll speed every frame, so speed changes carry over to them.
        if(state == enemydogstate.stand){
            movement = new Vector2(Globals.scrollspeed.x * Globals.scrolldirection.x * 0.5f, 0.0f);
            if(type == Globals.enemydogtype.runningdoberman){
                // Once x drops below 10, both running types switch to their run animation and a
                // drift of 0.68 of the scroll speed.
                if(transform.localPosition.x < 10.0f){
                    animator.Play("dobermanrun", 0, 0.0f);
                    state = enemydogstate.run;
                }
            }
            if(type == Globals.enemydogtype.doubledoberman){
                if(transform.localPosition.x < 10.0f){
                    animator.Play("dobermandoublerun", 0, 0.0f);
                    state = enemydogstate.run;
                }
            }
            if(type == Globals.enemydogtype.bulldog){
                // Thresholds and launch values differ by bulldog type. This one leaves at x -0.5
                // with vertical speed 25, rising about 5.2 units in 0.42 s under gravity -60.
                if(!hasjumped && transform.localPosition.x <= -0.5f){
                    isGrounded = false;
                    hasjumped = true;
                    animator.Play("bulldogbjump", 0, 0.0f);
                    state = enemydogstate.jump;
                    if(Globals.audioOn){
                        AudioSource.PlayClipAtPoint(jumpsound, transform.position);
                    }
                    movement = new Vector2(Globals.scrollspeed.x * Globals.scrolldirection.x * 1.0f, 0.0f);
                    movement.y = 25.0f;
                }
            }
            if(type == Globals.enemydogtype.bulldoghighjump){
                // This one leaves earlier, at x 0.5, with 27 up: about 6.1 units of rise over 0.45
                // s, with horizontal speed 0.85 of scroll.
                if(!hasjumped && transform.localPosition.x <= 0.5f){
                    isGrounded = false;
                    hasjumped = true;
                    animator.Play("bulldogbjump", 0, 0.0f);
                    state = enemydogstate.jump;
                    if(Globals.audioOn){
                        AudioSource.PlayClipAtPoint(jumpsound, transform.position);
                    }
                    movement = new Vector2(Globals.scrollspeed.x * Globals.scrolldirection.x * 0.85f, 0.0f);
                    movement.y = 27.0f;
                }
            }
            if(type == Globals.enemydogtype.bulldoglowjump){
                if(!hasjumped && transform.localPosition.x <= -1.0f){
                    isGrounded = false;
                    hasjumped = true;
                    animator.Play("bulldogjump", 0, 0.0f);
                    state = enemydogstate.jump;
                    if(Globals.audioOn){
                        AudioSource.PlayClipAtPoint(jumpsound, transform.position);
                    }
                    // A short hop: 10 up peaks near 0.83 units after about 0.17 s, while 4 is
                    // added to the scroll speed before the direction is applied.
                    movement = new Vector2((Globals.scrollspeed.x+4.0f) * Globals.scrolldirection.x, 0.0f);
                    movement.y = 10.0f;
                }
            }
            if(type == Globals.enemydogtype.beagle){
                // The beagle never leaves the stand state; it points at x 4 and howls at x -2,
                // each only once.
                if(!haspointed && transform.localPosition.x <= 4.0f){
                    haspointed = true;
                    animator.Play("beaglepoint", 0, 0.0f);
                }
                if(!hashowled && transform.localPosition.x <= -2.0f){
                    hashowled = true;
                    animator.Play("beaglehowl", 0, 0.0f);
                }
            }
            if(type == Globals.enemydogtype.cannondog){
                if(!hasshot && transform.localPosition.x <= 5.0f){
                    hasshot = true;
                    animator.Play("cannondogshoot", 0, 0.0f);
                    // The ball spawns at a fixed world position, not one relative to the dog.
                    Instantiate(cannonballPrefab, new Vector3(2.0f, -2.1f, 7.0f), Quaternion.identity);   
                    Camera.main.GetComponent<SScamera>().startShake();
                    if(Globals.audioOn){
                        AudioSource.PlayClipAtPoint(cannonsound, transform.position);
                    }
                    // In the shoot state the dog slows to 0.35 of scroll until ShootOver returns
                    // it to stand; hasshot stays set, so it never fires twice.
                    state = enemydogstate.shoot;
                }
            }
        }else if(state == enemydogstate.run){ 
            movement = new Vector2(Globals.scrollspeed.x * Globals.scrolldirection.x * 0.68f, 0.0f);
        }else if(state == enemydogstate.jump){

        }else if(state == enemydogstate.shoot){
            movement = new Vector2(Globals.scrollspeed.x * Globals.scrolldirection.x * 0.35f, 0.0f);
        }
	}
	
	/// <summary>
	/// While jumping, Update leaves movement alone, so the launch x speed holds for the whole jump
	/// and only y changes here; Time.deltaTime reads the fixed step inside FixedUpdate.
	/// </summary>
	void FixedUpdate(){
		if(!isGrounded){
            movement.y += gravity * Time.deltaTime;
		    // Predicts the next step's height so a landing is caught before the dog would sink
		    // below the ground.
		    float ypos = movement.y * Time.deltaTime + transform.localPosition.y;
		    if (transform.localPosition.y < bottomClamp || ypos < bottomClamp) {
			    // Requiring downward speed lets a dog at or under the ground still rise on takeoff
			    // instead of being snapped back.
			    if (movement.y < 0.0f) {
				    transform.localPosition = new Vector3 (transform.localPosition.x,
				                                           bottomClamp,
				                                           transform.localPosition.z);

				    isGrounded = true;
                    movement.y = 0.0f;
                    // Each bulldog lands back on its own standing pose.
                    if(type == Globals.enemydogtype.bulldoghighjump || type == Globals.enemydogtype.bulldog){
                        animator.Play("bulldogb", 0, 0.0f);
                    }
                    if(type == Globals.enemydogtype.bulldoglowjump){
                        animator.Play("bulldog", 0, 0.0f);
                    }
                    state = enemydogstate.stand;
			    }
		    }
		}

        // Applied every step in all states, so Update's horizontal choice and the jump's y both
        // reach the rigidbody.
        rigidbody2D.velocity = movement;
        // The shadow follows only in x, 0.3 to the right, and keeps its own height while the dog
        // is in the air.
        shadow.localPosition = new Vector3(transform.localPosition.x + 0.3f, shadow.localPosition.y, shadow.localPosition.z);
	}

    void OnTriggerEnter2D(Collider2D collider){
        PlayerController player = collider.gameObject.GetComponent<PlayerController>();
        if(player != null){
            player.HitEnemyDog();
        }
    }

    /// <summary>
    /// Returns the cannon dog to its idle animation and to the stand state's 0.5 drift.
    /// </summary>
    public void ShootOver(){
        animator.Play("cannondog", 0, 0.0f);
        state = enemydogstate.stand;
    }
}
