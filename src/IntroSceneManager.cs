/*
 * Runs the title screen. An Update state machine fades an opaque white overlay out, drops the 15
 * title letters one by one, brings the menu down and slides the title left, then repeats a
 * grow-and-shrink ripple over the letters every 3 seconds. Presses from Gesture are raycast into
 * the scene to mark a menu item, and the release acts on it: a mode button writes the next scenes
 * and game mode into Globals and starts a fade back to white that ends in the loading scene.
 * Meanwhile FixedUpdate scrolls looping ice and platform layers left, and Update makes dogsworth
 * jump off each platform.
 */
using UnityEngine;

public class IntroSceneManager : MonoBehaviour {

	/// <summary>
	/// A new component starts in fadein, the first value; states then advance in order up to
	/// waiting, which loops back to growandshrink, and prefadeout is entered only from a button
	/// click.
	/// </summary>
	enum introstate {
		fadein,
		start,
		letterdrop,
		slideint2b,
		growandshrink,
		waiting,
		prefadeout,
		fadeout,
	};

	public	AudioClip	menublipdownsound;
	public	AudioClip	menublipupsound;

	/// <summary>
	/// Shared by the letterdrop and growandshrink passes; each pass sets it back to 0 when it
	/// finishes, so the next pass starts at the first letter.
	/// </summary>
	private	int					letterindex=0;
	private	introstate 			state;
	private	Vector2				platformmovement;
	private	Vector2				icerearmovement;
	private	Vector2				icefrontmovement;
	/// <summary>
	/// Transform under the latest press that hit a menu item; ButtonOrTouchUp acts on it and then
	/// clears it to null.
	/// </summary>
	private Transform			thingdown;
	
	public Transform			icefront1;
	public Transform			icefront2;
	public Transform			icefront3;

	public Transform			platform1;
	public Transform			platform2;
	public Transform			platform3;
	
	public Transform			platform1jumppoint;
	public Transform			platform2jumppoint;
	public Transform			platform3jumppoint;
	
	/// <summary>
	/// Each is set when dogsworth passes that platform's jump point, so Jump fires once per pass,
	/// and is cleared when MovePlatform wraps the platform back to the right.
	/// </summary>
	private		bool			jumpedOffPlatform1;
	private		bool			jumpedOffPlatform2;
	private		bool			jumpedOffPlatform3;
	
	public Transform			icerear1;
	public Transform			icerear2;
	public Transform			icerear3;
	public Transform			icerear4;

	public Transform			dogsworth;
	public Transform			washboat;
	Animator					washboatanimator;

	public Transform[]			titleLetter = new Transform[15]; //array to hold all title letters(15).
	public Transform			menu;
	public Transform			title;
	
	public Transform			endlessbutton;
	public Transform			storybutton;
	public Transform			racebutton;
	public Transform			aboutbutton;
	
	public Transform			opaquelayer; // used to fade in and out

	float fadeValue;

	// These are state timers 
	float	letterdroptimer=0.1f;
	/// <summary>
	/// Like letterdroptimer, it first counts down its start value as a delay, then is reused as the
	/// 0.025 s gap between letters, so one 15-letter pass takes about 0.375 s.
	/// </summary>
	float	lettergrowandshrinktimer=1.0f;
	float	waitingtimer=3.0f;
	/// <summary>
	/// Drives both fades: fadein runs it from 1 to 0, then prefadeout sets it back to 1 for
	/// fadeout.
	/// </summary>
	float	fadeouttimer=1.0f;
	float	pausetimer;

	/// <summary>
	/// Latched true by a mode-button release; from then on presses and releases are ignored.
	/// </summary>
	bool	choicemade;


	void Start () {

		Application.targetFrameRate = 60;

		// get the opaquelayer initialized
		opaquelayer.renderer.material.color = new Color(1,1,1,1);
		// The overlay starts fully opaque at y 0; when the fade-in finishes it is moved to y 40,
		// and prefadeout moves it back to 0.
		opaquelayer.transform.localPosition = new Vector3(opaquelayer.transform.localPosition.x,0,opaquelayer.transform.localPosition.z);
		
		// initialize the washboat animation
		washboatanimator = washboat.GetComponent<Animator>();
		washboatanimator.Play("boatintro", 0, 0.0f);
		
		// sets initial positions of the platforms
		SetInitialPlatformPositions();
		
		// loads in previously saved data
		Globals.LoadFromPlayerPrefs();
	}

