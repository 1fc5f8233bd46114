/*
 * Drives a pickup that hops along a floor, drifts with the scrolling level and, on contact with a
 * PlayerController during play, applies its effect to Globals and deactivates. Update computes
 * movementVector, and FixedUpdate copies it into the Rigidbody2D velocity. The type picks both the
 * animation played and the effect granted. Deactivation either parks the item at x -20 with
 * rendering and collision off or, with moveWhenInactive, just hides it while it keeps drifting.
 */
using UnityEngine;

public class itembounce : MonoBehaviour {
	
	private Vector2 movement;
	
	public AudioClip speedcollect;
	public AudioClip invinciblecollect;
	public AudioClip coincollect;

	public enum itemtype
	{
		flag,
		speed,
		coin
	};
	
	//state data
	public itemtype type;
	
	//movement control
	private bool movingUp;
	
	private Vector2 movingUpEndPos = new Vector2(0.0f, 0.0f);
	/// <summary>
	/// movingDownEndPos.y is the floor the item lands on in Update.
	/// </summary>
	private Vector2 movingDownEndPos = new Vector2(0.0f, -2.75f);
	private Vector2 movingUpVelocity = new Vector2(0.0f, 5.0f);
	private Vector2 movingDownVelocity = new Vector2(0.0f, -5.5f);
	
	//some of them move always so they have to be flagged active/inactive to stop them from interacting
	public bool isActive;
	public bool moveWhenInactive;
	
	//movement control
	private Vector2 movementVector = new Vector2(0.0f, 0.0f);
	/// <summary>
	/// With the rebound speed of 12, each hop takes 0.48 s to peak and rises about 2.88 units (144
	/// / 50).
	/// </summary>
	private float gravity = -25;
	
	private GameObject SceneManager;
	private Animator animator;
	private bool isGrounded;
	
	// Use this for initialization
	void Start () 
	{
		animator = GetComponent<Animator>();
		SetSpriteState();
	}
	
	void SetSpriteState() {
		//set up appropriate sprite state
		if (type == itemtype.flag)  {
			animator.Play("starinv", 0, 0.0f);
		}
		if (type == itemtype.coin) {
			animator.Play("coin", 0, 0.0f);
		}
		if (type == itemtype.speed)
			animator.Play("starspeed", 0, 0.0f);
	}
	
	/// <summary>
	/// SetActive runs first so the item is visible and collidable. ChangeState maps 0 to flag, 1 to
	/// speed and 2 to coin, and any other number keeps the current type.
	/// </summary>
	public void InitItem(int type, Vector3 newposition) {
		SetActive();
		//change position to new position
		this.transform.localPosition = newposition;
		//change state to new state and relelvant sprite
		ChangeState(type);
	}
	/// <summary>
	/// rand runs from 0 to 99, so a percent of 100 always activates and 0 never does. The coin
	/// animation starts at a random point in its cycle, whatever the item's type.
	/// </summary>
	public void ResetCoin(int coinchancepercent) {
		//random chance to be active/inactive
		int rand = Random.Range(0, 100);
		
		float animnormval = Random.Range(0.0f, 1.0f);
		
		animator.Play("coin", 0, animnormval );
		if (rand < coinchancepercent) {
			SetActive();
		} else {
			SetInactive();
		}
	}
	public void ChangeState(int newstate) {
		//enable new sprite state
		if (newstate == 0)  {
			type = itemtype.flag;
			
			SetSpriteState();
		}
		else if (newstate == 1)  {
			type = itemtype.speed;
			
			SetSpriteState();
		}
		else if (newstate == 2) {
			type = itemtype.coin;
			SetSpriteState();
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While Update returns here, FixedUpdate keeps applying the last movementVector.
		if (!isActive && !moveWhenInactive) return;
		
		if (transform.position.x < -20.0) {
			SetInactive();
		}
		
		if (type != itemtype.coin) {
			// Coins skip the vertical logic and only drift. Other types are clamped to the floor
			// with vertical speed zeroed on landing, then relaunched at 12 on the next frame, so
			// they hop continuously.
			if (isGrounded) {
				movementVector.y = 12.0f;
				movementVector.y = Mathf.Max (movementVector.y, -10.0f);
				isGrounded = false;
				
			}
			else {
				movementVector.y += gravity * Time.deltaTime;
				
				if (transform.localPosition.y < movingDownEndPos.y) {
					transform.localPosition = new Vector3(transform.localPosition.x, movingDownEndPos.y, transform.localPosition.z);
					isGrounded = true;
					movementVector.y = 0.0f;
				}
				
			}
		}
		 
		// Items drift at half the scroll speed; a scrollspeed.x of 8 with direction -1 gives -4.
		movementVector.x = Globals.scrollspeed.x * 0.5f * Globals.scrolldirection.x;
		
	}
	
	void FixedUpdate () {
		rigidbody2D.velocity = movementVector;
		
	}
	
	void OnTriggerEnter2D (Collider2D collider) {
		
		if (!isActive) return;
	
		if (Globals.GameState !=  Globals.gamestate.playing) return;
		
		PlayerController player = collider.gameObject.GetComponent<PlayerController>();
		
		if (player != null) {
			//if it is a star
			if (type == itemtype.flag) {
				
				//set globals that powerup is activated
				Globals.invincible = true;
				Globals.invincibletimer = 5.0f;
				//start flashing on player
				player.ShowInvincible();
				if (Globals.audioOn) AudioSource.PlayClipAtPoint (invinciblecollect, transform.position);
				Globals.arcadescore += 200;
			}
			if (type == itemtype.coin) {
				Globals.coinscollected++;
				if (Globals.audioOn) AudioSource.PlayClipAtPoint (coincollect, transform.position);
				Globals.arcadescore += 100;
			}
			if (type == itemtype.speed) {
				// Each speed pickup adds 0.5 to the scroll speed, up to maxspeed; 9.8 with a max
				// of 10 gives 10.
				Globals.scrollspeed = new Vector2 (Mathf.Min(Globals.scrollspeed.x+0.5f, Globals.maxspeed), Globals.scrollspeed.y);
				
				//increase our level max for spawning things so they are completable
				if (Globals.maxspeedsofarthislevel < Globals.scrollspeed.x) Globals.maxspeedsofarthislevel = Globals.scrollspeed.x; 
			
				// Outside race mode, the floor speed becomes the midpoint between this level's
				// minimum and its highest speed so far; 4 and 8 give 6.
				if (Globals.GameMode != Globals.gamemode.race)
					Globals.minspeed = Globals.minspeedthislevel + (Globals.maxspeedsofarthislevel - Globals.minspeedthislevel)*0.5f;
				
				//start flashing on player
				player.ShowSpeed();
				if (Globals.audioOn) AudioSource.PlayClipAtPoint (speedcollect, transform.position);
				Globals.arcadescore += 200;
			
			} 
			//reset self
			SetInactive ();
		}
	}
	
	void SetInactive() {
		if (moveWhenInactive) {
			SetInactiveKeepMoving();
		}
		else {
			SetInactiveMoveOffscreen();
		}
	}
	void SetInactiveMoveOffscreen() {
		movementVector.x = 0.0f;
		transform.localPosition = new Vector3 (-20.0f, transform.localPosition.y, transform.localPosition.z);
		isActive = false;
		
		renderer.enabled = false;
		collider2D.enabled = false;
	}
	void SetInactiveKeepMoving() {
		isActive = false;
		
		renderer.enabled = false;
		collider2D.enabled = false;
	}
	void SetActive() {
		isActive = true;
		renderer.enabled = true;
		collider2D.enabled = true;
		
	}
}
