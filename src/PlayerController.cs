/*
 * Runs the player character as a per-frame state machine. Update reads playerstate and the shared
 * Globals game state, applies its own gravity to movementVector in airborne states, and snaps
 * position to fixed clamp heights on landing. FixedUpdate then copies movementVector onto the
 * rigidbody. Input arrives through Jump and ButtonUp, and hazards through Eagled, Sturgeoned and
 * the HitEnemy methods; these only change state, timers and Globals, and the next Update acts on
 * the change. In race mode a hit or a fall into water stuns the player and slows
 * Globals.scrollspeed; in other modes it clears isAlive.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	
    // Reference to the player's state.
    private playerstate state;

    /// <summary>
    /// deadinwater, restingatend and restinginboat have empty branches in Update. They change only
    /// when a method such as Jump sets another state.
    /// </summary>
    private enum playerstate : int
    {
        run = 0,
        jump = 1,
        eagled = 2,
        sturgeoned = 3, 
        falling = 4,
        sliding = 5,
        slidingtoend = 6,
        deadonice = 7,
        deadinwater = 8,
		restingatend = 9,
        jumpingintoboat = 10,
        restinginboat = 11
    }

    // PixelBurst.
    public GameObject pixelburstPrefab;
    private float pixelbursttimer = 0.1f;

    // flags for jumping and button down.
    private bool jump = false;
    /// <summary>
    /// Counts jumps since the last landing. Jump starts a new one only while this is below 2, which
    /// gives a double jump. Landing, riding the sturgeon, a hit, and a race-mode fall into water
    /// reset it to 0. Leaving the eagle sets it to 1, so one more jump remains.
    /// </summary>
    private int currentjumps = 0;
    /// <summary>
    /// Set at the end of any Jump call that passes the early returns, and cleared by ButtonUp. If
    /// it is held on landing the player slides, and releasing it ends the slide.
    /// </summary>
    private bool buttondown = false;
    public bool isAlive = true;
    public bool isStunned = false;
    /// <summary>
    /// Set when a race stun ends. The next Jump call consumes it and turns on Globals.invincible
    /// for 2 seconds.
    /// </summary>
    private bool nextJumpMakesInvincible = false;
    /// <summary>
    /// Seconds until the next 0.5 speed-up while running. After each step it is reset to
    /// maxspeedchangetime.
    /// </summary>
    private float speeduptimer = 1f;
    /// <summary>
    /// Seconds until the next 0.5 slowdown. Sliding and the stun countdown in HandleStun both use
    /// it.
    /// </summary>
    private float slowdowntimer = 1f;
    /// <summary>
    /// Interval between speed steps, chosen from scroll speed: 0.5 s below 17, 0.75 s below 23, 1 s
    /// below 28. At 28 or more it keeps its last value.
    /// </summary>
    private float maxspeedchangetime = 0.5f;

    /// <summary>
    /// SetStun sets this to 10. Ten steps of 0.5 can take up to 5 off scroll speed per stun, never
    /// below Globals.minspeed.
    /// </summary>
    private int stunslowincrements = 9;
    private float stuntimer = 0f;

    /// <summary>
    /// True from a race-mode fall into water until the next jump starts descending. While true,
    /// Jump may start below bottomnojumpClamp, the first jump gets 6 extra lift, and HitEnemy calls
    /// are ignored.
    /// </summary>
    private bool waitingtojumpoutofwater = false;

    public Transform TapToJump;

    // The current 2D vector of the player.
    private Vector2 movementVector= new Vector2(0, 0);

    // Reference to the sprite's animator.
    private Animator animator;

    /// <summary>
    /// Added to movementVector.y by hand in Update for the airborne states, scaled by
    /// Time.deltaTime.
    /// </summary>
    private float gravity = -60f;

	// Define clamps for certain states.
	private float bottomClamp = -2.25f;
    private float bottomdeadClamp = -4.5f;
    private float bottomshadowClamp = -3f;
    private float bottomnojumpClamp = -3.5f;
    private float eagleClamp = 4;
    private float sturgeonClamp = -2.95f;
    private float boatclamp = 1.2f;

    public AudioClip jumpsound;
    public AudioClip eagledropsound;
    public AudioClip deadinwatersound;
    public AudioClip eaglesound;
    public AudioClip sturgeonsound;
    public AudioClip enemyhitsound;
    public AudioClip jumpinboatsound;
    private GameObject[] gameObjs;

    public GameObject Eagle;
    public GameObject Sturgeon;

    // Handle the colors for invincible.
    private int colortype = 0;
    private float colortimer = 0.1f;
    /// <summary>
    /// Start reassigns all five colors, so these initial values apply only until Start runs.
    /// </summary>
    private Color whitecolor = new Color(255, 255, 255, 1);
    private Color redcolor = new Color(255, 0, 0, 1);
    private Color orangecolor = new Color(255, 106, 0, 1);
    private Color pinkcolor = new Color(255, 0, 110, 1);
    private Color purplecolor = new Color(178, 0, 255, 1);
    private SpriteRenderer spriterenderer;

    public Transform powerupcontainer;
    public TextMesh poweruptext;
    /// <summary>
    /// Seconds left to show the power-up text. HandlePowerupText hides the text when this reaches
    /// 0.
    /// </summary>
    private float poweruptimer = 0f;

    public Transform iceshadow;

    private float framerate = 0f;

	// Use this for initialization
	void Start () {
        // This array is fetched once. Icebergs created or tagged later are never checked by
        // CheckIceBergCollisions.
        gameObjs = GameObject.FindGameObjectsWithTag("iceberg");
        animator = GetComponent<Animator>();

        spriterenderer = this.GetComponent<SpriteRenderer>();

        whitecolor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        redcolor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
        orangecolor = new Color(1.0f, 106.0f / 255.0f, 0.0f, 1.0f);
        pinkcolor = new Color(1.0f, 0.0f, 1.0f, 1.0f);
        purplecolor = new Color(140.0f / 255.0f, 0.0f, 1.0f, 1.0f);

            // Every animation played in this class is Globals.characteranimationPrefix followed by
            // a fixed suffix.
            animator.Play(Globals.characteranimationPrefix + "sit", 0, 0f);

        // Raises bottomClamp from -2.25 to -2, and lowers the eagle and sturgeon heights.
        if(Globals.xboxsize)
        {
            bottomClamp = -2f;
            bottomdeadClamp = -4.5f;
            eagleClamp = 3.5f;
            sturgeonClamp = -2.7f;
        }

		
	}
	
    /// <summary>
    /// Ignored unless the game is playing and the player is alive and not stunned. Leaving the
    /// eagle gives a 10 lift and restores the saved speed. Leaving the sturgeon gives a 20 lift and
    /// counts as a jump. Otherwise a ground or air jump is allowed, up to two before landing.
    /// </summary>
    public void Jump()
    {
        if (Globals.GameState != Globals.gamestate.playing)
        {
            return;
        }

        if(isAlive == false || isStunned == true)
        {
            return;
        }

        // This is consumed even when no jump follows, for example when currentjumps is already 2.
        if (nextJumpMakesInvincible == true)
        {
            nextJumpMakesInvincible = false;
            Globals.invincible = true;
            Globals.invincibletimer = 2f;    
        }
		
		if(state == playerstate.eagled)
		{
			Eagle.GetComponent<EagleScript>().EagleFlyOut();
			// Counts as one jump used, so one air jump remains.
			currentjumps = 1;
			// Undoes the race-mode slowdown that Eagled applied.
			Globals.scrollspeed.x = Globals.savedspeed;
			animator.Play(Globals.characteranimationPrefix + "soar", 0, 0f);
			state = playerstate.jump;
			movementVector.y = 10f;
			if(Globals.xboxsize == true)
            {
                movementVector.y = 8f;
            }

			if(Globals.audioOn == true)
			{
				AudioSource.PlayClipAtPoint(jumpsound,transform.position);
			}
		}

		else if(state == playerstate.sturgeoned)
		{
			
			animator.Play(Globals.characteranimationPrefix + "soar", 0, 0f);
			state = playerstate.jump;
            // Sturgeoned reset the count to 0, so this jump makes it 1.
            currentjumps += 1;
			movementVector.y = 20f;
			if(Globals.xboxsize == true)
            {
                movementVector.y = 18f;
            }

			if(Globals.audioOn == true)
			{
				AudioSource.PlayClipAtPoint(jumpsound,transform.position);
			}
            Sturgeon.GetComponent<SturgeonScript>().JumpOffSturgeon();
            // Sturgeoned hid the shadow, so it is shown again once the player is airborne.
            this.iceshadow.renderer.enabled = true;
		}
		
		else if(currentjumps < 2)
		{
			// Below the no-jump depth a jump is allowed only after a race-mode fall into water.
			// This return also skips setting buttondown.
			if(transform.localPosition.y < bottomnojumpClamp)
			{
				if(waitingtojumpoutofwater == false)
				{
					return;
				}
				
			}

			animator.Play(Globals.characteranimationPrefix + "soar", 0, 0f);
			state = playerstate.jump;
			currentjumps += 1;
            // The first jump gets 20 (18 on xboxsize), or 26 (24) when jumping out of water. A
            // second jump gets 19 (18).
            if (currentjumps == 1)
            {
                movementVector.y = 20f;
                if (Globals.xboxsize == true)
                {
                    movementVector.y = 18f;
                }


				if(waitingtojumpoutofwater == true)
				{
					movementVector.y += 6f;
				}
            }
            else
            {
                movementVector.y = 19f;
                if (Globals.xboxsize == true)
                {
                    movementVector.y = 18f;
                }
            }

			if(Globals.audioOn == true)
			{
				AudioSource.PlayClipAtPoint(jumpsound,transform.position);
			}

             this.iceshadow.renderer.enabled = true;
		}

		
		buttondown = true;
    }

    public void ButtonUp()
    {
        buttondown = false;
    }

	/// <summary>
	/// Caps downward speed at 25 and writes movementVector to the rigidbody each physics step.
	/// </summary>
	void FixedUpdate()
    {
        // Limit the falling speed.
        movementVector.y = Mathf.Max(movementVector.y, -25f);

        // Apply the vector to controll the hero.
        rigidbody2D.velocity = movementVector;
    }

    /// <summary>
    /// Does nothing if a stun is already running. Starts a 2.5 s stun with the first slowdown after
    /// 0.1 s, and resets speeduptimer to 1 s.
    /// </summary>
    void SetStun()
    {
        if (isStunned == true)
        {
            return;
        }

        isStunned = true;
        stuntimer = 2.5f;
        slowdowntimer = 0.1f;
        speeduptimer = 1f;

        stunslowincrements = 10;
    }

    /// <summary>
    /// Only race mode counts stuns down here. While a stun lasts, every 0.1 s it removes 0.5 from
    /// scroll speed, down to Globals.minspeed, for up to stunslowincrements steps. When the stun
    /// ends, the player is freed, the next jump grants invincibility, and the TapToJump prompt
    /// grows in.
    /// </summary>
    void HandleStun()
    {
        if (Globals.GameMode != Globals.gamemode.race)
        {
            return;
        }

        if (stuntimer > 0)
        {
            stuntimer -= Time.deltaTime;
            if (stuntimer <= 0)
            {
                isStunned = false;
                nextJumpMakesInvincible = true;
                TapToJump.renderer.enabled = true;
                TapToJump.GetComponent<GrowAndShrink>().StartEffect();
            }

            else
            {
                // Example: ten steps take a speed of 20 down to 15, unless minspeed is higher.
                if (slowdowntimer > 0 && stunslowincrements > 0)
                {
                    slowdowntimer -= Time.deltaTime;
                    if (slowdowntimer <= 0)
                    {
                        stunslowincrements -= 1;
                        float newspeed = Mathf.Max(Globals.minspeed, Globals.scrollspeed.x - 0.5f);
                        Globals.scrollspeed = new Vector2(newspeed, Globals.scrollspeed.y);

                        slowdowntimer = 0.1f;
                    }

                }
            }
        }
    }

    /// <summary>
    /// Update calls this every frame once the level is over. The first call picks a lift from the
    /// current state and switches to jumpingintoboat, and later calls return at once. Unlike Jump,
    /// it ignores isAlive, stuns and the jump count.
    /// </summary>
    void JumpIntoBoat()
    {
        if (state == playerstate.jumpingintoboat)
        {
            return;
        }

        if (state == playerstate.eagled)
        {
            Eagle.GetComponent<EagleScript>().EagleFlyOut();
            animator.Play(Globals.characteranimationPrefix + "soar", 0, 0f);
            // From the eagle the lift is 10 (8 on xboxsize).
            movementVector.y = 10f;
            if (Globals.xboxsize == true)
            {
                movementVector.y = 8f;
            }

            if (Globals.audioOn == true)
            {
                AudioSource.PlayClipAtPoint(jumpsound, transform.position);
            }
        }

        else if (state == playerstate.sturgeoned)
        {

            animator.Play(Globals.characteranimationPrefix + "soar", 0, 0f);
            // From the sturgeon the lift is 20 (24 on xboxsize).
            movementVector.y = 20f;
            if (Globals.xboxsize == true)
            {
                movementVector.y = 24f;
            }

            if (Globals.audioOn == true)
            {
                AudioSource.PlayClipAtPoint(jumpsound, transform.position);
            }
            Sturgeon.GetComponent<SturgeonScript>().JumpOffSturgeon();
            this.iceshadow.renderer.enabled = true;
        }
        else if (state == playerstate.jump)
        {
            // Already in a jump, the lift is 10 (12 on xboxsize).
            animator.Play(Globals.characteranimationPrefix + "soar", 0, 0f);
            movementVector.y = 10.0f;
            if (Globals.xboxsize == true)
            {
                movementVector.y = 12f;
            }

            if (Globals.audioOn == true)
            {
                AudioSource.PlayClipAtPoint(jumpsound, transform.position);
            }

        }
        else
        {
            // From the ground or any other state the lift is 19 (22 on xboxsize).
            animator.Play(Globals.characteranimationPrefix + "soar", 0, 0f);
            movementVector.y = 19f;
            if (Globals.xboxsize == true)
            {
                movementVector.y = 22f;
            }

            if (Globals.audioOn == true)
            {
                AudioSource.PlayClipAtPoint(jumpsound, transform.position);
            }

            this.iceshadow.renderer.enabled = true;
        }

        // Setting this last lets the guard at the top stop repeat calls on later frames.
        state = playerstate.jumpingintoboat;

    }

	// Update is called once per frame
	void Update () {

        // These timers run every frame, whatever the state or game state.
        HandleInvincible();
        HandlePowerupText();
        HandleStun();
        

        framerate = 1.0f / Time.deltaTime;

        // This runs before the state dispatch, so the jumpingintoboat branch below handles the new
        // state in the same frame.
        if(Globals.GameState == Globals.gamestate.levelover)
        {
            JumpIntoBoat();
        }
		
		 // Determine the player state and act accordingly.
        if (state == playerstate.run)
        {
			
			// At race end, running becomes a slide to the finish, then a rest once the game state
			// reaches raceoverwait.
			if(Globals.GameState == Globals.gamestate.raceoverslowing)
			{
				state = playerstate.slidingtoend;
				animator.Play(Globals.characteranimationPrefix + "slide", 0, 0f);

			}
			
			if(Globals.GameState == Globals.gamestate.raceoverwait)
			{
				
				state = playerstate.restingatend;
				animator.Play(Globals.characteranimationPrefix + "sit", 0, 0f);
			}
			
			
			// Gap checks and speed-ups below need the game to be playing.
			if(Globals.GameState != Globals.gamestate.playing)
			{
					return;
			}
			
			// With no iceberg underneath, the player falls. The speed-up below still runs this
			// frame.
			if(CheckIceBergCollisions() == false)
			{
				state = playerstate.falling;
			}

            if (speeduptimer > 0)
            {
                speeduptimer -= Time.deltaTime;
                if (speeduptimer <= 0)
                {
                    // Each expiry adds 0.5, up to Globals.maxspeed. For example, 16.5 becomes 17.
                    float newspeed = Mathf.Min(Globals.maxspeed, Globals.scrollspeed.x + 0.5f);

                   

                    Globals.scrollspeed = new Vector2(newspeed, Globals.scrollspeed.y);

                    if (Globals.maxspeedsofarthislevel < newspeed)
                    {
                        Globals.maxspeedsofarthislevel = newspeed;
                    }

                    
                    if (Globals.GameMode != Globals.gamemode.race)
                    {
                        // Outside race mode the speed floor rises to halfway between
                        // minspeedthislevel and the best speed so far. For example, 10 and 20 give
                        // a floor of 15.
                        Globals.minspeed = Globals.minspeedthislevel + ((Globals.maxspeedsofarthislevel - Globals.minspeedthislevel) * 0.5f);
                    }


					// The timer takes the interval chosen after the previous step. For example,
					// reaching 17 keeps 0.5 now and switches to 0.75 for the next step.
					speeduptimer = maxspeedchangetime;
                    if (Globals.scrollspeed.x < 17)
                    {
                        maxspeedchangetime = 0.5f;
                    }
                    else if (Globals.scrollspeed.x < 23)
                    {
                        maxspeedchangetime = 0.75f;
                    }
                    else if (Globals.scrollspeed.x < 28)
                    {
                        maxspeedchangetime = 1f;
                    }
                }
            }

            // A hit while running goes to deadonice. In race mode that state returns to run once
            // the stun ends.
            if (isAlive == false || isStunned == true)
            {
                state = playerstate.deadonice;
            }
		}
		
		// PLAYER IS JUMPING STATE
		else if (state == playerstate.jump)
        {
			movementVector.y += gravity * Time.deltaTime;
			// newy predicts the position one frame ahead, so landing is caught before the player
			// passes bottomClamp.
			float newy = (movementVector.y * Time.deltaTime) + transform.localPosition.y;

			if(waitingtojumpoutofwater == true)
			{
				// Once the jump out of water starts descending, the normal hit and jump rules
				// apply again.
				if(movementVector.y < 0)
				{
					waitingtojumpoutofwater = false;
				}
			}

            // Remove tap to jump.
            if (TapToJump != null)
            {
                // The prompt is shrunk as well as hidden, so a later GrowAndShrink effect starts
                // from small.
                TapToJump.localScale = new Vector3(0.01f, 0.01f, 1f);
                TapToJump.renderer.enabled = false;
            }

				// If we are on the ground.
				if(transform.localPosition.y < bottomClamp ||
				   newy < bottomClamp)
				{
					
					// Only if we are moving down.
					if(movementVector.y < 0)
					{
						// We made it to the ground, but is there a gap?
						if(CheckIceBergCollisions() == false)
						{
							// A descent onto a gap turns into a fall instead of a landing.
							state = playerstate.falling;
						}
                        else if(isAlive == false || isStunned == true)
                        {
                            state = playerstate.deadonice;
                        }
						else
						{
							// Snaps exactly to bottomClamp. The deadonice branch relies on this
							// exact value.
							transform.localPosition = new Vector3(transform.localPosition.x, bottomClamp, transform.localPosition.z);
							state = playerstate.run;

					
							animator.Play(Globals.characteranimationPrefix + "run", 0, 0f);


							currentjumps = 0;
							movementVector.y = 0;

                            // Holding the button when landing goes straight into a slide.
                            if (buttondown == true)
                            {
                                animator.Play(Globals.characteranimationPrefix + "slide", 0, 0f);
                                state = playerstate.sliding;
                            }
				
						}
					}
				}


        }
		
		else if (state == playerstate.falling)
		{
			// Apply Gravity.
			movementVector.y += gravity * Time.deltaTime;
			// The sturgeon can catch the player only while alive and not stunned.
			float newy = (movementVector.y * Time.deltaTime) + transform.localPosition.y;

			if(CheckSturgeonCollisions(newy) == true)
			{
                if (isAlive == true && isStunned == false)
                {
                    Sturgeoned();
                }
			}

            // Should we stop shadow rendering around here?
            if (transform.localPosition.y < bottomshadowClamp ||
                newy < bottomshadowClamp)
            {
               
                // The shadow hides once the player sinks below the ice surface.
                this.iceshadow.renderer.enabled = false;
            }

			// Need to see if we died in the water.
			if(transform.localPosition.y < bottomdeadClamp ||
			   newy < bottomdeadClamp)
			{
				// At water level, race mode stuns the player and waits for a jump out. Other modes
				// end the run.
				transform.localPosition = new Vector3(transform.localPosition.x, bottomdeadClamp, transform.localPosition.z);

                if (Globals.audioOn == true)
                {
                    AudioSource.PlayClipAtPoint(deadinwatersound, transform.position);
                }

				if (Globals.GameMode == Globals.gamemode.race)
				{
					waitingtojumpoutofwater = true;
                    currentjumps = 0;
					SetStun();
				}
				else
				{
					isAlive = false;
				}
				
				state = playerstate.deadinwater;

				animator.Play(Globals.characteranimationPrefix + "swim", 0, 0f);

				Camera.main.GetComponent<SScamera>().startShake();

				movementVector.y = 0;
			}
		}

		else if (state == playerstate.eagled)
        {
			// just sit below the screen.
			transform.localPosition = new Vector3(transform.localPosition.x, eagleClamp, transform.localPosition.z);
			// Held at eagleClamp with no vertical speed until EagleScript reports the fly-out.
			movementVector.y = 0;
			// get out of eagled state.
            if(Eagle.GetComponent<EagleScript>().IsEagleFlyOut() == true )
			{
				Globals.scrollspeed.x = Globals.savedspeed;
				if(Globals.audioOn == true)
				{
					AudioSource.PlayClipAtPoint(eagledropsound,transform.position);
				}
				
				state = playerstate.jump;
				// A small upward nudge of 2; after that, the jump branch applies gravity.
				movementVector.y = 2;
				// Counts as one jump, so one air jump remains.
				currentjumps = 1;
			}

            // A hit, a stun, or race end switches to jump directly, without the fly-out handling
            // above.
            if(isAlive == false || isStunned == true || Globals.GameState == Globals.gamestate.raceoverslowing ||
            Globals.GameState == Globals.gamestate.raceover)
            {
                state = playerstate.jump;
            }

			// as long as we stay eagled, we're good!
		}
		
		else if (state == playerstate.sturgeoned)
        {
			// The player falls again when the sturgeon is gone or a hit lands.
			if(Sturgeon.GetComponent<SturgeonScript>().SturgeonGone() == true)
			{
                state = playerstate.falling;
			}
            if (isAlive == false || isStunned == true)
            {
                state = playerstate.falling;
            }

        }

        else if (state == playerstate.sliding)
        {
			
			// slidingtoend keeps the slide animation already playing.
			if(Globals.GameState == Globals.gamestate.raceoverslowing)
			{
				state = playerstate.slidingtoend;
			}
			
			if(Globals.GameState == Globals.gamestate.raceoverwait)
			{
				state = playerstate.restingatend;
				animator.Play(Globals.characteranimationPrefix + "sit", 0, 0f);
			}
			
			// Releasing the button returns to running. The return skips the rest of Update this
			// frame.
			if (buttondown == false)
            {
                state = playerstate.run;
                animator.Play(Globals.characteranimationPrefix + "run", 0, 0f);
                return;
            }

            else
            {

				if(CheckIceBergCollisions() == false)
				{
					state = playerstate.falling;
				}

                if (slowdowntimer > 0)
                {
                    slowdowntimer -= Time.deltaTime;
                    if (slowdowntimer <= 0)
                    {
                        // Each expiry removes 0.5, down to Globals.minspeed. The interval update
                        // matches the running speed-up.
                        float newspeed = Mathf.Max(Globals.minspeed, Globals.scrollspeed.x - 0.5f);

                            Globals.scrollspeed = new Vector2(newspeed, Globals.scrollspeed.y);

                            slowdowntimer = maxspeedchangetime;
                            if (Globals.scrollspeed.x < 17)
                            {
                                maxspeedchangetime = 0.5f;
                            }
                            else if (Globals.scrollspeed.x < 23)
                            {
                                maxspeedchangetime = 0.75f;
                            }
                            else if (Globals.scrollspeed.x < 28)
                            {
                                maxspeedchangetime = 1f;
                            }

                    }
                   

                }

				
            }

            if (isAlive == false || isStunned == true)
            {
                state = playerstate.deadonice;
            }
        }
        else if (state == playerstate.deadonice)
        {
			// A player hit in the air keeps falling under gravity until snapped to bottomClamp.
			// The exact comparison works because landing assigns bottomClamp itself.
			if(transform.localPosition.y != bottomClamp)
			{
				movementVector.y += gravity * Time.deltaTime;
				float newy = (movementVector.y * Time.deltaTime) + transform.localPosition.y;

				if(transform.localPosition.y < bottomClamp ||
				   newy < bottomClamp)
				{
					if(movementVector.y < 0)
					{
		
						transform.localPosition = new Vector3(transform.localPosition.x, bottomClamp, transform.localPosition.z);
						movementVector.y = 0;
					}
				}
			}
			
			if(CheckIceBergCollisions() == false)
			{
				state = playerstate.falling;
			}

            // In race mode running resumes as soon as the stun ends. In other modes only a gap
            // below leaves this state here.
            if (Globals.GameMode == Globals.gamemode.race && isStunned == false)
            {
                state = playerstate.run;
                animator.Play(Globals.characteranimationPrefix + "run", 0, 0f);
            }

        }
		else if (state == playerstate.deadinwater)
        {
        }
		
		else if (state == playerstate.slidingtoend)
        {
			
			if(Globals.GameState == Globals.gamestate.raceoverwait)
			{
				state = playerstate.restingatend;
				animator.Play(Globals.characteranimationPrefix + "sit", 0, 0f);
			}
			
		}
		
		else if (state == playerstate.restingatend)
        {
        }

        else if (state == playerstate.jumpingintoboat)
        {
            // Landing happens at boatclamp while descending: it adds 1000 to the score and plays
            // the sit animation.
            movementVector.y += gravity * Time.deltaTime;
            float newy = (movementVector.y * Time.deltaTime) + transform.localPosition.y;

            // If we are on the ground.
            if (transform.localPosition.y < boatclamp ||
               newy < boatclamp)
            {

                // Only if we are moving down.
                if (movementVector.y < 0)
                {
                        transform.localPosition = new Vector3(transform.localPosition.x, boatclamp, transform.localPosition.z);
						
						Globals.arcadescore += 1000;
                        state = playerstate.restinginboat;
						
						if(Globals.audioOn == true)
						{
							AudioSource.PlayClipAtPoint(jumpinboatsound,transform.position);
						}

                        animator.Play(Globals.characteranimationPrefix + "sit", 0, 0f);

                        movementVector.y = 0;

                        this.iceshadow.renderer.enabled = false;

                        // The next game state also stops Update calling JumpIntoBoat.
                        Globals.GameState = Globals.gamestate.leveloverleaving;
                }
            }


           
        }
        else if (state == playerstate.restinginboat)
        {
        }
	}

    /// <summary>
    /// While Globals.invincible is set, the tint changes every 0.1 s through red, pink, orange and
    /// purple, wrapping after 4. When invincibility ends, colortype 0 marks the reset, so white is
    /// applied only once.
    /// </summary>
    void HandleInvincible()
    {
        if (Globals.invincible == true)
        {
            // Handle blinking.
            if (colortimer > 0)
            {
                colortimer -= Time.deltaTime;
            }
            else
            {
                // Handle the color change.
                colortype += 1;
                if (colortype > 4)
                {
                    colortype = 1;
                }

				if(colortype == 1)
				{
					spriterenderer.color = redcolor;
				}
				if(colortype == 2)
				{
					spriterenderer.color = pinkcolor;
				}
				if(colortype == 3)
				{
					spriterenderer.color = orangecolor;
				}
				if(colortype == 4)
				{
					spriterenderer.color = purplecolor;
				}
				
                colortimer = 0.1f;
            }
        }
        else
        {
            if (colortype != 0)
            {
                colortype = 0;
                spriterenderer.color = whitecolor;
            }

        }
    }

    /// <summary>
    /// Restarts the label from scale 0.1 with GrowAndShrink and keeps the text visible for 1.5 s. A
    /// new call during that time restarts the countdown.
    /// </summary>
    public void ShowSpeed()
    {
        powerupcontainer.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
        poweruptext.text = "SPEED";
        poweruptext.renderer.enabled = true;
        powerupcontainer.GetComponent<GrowAndShrink>().StartEffect();
        poweruptimer = 1.5f;
    }

    /// <summary>
    /// Same as ShowSpeed but with the invincible label.
    /// </summary>
    public void ShowInvincible()
    {
        powerupcontainer.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
        poweruptext.text = "INVINCIBLE";
        poweruptext.renderer.enabled = true;
        powerupcontainer.GetComponent<GrowAndShrink>().StartEffect();
        poweruptimer = 1.5f;
    }

    /// <summary>
    /// Hides the text on the frame the countdown crosses 0. After that it does nothing until a Show
    /// call sets the timer again.
    /// </summary>
    void HandlePowerupText()
    {
         if (poweruptimer > 0)
         {
             poweruptimer -= Time.deltaTime;
             if (poweruptimer <= 0)
             {
                 poweruptext.renderer.enabled = false;
             }
         }
    }	


	/// <summary>
	/// This is an x-only overlap test around local x. The hero counts as ±0.2 of its rendered width
	/// and each iceberg as ±0.5 of its width. For example, a hero at 0 with width 1 spans -0.2 to
	/// 0.2, and an iceberg at 0.6 with width 1 spans 0.1 to 1.1, so they overlap. An empty array
	/// means no ground.
	/// </summary>
	bool CheckIceBergCollisions()
	{
		
		float herowidthshare = 0.2f;
		float icebergwidthshare = 0.5f;
		
		// The first overlapping iceberg in array order decides the result.
		foreach (GameObject gameObj in gameObjs)
		{
			// See if we are atop an iceberg.
			   if(transform.localPosition.x - renderer.bounds.size.x * herowidthshare < gameObj.transform.localPosition.x + gameObj.renderer.bounds.size.x * icebergwidthshare &&
			   transform.localPosition.x + renderer.bounds.size.x * herowidthshare > gameObj.transform.localPosition.x - gameObj.renderer.bounds.size.x * icebergwidthshare)
			
			{
				
				// An isDalamation iceberg counts as no ground, even if another iceberg also
				// overlaps.
				if(gameObj.GetComponent<IcebergScript>().isDalamation == true)
				{
					return false;
				}
				
				
				return true;
				
			}
			
		}
		
		return false;
	}
	
	/// <summary>
	/// The x window is asymmetric: from 0.27 of the sturgeon's width behind its x to 0.31 ahead.
	/// For example, position 5 and width 2 give 4.46 to 5.62. The predicted y must also be at or
	/// below sturgeonClamp, with the player not rising.
	/// </summary>
	bool CheckSturgeonCollisions(float potentialy)
	{
		
		if (transform.localPosition.x < Sturgeon.transform.localPosition.x + Sturgeon.renderer.bounds.size.x * 0.31f) 
		{
			if (transform.localPosition.x > Sturgeon.transform.localPosition.x - Sturgeon.renderer.bounds.size.x * 0.27f &&
			   potentialy <= sturgeonClamp)
			{
				
				if(movementVector.y > 0)
				{
				 	return false; 
				}
				
				return true;

			}
		}
		
		
		return false;
	}
	
	/// <summary>
	/// Ignored if the player is already eagled. Adds 250 to the score and saves scroll speed for
	/// the release. In race mode it also cuts speed by 2, not below minspeed. The eagled branch of
	/// Update then holds the player in place.
	/// </summary>
	public void Eagled()
	{
		if(state == playerstate.eagled)
		{
			return;
		}
		
		state = playerstate.eagled;
		Globals.arcadescore += 250f;
		
		Globals.savedspeed = Globals.scrollspeed.x;
        if(Globals.GameMode == Globals.gamemode.race)
        {
            Globals.scrollspeed.x = Mathf.Max(Globals.scrollspeed.x - 2f, Globals.minspeed);
        }

		if(Globals.audioOn == true)
		{
			AudioSource.PlayClipAtPoint(eaglesound,transform.position);
		}
	}
	
	/// <summary>
	/// Sets the player at riding height and resets jumps, so the jump off counts as the first. Then
	/// notifies SturgeonScript, adds 250 to the score and hides the shadow.
	/// </summary>
	public void Sturgeoned()
	{

		if (state == playerstate.sturgeoned)
		{
			return;
		}

		// Need to jump on his back.
		transform.localPosition = new Vector3(transform.localPosition.x, sturgeonClamp, transform.localPosition.z);
		
        state = playerstate.sturgeoned;
		animator.Play(Globals.characteranimationPrefix + "sit", 0, 0f);
		currentjumps = 0;
		movementVector.y = 0;

		Sturgeon.GetComponent<SturgeonScript>().LandOnSturgeon();
		
		if(Globals.audioOn == true)
		{
			AudioSource.PlayClipAtPoint(sturgeonsound,transform.position);
		}
		
		Globals.arcadescore += 250f;

        this.iceshadow.renderer.enabled = false;
	}

    /// <summary>
    /// Ignored in the water, dead, boat and sturgeon states, when already down, stunned or just out
    /// of the water, and while invincible. Otherwise it shakes the camera, then ends the run
    /// outside race mode or stuns the player in race mode. Update's branches react to the change
    /// afterwards.
    /// </summary>
    public void HitEnemyDog()
    {
        if (state == playerstate.deadinwater ||
            state == playerstate.deadonice ||
            state == playerstate.jumpingintoboat ||
            state == playerstate.restinginboat ||
            state == playerstate.sturgeoned)
        {
            return;
        }

        if (isAlive == false || isStunned == true ||
            waitingtojumpoutofwater == true)
        {
            return;
        }

        if (Globals.invincible == true)
        {
            return;
        }


        Camera.main.GetComponent<SScamera>().startShake();

        if(Globals.GameMode != Globals.gamemode.race)
        {
        isAlive = false;
        }
        else
        {
            SetStun();
        }

        animator.Play(Globals.characteranimationPrefix + "down", 0, 0f);

        if (Globals.audioOn == true)
        {
            AudioSource.PlayClipAtPoint(enemyhitsound, transform.position);
        }

        // Zeroing y speed makes a hit in the air drop from rest.
        currentjumps = 0;
        movementVector.y = 0;
    }

    /// <summary>
    /// Same as HitEnemyDog, except it also hits a player riding the sturgeon. Update then turns
    /// that state into falling.
    /// </summary>
    public void HitEnemyVulture()
    {
        if (state == playerstate.deadinwater ||
            state == playerstate.deadonice ||
            state == playerstate.jumpingintoboat ||
            state == playerstate.restinginboat)
        {
            return;
        }

        if (isAlive == false || isStunned == true ||
            waitingtojumpoutofwater == true)
        {
            return;
        }

        if (Globals.invincible == true)
        {
            return;
        }


        Camera.main.GetComponent<SScamera>().startShake();

        if (Globals.GameMode != Globals.gamemode.race)
        {
            isAlive = false;
        }
        else
        {
            SetStun();
        }

        animator.Play(Globals.characteranimationPrefix + "down", 0, 0f);

        if (Globals.audioOn == true)
        {
            AudioSource.PlayClipAtPoint(enemyhitsound, transform.position);
        }

        currentjumps = 0;
        movementVector.y = 0;
    }

    /// <summary>
    /// Same guards and outcome as HitEnemyDog.
    /// </summary>
    public void HitEnemyBullet()
    {
        if (state == playerstate.deadinwater ||
                    state == playerstate.deadonice ||
                    state == playerstate.jumpingintoboat ||
                    state == playerstate.restinginboat ||
                    state == playerstate.sturgeoned)
        {
            return;
        }

        if (isAlive == false || isStunned == true ||
            waitingtojumpoutofwater == true)
        {
            return;
        }

        if (Globals.invincible == true)
        {
            return;
        }


        Camera.main.GetComponent<SScamera>().startShake();

        if (Globals.GameMode != Globals.gamemode.race)
        {
            isAlive = false;
        }
        else
        {
            SetStun();
        }

        animator.Play(Globals.characteranimationPrefix + "down", 0, 0f);

        if (Globals.audioOn == true)
        {
            AudioSource.PlayClipAtPoint(enemyhitsound, transform.position);
        }

        currentjumps = 0;
        movementVector.y = 0;
    }
}
