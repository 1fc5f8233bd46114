/*
 * Turns pointer presses and releases into either a player jump or a two-step HUD button action. A
 * press is raycast from the main camera: if it hits any collider, checkCollisions matches the hit
 * transform against the HUD transforms, plays a blip, shrinks the matching button and remembers it
 * in thingdown; if nothing is hit, the player jumps. A release always calls ButtonUp on the
 * player, then ButtonOrTouchUp acts on the remembered button and ResetButtons restores its scale
 * before thingisdown is cleared. Once a scene-changing button is released, choicemade blocks all
 * further button presses. The handlers receive Gesture events only while the component is enabled.
 */
using UnityEngine;

public class InputManagerSideScroller : MonoBehaviour {
	
	/// <summary>
	/// Looked up from player in Start; gets Jump on presses that hit nothing and ButtonUp on every
	/// release.
	/// </summary>
	PlayerController PlayerControllerScript;
	
	private EndlessSceneManager EndlessSceneManagerScript;
	
	public AudioClip menublipsound;
	
	public Transform player;
	public Transform HUDstartgame;
	/// <summary>
	/// The three replay buttons may be left unassigned; every use of them below is null-checked.
	/// </summary>
	public Transform HUDreplayarcade;
	public Transform HUDreplayendless;
	public Transform HUDreplayrace;
	public Transform HUDmainmenu;
	public Transform HUDrate;
	public Transform HUDswitch;
	public Transform HUDquit;
	
	/// <summary>
	/// Set when a scene-changing button is released; from then on checkCollisions returns at once,
	/// so the start and rate buttons, which do not set it, can still be pressed before that.
	/// </summary>
	private bool choicemade = false;
	
	/// <summary>
	/// The button last pressed, read by ButtonOrTouchUp on release; it only counts while
	/// thingisdown is true.
	/// </summary>
	private Transform thingdown;
	
	/// <summary>
	/// True from a button press until the next release; ButtonOrTouchUp and ResetButtons both
	/// return early while it is false.
	/// </summary>
	private bool thingisdown = false;
	
	private int count;
	/// <summary>
	/// Pressed scale; against the resting scale of 5 a pressed button shrinks to 90 percent.
	/// </summary>
	private float scaleamount = 4.5f;
	
	/// <summary>
	/// player must carry a PlayerController; if GetComponent returns null, the later Jump and
	/// ButtonUp calls throw.
	/// </summary>
	void Start () {
		PlayerControllerScript = player.GetComponent<PlayerController>();
		EndlessSceneManagerScript = this.GetComponent<EndlessSceneManager>();
	}
	
	void Update () {
	
	}
	
		/// <summary>
		/// Subscribes the four handlers; OnDisable removes the same four, so a disabled component
		/// stops reacting to gestures.
		/// </summary>
		void OnEnable() {
		Gesture.onTouchDownE += OnTouchDown;
		Gesture.onMouse1DownE += onMouse1Down;
		Gesture.onTouchUpE += OnTouchUp;
		Gesture.onMouse1UpE += onMouse1Up;
	}
 