	void OnEnable() {
		Gesture.onTouchDownE += OnTouchDown;
		Gesture.onTouchUpE += OnTouchUp;
		
		Gesture.onMouse1DownE += onMouse1Down;
		Gesture.onMouse1UpE += onMouse1Up;
	}

	void OnDisable() {
		Gesture.onTouchDownE -= OnTouchDown;
      	Gesture.onTouchUpE -= OnTouchUp;
		
		Gesture.onMouse1DownE -= onMouse1Down;
      	Gesture.onMouse1UpE -= onMouse1Up;
	}
	
	void Update () {

		// The timer is checked again after the decrement so the frame on which it runs out carries
		// on normally.
		if(pausetimer > 0.0f) {
			pausetimer -= Time.deltaTime;
			if(pausetimer > 0.0f) {
				return;
			}
		}
		
		if(state == introstate.fadein) {
			if(fadeouttimer > 0.0f) {
				fadeouttimer -= Time.deltaTime;
				// Alpha follows the remaining time, e.g. 0.25 s into the fade the timer is 0.75
				// and so is the alpha.
				fadeValue = Mathf.Max(0.0f,fadeouttimer / 1.0f);
				opaquelayer.renderer.material.color = new Color(1,1,1,fadeValue);
			} else {
				state = introstate.start;
				opaquelayer.transform.localPosition = new Vector3(opaquelayer.transform.localPosition.x, 40, opaquelayer.transform.localPosition.z);
			}
		} else if(state == introstate.start) {
			state = introstate.letterdrop;
		} else if(state == introstate.letterdrop) {
			if(letterdroptimer > 0.0f) {
				letterdroptimer -= Time.deltaTime;
			} else {
				// Every 0.025 s one more letter drops; once all 15 have, the menu drops and
				// pausetimer holds the next state back for 0.75 s.
				letterdroptimer = 0.025f;
				if(letterindex < 15) {
					titleLetter[letterindex].GetComponent<MoveAndBounce>().MoveDown();
					letterindex++;
				} else {
					letterindex = 0;
					state = introstate.slideint2b;
					menu.GetComponent<MoveAndBounce>().MoveDown();
					pausetimer = 0.75f;
				}
			}
		} else if(state == introstate.slideint2b) {
			title.GetComponent<MoveAndEase>().MoveLeft();
			state = introstate.growandshrink;
		} else if(state == introstate.growandshrink) {
			if(lettergrowandshrinktimer > 0.0f) {
				lettergrowandshrinktimer -= Time.deltaTime;
			} else {
				// The gap stays at 0.025 s after this, so each later pass starts almost as soon as
				// waiting hands back.
				lettergrowandshrinktimer = 0.025f;
				if(letterindex < 15) {
					titleLetter[letterindex].GetComponent<GrowAndShrink>().StartEffect();
					letterindex++;
				} else {
					letterindex = 0;
					state = introstate.waiting;
				}
			}
		} 
		
		// This chain is separate from the one above, so a state reached there this frame, such as
		// waiting, is also processed in the same frame.
		if(state == introstate.waiting) {
			waitingtimer -= Time.deltaTime;
			if(waitingtimer <= 0.0f) {
				waitingtimer = 3.0f;
				state = introstate.growandshrink;
			}
		} else if(state == introstate.prefadeout) {
			// Resets the overlay to clear at y 0 and refills the timer, so fadeout always runs a
			// full second starting from alpha 0.
			opaquelayer.renderer.material.color = new Color(1,1,1,0);
			opaquelayer.transform.localPosition = new Vector3(opaquelayer.transform.localPosition.x, 0, opaquelayer.transform.localPosition.z);
			fadeValue = 0.0f;
			fadeouttimer = 1.0f;
			state = introstate.fadeout;
		} else if(state == introstate.fadeout) {
			if(fadeouttimer > 0.0f) {
				fadeouttimer -= Time.deltaTime;
				// Alpha rises as the timer falls, e.g. a timer of 0.25 gives alpha 0.75; once the
				// timer reaches zero the loading scene is loaded.
				fadeValue = Mathf.Max(0.0f,1 - (fadeouttimer / 1.0f));
				opaquelayer.renderer.material.color = new Color(1,1,1,fadeValue);
			} else {
				Application.LoadLevel("loadingscene");
			}
		}
		
		// Runs in every state whenever pausetimer is not holding Update back, so dogsworth keeps
		// jumping during the menu and the fades.
		CheckForJump();
		
	}

	void	OnTouchDown(Vector2 touch) {
		
		//instanciating within the scope of a function was a thing...not sure why
		Ray	ray;
		RaycastHit	hit;
	
		//drop the ray to where we felt the touch
		ray = Camera.main.ScreenPointToRay(touch);
	
		//shoot the ray out infinitely and see what happens
		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
			// Uses 3D physics, so only objects with 3D colliders can be pressed; the hit transform
			// is then matched against the menu items.
			checkCollisions(hit.collider.transform);
		}	
	
	}

	void	onMouse1Down(Vector2 mousepos) { // Mac OS X wizardry to capture mouse click via Touchscript implementation.

		//instanciating within the scope of a function was a thing...not sure why
		Ray	ray;
		RaycastHit	hit;
	
		ray = Camera.main.ScreenPointToRay(mousepos);
	
		if (Physics.Raycast(ray, out hit, Mathf.Infinity)) {
			checkCollisions(hit.collider.transform);
		}		
	
	}

	void onMouse1Down2D(Vector2 mousepos) { // testing 2d Raycasting vs plain ole Physics Raycasting.  2d isn't being used

		Vector2 touchPos;
		Vector3 worldpos;

		//check for grabbing and rotating collider objects
		worldpos = Camera.main.ScreenToWorldPoint(mousepos);
		touchPos = new Vector2(worldpos.x,worldpos.y);
		Collider2D hit = Physics2D.OverlapPoint(touchPos);
		if(hit != null) {
			checkCollisions(hit.transform);
		}
	}

	void	OnTouchUp(Vector2 touch) {
		// reset the button animation
		ButtonOrTouchUp();
	}

	void	onMouse1Up(Vector2 mousepos) {
		// reset the button animation
		ButtonOrTouchUp();
	}

	void	checkCollisions(Transform collidedTransform) {

		// Once a mode is chosen, presses are ignored. A press on one of the three mode buttons or
		// the title plays the down sound when audio is on, records it in thingdown and shrinks it;
		// presses on anything else leave thingdown unchanged.
		if(choicemade == true) {
			return;
		}

		if(collidedTransform == endlessbutton) {

			if(Globals.audioOn) {
				AudioSource.PlayClipAtPoint(menublipdownsound, transform.position);
			}

			thingdown = collidedTransform;

			endlessbutton.localScale = new Vector3(0.16f,0.16f,0.16f);
			endlessbutton.GetComponent<TextMesh>().color = new Color(0.9098039f, 0.21960784f, 0.047058824f, 1.0f);

		} else if(collidedTransform == storybutton) {

			if(Globals.audioOn) {
				AudioSource.PlayClipAtPoint(menublipdownsound, transform.position);
			}
			
			thingdown = collidedTransform;

			storybutton.localScale = new Vector3(0.16f,0.16f,0.16f);
			storybutton.GetComponent<TextMesh>().color = new Color(0.9098039f, 0.21960784f, 0.047058824f, 1.0f);


		} else if(collidedTransform == racebutton) {

			if(Globals.audioOn) {
				AudioSource.PlayClipAtPoint(menublipdownsound, transform.position);
			}
			
			thingdown = collidedTransform;

			racebutton.localScale = new Vector3(0.16f,0.16f,0.16f);
			racebutton.GetComponent<TextMesh>().color = new Color(0.9098039f, 0.21960784f, 0.047058824f, 1.0f);
			

	
		} else if(collidedTransform == title) {
			
			if(Globals.audioOn) {
				AudioSource.PlayClipAtPoint(menublipdownsound, transform.position);
			}
			
			thingdown = collidedTransform;

			title.localScale = new Vector3(0.08f,0.08f,0.08f);

		}
	}

	/// <summary>
	/// Release acts on whatever was last pressed, even if released elsewhere; thingdown is then
	/// cleared, so a later release with no new press does nothing.
	/// </summary>
	void	ButtonOrTouchUp() {
	
		if(choicemade == true) {
			return;
		}
	
		// choicemade is set before the click handler so only one choice is made; the handler only
		// switches state, and Update runs the fade.
		if(thingdown == endlessbutton) {
			choicemade=true;
			endlessbuttonClick();
		} else if(thingdown == storybutton) {
			choicemade=true;
			storybuttonClick();
		} else if(thingdown == racebutton) {
			choicemade=true;
			racebuttonClick();
		} else if(thingdown == title) {
			// Releasing on the title opens a web page but leaves choicemade false, so the menu
			// stays usable.
			Application.OpenURL("http://www.pelvinex.com");
		}

		// reset all button sizes and colors (in case we've done a touch up on one button but, clicked another)
		endlessbutton.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		racebutton.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		storybutton.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		title.localScale = new Vector3(0.10f, 0.10f, 0.10f);
		thingdown = null;

	}
	
	/// <summary>
	/// Story goes through character select to levelscene in arcade mode, calling
	/// Globals.ResetArcadeLevels first; setting prefadeout hands over to the fade-out in Update.
	/// </summary>
	void storybuttonClick() {
		Globals.LevelToLoad = "charselectscene";
		Globals.GameLevelToLoad = "levelscene";
		Globals.GameMode = Globals.gamemode.arcade;
		Globals.ResetArcadeLevels();
		state = introstate.prefadeout;
	}
	
	void endlessbuttonClick() {
		Globals.LevelToLoad = "charselectscene";
		Globals.GameLevelToLoad = "endlessscene";
		Globals.GameMode = Globals.gamemode.endless;
		state = introstate.prefadeout;
	}
	
	void racebuttonClick() {
		Globals.LevelToLoad = "charselectscene";
		Globals.GameLevelToLoad = "racescene";
		Globals.GameMode = Globals.gamemode.race;
		state = introstate.prefadeout;
	}
	
	void CheckForJump() {
	
		// A platform's jump fires on the first check where dogsworth's world x is past that
		// platform's jump point; the flag stops it from repeating until MovePlatform re-arms it on
		// wrap.
		if(jumpedOffPlatform1 == false) {
			if(dogsworth.position.x > platform1jumppoint.position.x) {
				dogsworth.GetComponent<IntroPlayerController>().Jump();				
				jumpedOffPlatform1 = true;
			}
		}
		
		if(jumpedOffPlatform2 == false) {
			if(dogsworth.position.x > platform2jumppoint.position.x) {
				dogsworth.GetComponent<IntroPlayerController>().Jump();				
				jumpedOffPlatform2 = true;
			}
		}
		
		if(jumpedOffPlatform3 == false) {
			if(dogsworth.position.x > platform3jumppoint.position.x) {
				dogsworth.GetComponent<IntroPlayerController>().Jump();				
				jumpedOffPlatform3 = true;
			}
		}
		
	}

	void FixedUpdate() {
		// Speeds are rebuilt on every physics step and then applied; the layers move left at 7.2
		// (front ice), 6.0 (platforms) and 4.8 (rear ice) units per second.
		UpdateMovement ();
		MoveIceFront(Time.deltaTime);
		MovePlatform(Time.deltaTime);
		MoveIceRear(Time.deltaTime);
	}
	
	void SetInitialPlatformPositions() {
	
		Vector3 platformpos;
	
		// Chains the platforms from platform1: each is placed after the previous one's width plus
		// a 2-unit gap, e.g. platform1 at x 0 with width 10 puts platform2 at 12.
		platformpos = new Vector3(platform1.transform.localPosition.x + platform1.renderer.bounds.size.x + 2.0f, platform2.transform.localPosition.y, platform2.transform.localPosition.z);
		platform2.transform.localPosition = platformpos;
	
		platformpos = new Vector3(platform2.transform.localPosition.x + platform2.renderer.bounds.size.x + 2.0f, platform3.transform.localPosition.y, platform3.transform.localPosition.z);
		platform3.transform.localPosition = platformpos;
	
	}

	void UpdateMovement() {
		icefrontmovement = new Vector2 (-7.2000003f, 0.0f); // move to the left 7.2 x per second (this is a 20% increase from 6.0f)
		platformmovement= new Vector2 (-6.0f, 0.0f); // move to the left 6.0 per second (this is a 20% increase from 5.0f)
		icerearmovement= new Vector2 (-4.8f, 0.0f); // move to the left 4.8 x per second (this is a 20% increase from 4.0f)
	}
	
	void MoveIceFront(float deltatime) {
		
		Vector3 icepos;
		
		icefront1.rigidbody2D.velocity = icefrontmovement;
		icefront2.rigidbody2D.velocity = icefrontmovement;
		icefront3.rigidbody2D.velocity = icefrontmovement;
		
		// A piece wraps only when it is off camera and left of x -20, because off camera alone
		// would also match pieces waiting on the right. It moves to the right edge of the piece
		// ahead, icefront1 after icefront3, 2 after 1 and 3 after 2, e.g. icefront3 at x 10 with
		// width 8 puts icefront1 at 18.
		if(!icefront1.renderer.isVisible) {
			if(icefront1.transform.localPosition.x < -20.0f) {
				icepos = new Vector3(icefront3.transform.localPosition.x + icefront3.renderer.bounds.size.x, icefront1.transform.localPosition.y, icefront1.transform.localPosition.z);
				icefront1.transform.localPosition = icepos;
			}
		}
		
		if(!icefront2.renderer.isVisible) {
			if(icefront2.transform.localPosition.x < -20.0f) {
				icepos = new Vector3(icefront1.transform.localPosition.x + icefront1.renderer.bounds.size.x, icefront2.transform.localPosition.y, icefront2.transform.localPosition.z);
				icefront2.transform.localPosition = icepos;
			}
		}
		
		if(!icefront3.renderer.isVisible) {
			if(icefront3.transform.localPosition.x < -20.0f) {
				icepos = new Vector3(icefront2.transform.localPosition.x + icefront2.renderer.bounds.size.x, icefront3.transform.localPosition.y, icefront3.transform.localPosition.z);
				icefront3.transform.localPosition = icepos;
			}
		}
		
	}
	
	void MovePlatform(float deltatime) {
		
		Vector3 platformpos;
		
		platform1.rigidbody2D.velocity = platformmovement;
		platform2.rigidbody2D.velocity = platformmovement;
		platform3.rigidbody2D.velocity = platformmovement;
		
		if(!platform1.renderer.isVisible) {
			if(platform1.transform.localPosition.x < -20.0f) {
				// Platforms keep the same 2-unit gap as the initial layout, and clearing the flag
				// re-arms the jump for this platform's next pass.
				platformpos = new Vector3(platform3.transform.localPosition.x + platform3.renderer.bounds.size.x + 2.0f, platform1.transform.localPosition.y, platform1.transform.localPosition.z);
				platform1.transform.localPosition = platformpos;
				jumpedOffPlatform1 = false;
			}
		}
		
		if(!platform2.renderer.isVisible) {
			if(platform2.transform.localPosition.x < -20.0f) {
				platformpos = new Vector3(platform1.transform.localPosition.x + platform1.renderer.bounds.size.x + 2.0f, platform2.transform.localPosition.y, platform2.transform.localPosition.z);
				platform2.transform.localPosition = platformpos;
				jumpedOffPlatform2 = false;
			}
		}
		
		if(!platform3.renderer.isVisible) {
			if(platform3.transform.localPosition.x < -20.0f) {
				platformpos = new Vector3(platform2.transform.localPosition.x + platform2.renderer.bounds.size.x + 2.0f, platform3.transform.localPosition.y, platform3.transform.localPosition.z);
				platform3.transform.localPosition = platformpos;
				jumpedOffPlatform3 = false;
			}
		}
		
	}
	
	void MoveIceRear(float deltatime) {
		
		Vector3 icepos;
		
		icerear1.rigidbody2D.velocity = icerearmovement;
		icerear2.rigidbody2D.velocity = icerearmovement;
		icerear3.rigidbody2D.velocity = icerearmovement;
		icerear4.rigidbody2D.velocity = icerearmovement;
		
		// The four rear pieces wrap the same way, each after the one numbered before it, with
		// icerear1 after icerear4.
		if(!icerear1.renderer.isVisible) {
			if(icerear1.transform.localPosition.x < -20.0f) {
				icepos = new Vector3(icerear4.transform.localPosition.x + icerear4.renderer.bounds.size.x, icerear1.transform.localPosition.y, icerear1.transform.localPosition.z);
				icerear1.transform.localPosition = icepos;
			}
		}
		
		if(!icerear2.renderer.isVisible) {
			if(icerear2.transform.localPosition.x < -20.0f) {
				icepos = new Vector3(icerear1.transform.localPosition.x + icerear1.renderer.bounds.size.x, icerear2.transform.localPosition.y, icerear2.transform.localPosition.z);
				icerear2.transform.localPosition = icepos;
			}
		}
		
		if(!icerear3.renderer.isVisible) {
			if(icerear3.transform.localPosition.x < -20.0f) {
				icepos = new Vector3(icerear2.transform.localPosition.x + icerear2.renderer.bounds.size.x, icerear3.transform.localPosition.y, icerear3.transform.localPosition.z);
				icerear3.transform.localPosition = icepos;
			}
		}
		
		if(!icerear4.renderer.isVisible) {
			if(icerear4.transform.localPosition.x < -20.0f) {
				icepos = new Vector3(icerear3.transform.localPosition.x + icerear3.renderer.bounds.size.x, icerear4.transform.localPosition.y, icerear4.transform.localPosition.z);
				icerear4.transform.localPosition = icepos;
			}
		}
		
	}

}