	void OnDisable() {
		Gesture.onTouchDownE -= OnTouchDown;
		Gesture.onMouse1DownE -= onMouse1Down;
		Gesture.onTouchUpE -= OnTouchUp;
		Gesture.onMouse1UpE -= onMouse1Up;
	}
 
 
	/// <summary>
	/// Raycasts with no distance limit against 3D colliders. Any hit goes to checkCollisions, even
	/// a collider that is no HUD button, and then neither a button reacts nor the player jumps.
	/// </summary>
	void OnTouchDown(Vector2 touch) {
		Ray ray = Camera.main.ScreenPointToRay(touch);
		RaycastHit hit;
		
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
			checkCollisions(hit.collider.transform);
		
		} else {
			PlayerControllerScript.Jump();
		}
		
	}
	
	/// <summary>
	/// Same logic as OnTouchDown, for the mouse button event.
	/// </summary>
	void onMouse1Down(Vector2 mousepos) {
		
		Ray ray = Camera.main.ScreenPointToRay(mousepos);
		RaycastHit hit;
		
		if(Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
			checkCollisions(hit.collider.transform);
			
		} else {
			PlayerControllerScript.Jump();
		}
		
	}
	
	/// <summary>
	/// 2D variant: converts the screen point to world space and tests 2D colliders at that point;
	/// unlike the 3D handlers, a miss does nothing rather than jump.
	/// </summary>
	void onMouse1Down2D(Vector2 mousepos) {
		Vector3 worldpos = Camera.main.ScreenToWorldPoint(mousepos);
	    Vector2 touchPos = new Vector2(worldpos.x, worldpos.y);
	    Collider2D hit = Physics2D.OverlapPoint(touchPos);
	    if (hit != null) {
	       checkCollisions(hit.transform);
	    }
	}
 
 
	/// <summary>
	/// thingisdown must stay true through ButtonOrTouchUp, because that method and ResetButtons
	/// return early when it is false; it is cleared only afterwards.
	/// </summary>
	void OnTouchUp(Vector2 touch) {
		PlayerControllerScript.ButtonUp();
		
		ButtonOrTouchUp();
		
		thingisdown = false;
		
	}
	
	
	void onMouse1Up(Vector2 mousepos) {
		PlayerControllerScript.ButtonUp();
		
		ButtonOrTouchUp();
		
		thingisdown = false;
	}
	
	/// <summary>
	/// Restores resting scales: 5 for most buttons, and for quit 4 in levelscene and 5 elsewhere.
	/// Since pressed quit is 3 or 4, it shrinks by 1 in either scene.
	/// </summary>
	void ResetButtons() {
		if(!thingisdown) {
			return;
		}
		
		HUDstartgame.localScale = new Vector3(5,5,5);
		HUDmainmenu.localScale = new Vector3(5,5,5);
		if(Application.loadedLevelName == "levelscene") {
			HUDquit.localScale = new Vector3(4,4,4);
		} else {
			HUDquit.localScale = new Vector3(5,5,5);
		}
		HUDrate.localScale = new Vector3(5,5,5);
		HUDswitch.localScale = new Vector3(5,5,5);
		
		if(HUDreplayendless != null) {
			HUDreplayendless.localScale = new Vector3(5,5,5);
		}
		
		if(HUDreplayrace != null) {
			HUDreplayrace.localScale = new Vector3(5,5,5);
		}
		
		if(HUDreplayarcade != null) {
			HUDreplayarcade.localScale = new Vector3(5,5,5);
		}
	}
	
	/// <summary>
	/// The first matching branch wins; a transform matching no button changes no state. The blip
	/// plays only while Globals.audioOn is true.
	/// </summary>
	void checkCollisions(Transform collidedTransform)  {
		
		if(choicemade) {
			return;
		}
		
		if(HUDreplayendless != null && collidedTransform == HUDreplayendless) {
			if(Globals.audioOn) {
				AudioSource.PlayClipAtPoint(menublipsound, transform.position);
			}
			thingdown = collidedTransform;
			HUDreplayendless.localScale = new Vector3(scaleamount,scaleamount,scaleamount);
		
			thingisdown = true;
		} else if(HUDreplayarcade != null && collidedTransform == HUDreplayarcade) {
			if(Globals.audioOn) {
				AudioSource.PlayClipAtPoint(menublipsound, transform.position);
			}
			thingdown = collidedTransform;
			HUDreplayarcade.localScale = new Vector3(scaleamount,scaleamount,scaleamount);
		
			thingisdown = true;
		} else if(HUDreplayrace != null && collidedTransform == HUDreplayrace) {
			if(Globals.audioOn) {
				AudioSource.PlayClipAtPoint(menublipsound, transform.position);
			}
			thingdown = collidedTransform;
			HUDreplayrace.localScale = new Vector3(scaleamount,scaleamount,scaleamount);
		
			thingisdown = true;
		} else if(HUDmainmenu != null && collidedTransform == HUDmainmenu) {
			if(Globals.audioOn) {
				AudioSource.PlayClipAtPoint(menublipsound, transform.position);
			}
			thingdown = collidedTransform;
			HUDmainmenu.localScale = new Vector3(scaleamount,scaleamount,scaleamount);
		
			thingisdown = true;
		} else if(HUDswitch != null && collidedTransform == HUDswitch) {
			if(Globals.audioOn) {
				AudioSource.PlayClipAtPoint(menublipsound, transform.position);
			}
			thingdown = collidedTransform;
			HUDswitch.localScale = new Vector3(scaleamount,scaleamount,scaleamount);
		
			thingisdown = true;
		} else if(HUDstartgame != null && collidedTransform == HUDstartgame) {
			if(Globals.audioOn) {
				AudioSource.PlayClipAtPoint(menublipsound, transform.position);
			}
			thingdown = collidedTransform;
			HUDstartgame.localScale = new Vector3(scaleamount,scaleamount,scaleamount);
		
			thingisdown = true;
		} else if(HUDrate != null && collidedTransform == HUDrate) {
			if(Globals.audioOn) {
				AudioSource.PlayClipAtPoint(menublipsound, transform.position);
			}
			thingdown = collidedTransform;
			HUDrate.localScale = new Vector3(scaleamount,scaleamount,scaleamount);
		
			thingisdown = true;
		} else if(HUDquit != null && collidedTransform == HUDquit) {
			if(Globals.audioOn) {
				AudioSource.PlayClipAtPoint(menublipsound, transform.position);
			}
			thingdown = collidedTransform;
			// Quit has its own sizes per scene, one smaller than its resting scale in
			// ResetButtons.
			if(Application.loadedLevelName == "levelscene") {
				HUDquit.localScale = new Vector3(3,3,3);
			} else {
				HUDquit.localScale = new Vector3(4,4,4);
			}
			thingisdown = true;
		}
		
	}
	
	/// <summary>
	/// Acts on the button pressed earlier, not on what is under the pointer at release, so
	/// releasing elsewhere still triggers it.
	/// </summary>
	void ButtonOrTouchUp()  {
		if(!thingisdown) {
			return;
		}
		
		if(HUDreplayendless != null && thingdown == HUDreplayendless) {
			// Only records the target scene and the prefadeout state; no scene is loaded here.
			// Disabling the colliders makes later raycasts pass through these buttons.
			Globals.LevelToLoad = "endlessscene";
			Globals.GameState = Globals.gamestate.prefadeout;
			
			HUDreplayendless.collider.enabled = false;
			HUDmainmenu.collider.enabled = false;
			HUDquit.collider.enabled = false;
			HUDrate.collider.enabled = false;
			HUDswitch.collider.enabled = false;
			choicemade = true;
		} else if(HUDreplayarcade != null && thingdown == HUDreplayarcade) {
			Globals.LevelToLoad = "storyscene";
			
			Globals.GameState = Globals.gamestate.prefadeout;
			
			HUDreplayarcade.collider.enabled = false;
			HUDmainmenu.collider.enabled = false;
			HUDquit.collider.enabled = false;
			HUDrate.collider.enabled = false;
			HUDswitch.collider.enabled = false;
			
			// Arcade progress is reset before the story scene is requested; the switch branch does
			// the same.
			Globals.ResetArcadeLevels();
			
			choicemade = true;
		} else if(HUDreplayrace != null && thingdown == HUDreplayrace) {
			Globals.LevelToLoad = "racescene";
			Globals.GameState = Globals.gamestate.prefadeout;
			
			HUDreplayrace.collider.enabled = false;
			HUDmainmenu.collider.enabled = false;
			HUDquit.collider.enabled = false;
			HUDrate.collider.enabled = false;
			HUDswitch.collider.enabled = false;
			choicemade = true;
		}  else if(HUDmainmenu != null && thingdown == HUDmainmenu) {
			Globals.LevelToLoad = "introscene";
			Globals.GameState = Globals.gamestate.prefadeout;
			
			if(HUDreplayendless != null) {
				HUDreplayendless.collider.enabled = false;
			}
			
			if(HUDreplayrace != null) {
				HUDreplayrace.collider.enabled = false;
			}
			
			if(HUDreplayarcade != null) {
				HUDreplayarcade.collider.enabled = false;
			}
			
			HUDmainmenu.collider.enabled = false;
			HUDquit.collider.enabled = false;
			HUDrate.collider.enabled = false;
			HUDswitch.collider.enabled = false;
			choicemade = true;
		} else if(HUDswitch != null && thingdown == HUDswitch) {
			Globals.LevelToLoad = "charselectscene";
			Globals.GameState = Globals.gamestate.prefadeout;
			
			if(HUDreplayendless != null) {
				HUDreplayendless.collider.enabled = false;
			}
			
			if(HUDreplayrace != null) {
				HUDreplayrace.collider.enabled = false;
			}
			
			if(HUDreplayarcade != null) {
				HUDreplayarcade.collider.enabled = false;
			}
			
			HUDmainmenu.collider.enabled = false;
			HUDquit.collider.enabled = false;
			HUDrate.collider.enabled = false;
			HUDswitch.collider.enabled = false;
			
			Globals.ResetArcadeLevels();
			
			choicemade = true;
		} else if(HUDstartgame != null && thingdown == HUDstartgame) {
			// Start does not set choicemade and only disables its own collider, so the other
			// buttons stay live.
			Globals.StartGame();
		
			HUDstartgame.collider.enabled = false;
		} else if(HUDrate != null && thingdown == HUDrate) {
			// Opens the store listing; no state is changed, so the button can be pressed again.
			Application.OpenURL("market://details?id=com.PelviNex.WashingtonsWig");
		} else if(HUDquit != null && thingdown == HUDquit) {
			Globals.LevelToLoad = "introscene";
			Globals.GameState = Globals.gamestate.prefadeout;
			
			if(HUDreplayendless != null) {
				HUDreplayendless.collider.enabled = false;
			}
			
			if(HUDreplayrace != null) {
				HUDreplayrace.collider.enabled = false;
			}
			
			if(HUDreplayarcade != null) {
				HUDreplayarcade.collider.enabled = false;
			}
			
			HUDmainmenu.collider.enabled = false;
			HUDquit.collider.enabled = false;
			HUDrate.collider.enabled = false;
			HUDswitch.collider.enabled = false;
			choicemade = true;
		}
		
		// Runs while thingisdown is still true, so the pressed button returns to its resting
		// scale.
		ResetButtons();
		
	}
	
}
