/*
 * Runs an endless-runner scene as a state machine on Globals.GameState, moving through prestart
 * (one-time level setup and fade-in), starting, playing, deadslowing, dead, prefadeout and
 * fadingout, which loads "loadingscene". FixedUpdate turns Globals.scrollspeed and scrolldirection
 * into per-layer rigidbody velocities and recycles hills, ice, platforms and coins that have left
 * the view to the far end of their chain. Each recycled platform gets a freshly rolled iceberg
 * state and gap, plus an enemy dog and power-up rolls drawn from tables that grow harder as
 * Globals.distanceran increases. All run state shared with other scripts lives in Globals, which
 * Start resets before the first Update.
 */
using UnityEngine;

public class EndlessSceneManager : MonoBehaviour {

	public AudioClip newcharactersound;

	//variables for the hills
	private Vector2 hillsmovement;
	private Vector2 funmovement;
	public Transform fun;
	public Transform hills1;
	public Transform hills2;
	public Transform hills3;

	// variables for the front ice
	private Vector2 icefrontmovement;
	public Transform icefront1;
	public Transform icefront2;
	public Transform icefront3;
	
	// variables for the platforms
	private Vector2 platformmovement;
	public Transform platform1;
	public Transform platform2;
	public Transform platform3;
	public Transform platform4;
	public Transform platform5;
	public Transform platform6;
	public Transform enemydog1;
	public Transform enemydog2;
	public Transform enemydog3;
	public Transform enemydog4;
	public Transform enemydog5;
	public Transform enemydog6;
	/// <summary>
	/// Pool for PickPowerUp, which takes the first element whose itembounce is inactive; when every
	/// element is active, a roll that asked for a power-up places nothing.
	/// </summary>
	public Transform[] powerupitems = new Transform[10];
	/// <summary>
	/// Treated as a ring by MoveCoins: element 0 is re-placed after the last element, and every
	/// other element after the one before it.
	/// </summary>
	public Transform[] coins = new Transform[25];
	/// <summary>
	/// Second coin ring, recycled like coins but reset with a percent that MoveCoins sets to 50
	/// inside fixed distance windows and to 0 elsewhere.
	/// </summary>
	public Transform[] coins2 = new Transform[25];
	
	// variables for the rear ice
	private Vector2 icerearmovement;
	public Transform icerear1;
	public Transform icerear2;
	public Transform icerear3;
	public Transform icerear4;
	
	//variables for DogsWorth
	public Transform dogsworth;
	private PlayerController playercontroller;
	private Animator dogsworthAnimator;

	// variables for the high vulture
	public Transform vulturehigh;
	public Transform vulturemiddle;
	public Transform vulturelow;

	//eagle
	public Transform eagle;
	public Transform sturgeon;

	//end level
	public TextMesh score;
	public TextMesh bestscore;
	public Transform endlevel;

	// tutorial
	public Transform tutorial;
	private MoveAndBounce tutorialMoveAndBounce;

	//unlock thing
	public Transform unlockpop;

	//transition
	public Transform opaquelayer;
	/// <summary>
	/// Starts at 1 so the first second of prestart fades the overlay from opaque to clear;
	/// prefadeout sets it back to 1 and reuses it for the fade-out.
	/// </summary>
	private float fadeouttimer = 1f;
	private float fadeValue;

	//start
	public Transform HUDstartgame;
	/// <summary>
	/// Guards SetInitialStuff so it runs on the first prestart frame only, after Start has reset
	/// Globals.
	/// </summary>
	private bool setinitialstuff;
	
	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		Globals.GameMode = Globals.gamemode.endless;
		
		//transition
		opaquelayer.renderer.material.color = new Color(1f,1f,1f,1f);
		// At y 0 the overlay covers the view for the fade-in; Update moves it to y 40 once the
		// fade finishes.
		opaquelayer.transform.localPosition = new Vector3(opaquelayer.transform.localPosition.x, 0f, opaquelayer.transform.localPosition.z);

		Globals.ResetGlobals();
		SetInitialHillPositions();

		tutorial.GetComponent<MoveAndBounce>().MoveUp();

		//initial race scroll speed
		Globals.scrollspeed = new Vector2(0,0);
		Globals.scrolldirection = new Vector2(0,0);

		//dogsworth
		dogsworthAnimator = dogsworth.GetComponent<Animator>();

		//tutorial
		tutorialMoveAndBounce = tutorial.GetComponent<MoveAndBounce>();

		//dogsworths script with useful info in it.
		playercontroller = dogsworth.GetComponent<PlayerController>();

	}
	
	/// <summary>
	/// Platforms 1 and 2 are forced to state 0 with no dog, so the opening ground has no enemies; 3
	/// to 6 are rolled. Every state is set before any platform is placed, because SetIcePos reads
	/// icebergwidth, which is read after SetState.
	/// </summary>
	void SetInitialStuff(){
		//set the initial positions of the ice and enemies
		platform1.GetComponent<IcebergScript>().SetState(0);
		enemydog1.GetComponent<EnemyDogScript>().SetDogState(Globals.enemydogtype.none);
		
		platform2.GetComponent<IcebergScript>().SetState(0);
		enemydog2.GetComponent<EnemyDogScript>().SetDogState(Globals.enemydogtype.none);
		
		int icethree = GetIceBergState();
		platform3.GetComponent<IcebergScript>().SetState(icethree);
		
		int icefour = GetIceBergState();
		platform4.GetComponent<IcebergScript>().SetState(icefour);
		
		int icefive = GetIceBergState();
		platform5.GetComponent<IcebergScript>().SetState(icefive);
		
		int icesix = GetIceBergState();
		platform6.GetComponent<IcebergScript>().SetState(icesix);
		
		//set positions of the rest of them
		SetIcePos(platform2,platform1, GetGap());
		// Each platform is placed from the position its predecessor has just been given, so these
		// calls must keep the 2, 3, 4, 5, 6 order.
		SetIcePos(platform3,platform2, GetGap());
		SetIcePos(platform4,platform3, GetGap());
		SetIcePos(platform5,platform4, GetGap());
		SetIcePos(platform6,platform5, GetGap());
		
		//set up 3,4,5 and 6's enemies and powerups		
		if(icethree==0){
			// A state 0 berg gets a rolled dog and two power-up rolls 4 units either side of its
			// centre. Any other state gets no dog and one centre roll, including state 3, which
			// CheckIcebergPos leaves without a power-up.
			enemydog3.GetComponent<EnemyDogScript>().SetDogState(PickDogState());
			PickPowerUp(new Vector3(platform3.transform.localPosition.x-4f, platform3.transform.localPosition.y,platform3.transform.localPosition.z));
			PickPowerUp(new Vector3(platform3.transform.localPosition.x+4f, platform3.transform.localPosition.y,platform3.transform.localPosition.z));
		}else{
			enemydog3.GetComponent<EnemyDogScript>().SetDogState(Globals.enemydogtype.none);
			PickPowerUp(platform3.transform.localPosition);
		}
		
		if(icefour==0){
			enemydog4.GetComponent<EnemyDogScript>().SetDogState(PickDogState());
			PickPowerUp(new Vector3(platform4.transform.localPosition.x-4f, platform4.transform.localPosition.y,platform4.transform.localPosition.z));
			PickPowerUp(new Vector3(platform4.transform.localPosition.x+4f, platform4.transform.localPosition.y,platform4.transform.localPosition.z));
		}else{
			enemydog4.GetComponent<EnemyDogScript>().SetDogState(Globals.enemydogtype.none);
			PickPowerUp(platform4.transform.localPosition);
		}
		
		if(icefive==0){
			enemydog5.GetComponent<EnemyDogScript>().SetDogState(PickDogState());
			PickPowerUp(new Vector3(platform5.transform.localPosition.x-4f, platform5.transform.localPosition.y,platform5.transform.localPosition.z));
			PickPowerUp(new Vector3(platform5.transform.localPosition.x+4f, platform5.transform.localPosition.y,platform5.transform.localPosition.z));
		}else{
			enemydog5.GetComponent<EnemyDogScript>().SetDogState(Globals.enemydogtype.none);
			PickPowerUp(platform5.transform.localPosition);
		}
		
		if(icesix==0){
			enemydog6.GetComponent<EnemyDogScript>().SetDogState(PickDogState());
			PickPowerUp(new Vector3(platform6.transform.localPosition.x-4f, platform6.transform.localPosition.y,platform6.transform.localPosition.z));
			PickPowerUp(new Vector3(platform6.transform.localPosition.x+4f, platform6.transform.localPosition.y,platform6.transform.localPosition.z));
		}else{
			enemydog6.GetComponent<EnemyDogScript>().SetDogState(Globals.enemydogtype.none);
			PickPowerUp(platform6.transform.localPosition);
		}
	}
	
	/// <summary>
	/// Places p1 to the right of p2, treating localPosition.x as each berg's centre: p2.x + half of
	/// p2's width + half of p1's width + gap. Example: p2 at 10 with width 6, p1 width 4 and gap
	/// 3.5 give 10 + 3 + 2 + 3.5 = 18.5.
	/// </summary>
	void SetIcePos(Transform p1, Transform p2, float gapsize){
		float bergwidth1 = p1.GetComponent<IcebergScript>().icebergwidth();
		float bergwidth2 = p2.GetComponent<IcebergScript>().icebergwidth();
		Vector3 newpos = new Vector3(p2.transform.localPosition.x+(bergwidth2*0.5f)+(bergwidth1*0.5f)+gapsize, p1.transform.localPosition.y,p1.transform.localPosition.z);
		p1.transform.localPosition = newpos;
	}
	
	/// <summary>
	/// Random.Range(0, roll) returns 0 to roll-1. Values 0-10 give state 0, 11-15 state 1, 16-20
	/// state 2 and 21 or more state 3. Before the dalmatian unlock the roll is 21, so odds are
	/// 11/21, 5/21 and 5/21 and state 3 never appears. After the unlock the roll is 26, giving
	/// 11/26 for state 0 and 5/26 for each of the others.
	/// </summary>
	int GetIceBergState(){
		int ret = 1;
		int roll = 21;
		if(Globals.dalamationsunlocked){roll = 26;}
		int rand = Random.Range(0,roll);
		if(rand<11){ret = 0;}
		else if(rand<16){ret = 1;}
		else if(rand<21){ret = 2;}
		else{ret = 3;}
		
		return ret;
	}
	
	/// <summary>
	/// The speed tests run in rising order, so the last one that passes wins. Speed 28 gives a gap
	/// between 5.25 and 6.5, while speed exactly 21 still gives 3 to 4 because the tests are
	/// strict.
	/// </summary>
	float GetGap(){
		float minsize = 3f;
		float maxsize = 4f;
		
		//gradually make the gaps a bit wider		
		if(Globals.scrollspeed.x>21){minsize = 4f;maxsize = 5.25f;}
		if(Globals.scrollspeed.x>26){minsize = 5.25f;maxsize = 6.5f;}
		if(Globals.scrollspeed.x>30){minsize = 6.5f;maxsize = 7.75f;}
		
		return Random.Range(minsize,maxsize);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Globals.GameState == Globals.gamestate.prestart){
			// setup initial ice and enemies
			if(!setinitialstuff){
				SetInitialStuff();
				setinitialstuff = true;
			}

			//do the fade in if we need to

			if(fadeouttimer>0f){
				
				fadeouttimer -= Time.deltaTime;
				// Alpha follows the remaining time, clamped at 0: 0.25 s into the fade the timer
				// is 0.75, so the overlay alpha is 0.75.
				fadeValue = Mathf.Max(0f, (fadeouttimer / 1f));
				opaquelayer.renderer.material.color = new Color(1f,1f,1f,fadeValue);
				if(fadeouttimer<=0f){
					// The start control's collider is switched on only after the overlay has fully
					// cleared.
					HUDstartgame.collider.enabled = true;
					opaquelayer.transform.localPosition = new Vector3(opaquelayer.transform.localPosition.x, 40f, opaquelayer.transform.localPosition.z);
				}
			}
		}
		else if(Globals.GameState == Globals.gamestate.starting){
			// Starting lasts a single frame. It restarts the run animation, switches to playing,
			// sets speed to minspeed and sets direction -1, so every layer velocity from
			// UpdateMovement becomes negative and the scene scrolls left.
			dogsworthAnimator.Play(Globals.characteranimationPrefix + "run",0,0);
			Globals.GameState = Globals.gamestate.playing;
			Globals.scrollspeed = new Vector2(Globals.minspeed,1);
			Globals.scrolldirection = new Vector2(-1,0);
			
			// Sends the tutorial panel down to y -20.
			tutorialMoveAndBounce.movingDownEndPos = new Vector2(0f,-20f);
			tutorialMoveAndBounce.MoveDown();
			
		}
		else if(Globals.GameState == Globals.gamestate.playing){

			//powerup timer (invincible)
			if(Globals.invincibletimer>0){
				// Invincibility is cleared on the first frame the timer reaches zero or below; the
				// timer itself is only counted while positive.
				Globals.invincibletimer -= Time.deltaTime;
				if(Globals.invincibletimer<=0){
					Globals.invincible = false;
				}
			}

			//track the distance ran
			Globals.distanceran += Time.deltaTime * Globals.scrollspeed.x * 0.1f;

			//unlock the dalamations
			if(Globals.distanceran>60 && !Globals.dalamationsunlocked){
				// distanceran grows by deltaTime × scrollspeed.x × 0.1 each frame, so at speed 20
				// it gains 2 per second. Passing 60 sets the dalmatian flag, which widens
				// GetIceBergState's roll to 26 and lets state 3 appear.
				Globals.dalamationsunlocked = true;
			}

			//vultures
			if(Globals.distanceran>200 && Globals.distanceran<205 && !Globals.vulturehighunlocked){
				// Each vulture event fires only inside a 5-unit distance band and only while its
				// flag allows, so it fires once per band. The flags also act as "currently active"
				// markers: the 290-295 checks stop only vultures that are running, and high and
				// low start again at 410-415.
				Globals.vulturehighunlocked = true;
				vulturehigh.GetComponent<VultureScript>().StartVultures();
			}

			if(Globals.distanceran>210 && Globals.distanceran<215 && !Globals.vulturelowunlocked){
				Globals.vulturelowunlocked = true;
				vulturelow.GetComponent<VultureScript>().StartVultures();
			}

			if(Globals.distanceran>220 && Globals.distanceran<225 && !Globals.vulturemiddleunlocked){
				Globals.vulturemiddleunlocked = true;
				vulturemiddle.GetComponent<VultureScript>().StartVultures();
			}

			if(Globals.distanceran>290 && Globals.distanceran<295 && Globals.vulturehighunlocked){
				Globals.vulturehighunlocked = false;
				vulturehigh.GetComponent<VultureScript>().StopVultures();
			}

			if(Globals.distanceran>290 && Globals.distanceran<295 && Globals.vulturelowunlocked){
				Globals.vulturelowunlocked = false;
				vulturelow.GetComponent<VultureScript>().StopVultures();
			}

			if(Globals.distanceran>290 && Globals.distanceran<295 && Globals.vulturemiddleunlocked){
				Globals.vulturemiddleunlocked = false;
				vulturemiddle.GetComponent<VultureScript>().StopVultures();
			}

			// Snow is switched on once distance is inside 315-320; nothing shown here turns it
			// off.
			if(Globals.distanceran>315 && Globals.distanceran<320 && Globals.snowing==false){
				Globals.snowing = true;
			}

			if(Globals.distanceran>410 && Globals.distanceran<415 && !Globals.vulturehighunlocked){
				Globals.vulturehighunlocked = true;
				vulturehigh.GetComponent<VultureScript>().StartVultures();
			}
			
			if(Globals.distanceran>410 && Globals.distanceran<415 && !Globals.vulturelowunlocked){
				Globals.vulturelowunlocked = true;
				vulturelow.GetComponent<VultureScript>().StartVultures();
			}
			
			//dead check
			if(!playercontroller.isAlive){
				// Only the state changes here; the rest of this frame's playing branch, including
				// the unlock checks, still runs.
				Globals.GameState = Globals.gamestate.deadslowing;
			}

			//new character check
			//unlock #2
			if(!Globals.character2unlocked){
				// Each unlock is saved through SaveIntToPlayerPrefs and mirrored in a Globals
				// flag, so it happens once; the number passed to Show differs per character.
				if(Globals.distanceran>=50){
					Globals.SaveIntToPlayerPrefs("character2unlocked",1);
					Globals.character2unlocked = true;
					unlockpop.GetComponent<UnlockScript>().Show(0);
					if(Globals.audioOn){AudioSource.PlayClipAtPoint(newcharactersound, transform.position);}
				}
			}

			//unlock #6
			if(!Globals.character6unlocked){
				if(Globals.distanceran>=150){
					Globals.SaveIntToPlayerPrefs("character6unlocked",1);
					Globals.character6unlocked = true;
					unlockpop.GetComponent<UnlockScript>().Show(4);
					if(Globals.audioOn){AudioSource.PlayClipAtPoint(newcharactersound, transform.position);}
				}
			}

			//unlock #7
			if(!Globals.character7unlocked){
				// This unlock depends on coins collected in the run, not on distance.
				if(Globals.coinscollected>=75){
					Globals.SaveIntToPlayerPrefs("character7unlocked",1);
					Globals.character7unlocked = true;
					unlockpop.GetComponent<UnlockScript>().Show(5);
					if(Globals.audioOn){AudioSource.PlayClipAtPoint(newcharactersound, transform.position);}
				}
			}
		}
		else if(Globals.GameState == Globals.gamestate.deadslowing){
			// Speed falls by 0.25 per frame and is clamped at 0, so the equality test below is
			// eventually met; from speed 20 it takes 80 frames.
			float newspeed = Mathf.Max(0f,Globals.scrollspeed.x-0.25f);
			Globals.scrollspeed = new Vector2(newspeed,Globals.scrollspeed.y);

			//show the end game stuff and buttons
			if(Globals.scrollspeed.x==0){
				Globals.GameState = Globals.gamestate.dead;
				// Formats with one decimal, so a distance of 123.456 shows as "123.5m".
				score.text = Globals.distanceran.ToString("0.0") + "m";
				// The best score is saved only when strictly beaten; an equal distance leaves the
				// saved value untouched.
				if(Globals.distanceran > Globals.distanceranbest){
					Globals.distanceranbest = Globals.distanceran;
					Globals.SaveFloatToPlayerPrefs("endlessbest",Globals.distanceranbest);
				}
				bestscore.text = Globals.distanceranbest.ToString("0.0") + "m";
				endlevel.GetComponent<MoveAndBounce>().MoveDown();
			}
			
		}
		else if(Globals.GameState == Globals.gamestate.dead){

		}
		else if(Globals.GameState == Globals.gamestate.prefadeout){
			//setup the timer for the fade-out
			//ready the black layer for fading out again
			opaquelayer.renderer.material.color = new Color(1f,1f,1f,0f);
			// Prefadeout lasts one frame: it puts the now-transparent overlay back in front at y 0
			// and resets the timer before fadingout begins.
			opaquelayer.transform.localPosition = new Vector3(opaquelayer.transform.localPosition.x, 0f, opaquelayer.transform.localPosition.z);
			fadeValue = 0f;
			fadeouttimer = 1f;
			Globals.GameState = Globals.gamestate.fadingout;
		}
		else if(Globals.GameState == Globals.gamestate.fadingout){
			//fading out
			if(fadeouttimer>0f){
				
				fadeouttimer -= Time.deltaTime;
				// Alpha rises as 1 - timer; the level loads on the first frame after the timer has
				// run out, once the overlay is fully opaque.
				fadeValue = Mathf.Max(0f, 1f - (fadeouttimer / 1f));
				opaquelayer.renderer.material.color = new Color(1f,1f,1f,fadeValue);
			}else{
				Application.LoadLevel("loadingscene");
			}
		}
		
	}
	
	/// <summary>
	/// UpdateMovement runs first so every layer below uses velocities built from this step's scroll
	/// speed.
	/// </summary>
	void FixedUpdate(){
		
		//update the movement vectors for each of the movers
		UpdateMovement();
		
		//move the hills backwards at a slower rate than the ground
		MoveHills(Time.deltaTime);
		
		//move the front found ice holes [move the fastest]
		MoveIceFront(Time.deltaTime);
		
		//move the platforms
		MovePlatform(Time.deltaTime);

		//move the coins
		MoveCoins(Time.deltaTime);

		//move the rear ice holes
		MoveIceRear(Time.deltaTime);

		//move the fun object
		MoveFun(Time.deltaTime);
	}
	

	
	/// <summary>
	/// Only hills2 is moved, so that it starts exactly one rendered width to the right of hills1;
	/// hills3 keeps its scene position.
	/// </summary>
	void SetInitialHillPositions(){
		Vector3 newpos;
		newpos = new Vector3(hills1.transform.localPosition.x + hills1.renderer.bounds.size.x, hills2.transform.localPosition.y, hills2.transform.localPosition.z);
		hills2.transform.localPosition = newpos;
	}
	
	/// <summary>
	/// Lays platforms 2 and 3 end to end with a 2-unit gap, using renderer bounds rather than
	/// icebergwidth.
	/// </summary>
	void SetInitialPlatformPositions(){
		Vector3 newpos;
		newpos = new Vector3(platform1.transform.localPosition.x + platform1.renderer.bounds.size.x + 2f, platform2.transform.localPosition.y, platform2.transform.localPosition.z);
		platform2.transform.localPosition = newpos;
		
		newpos = new Vector3(platform2.transform.localPosition.x + platform2.renderer.bounds.size.x + 2f, platform3.transform.localPosition.y, platform3.transform.localPosition.z);
		platform3.transform.localPosition = newpos;
	}
	
	/// <summary>
	/// The factors give the parallax depth: front ice 0.6, platforms 0.5, rear ice 0.4, fun 0.125
	/// and hills 0.1. At speed 20 with direction -1, platforms move at -10 and hills at -2.
	/// </summary>
	void UpdateMovement(){
		//Separate movement vectors for each layer, all move at variable speeds
		icefrontmovement = new Vector2(Globals.scrollspeed.x * Globals.scrolldirection.x * 0.6f,0);
		platformmovement = new Vector2(Globals.scrollspeed.x * Globals.scrolldirection.x * 0.5f,0);
		icerearmovement = new Vector2(Globals.scrollspeed.x * Globals.scrolldirection.x * 0.4f,0);
		hillsmovement = new Vector2(Globals.scrollspeed.x * Globals.scrolldirection.x * 0.1f,0);
		funmovement = new Vector2(Globals.scrollspeed.x * Globals.scrolldirection.x * 0.125f,0);
		
	}
	
	//check that the x positions of the objects are still on the screen, if not move them to the back of the queue
	void CheckAndRepositionThing( Transform thing1, Transform thing2){
		// An object is moved only when it is both invisible and left of x -20. It is then placed
		// one rendered width to the right of thing2, the piece that should precede it in the
		// chain.
		if(!thing1.renderer.isVisible){
			if(thing1.transform.localPosition.x<-20){
				Vector3 newpos = new Vector3(thing2.transform.localPosition.x + thing2.renderer.bounds.size.x, thing1.transform.localPosition.y, thing1.transform.localPosition.z);
				thing1.transform.localPosition = newpos;
			}
		}
	}
	
	
	
	/// <summary>
	/// The three hills are checked as a cycle (1 after 3, 2 after 1, 3 after 2), so a recycled
	/// piece always joins the end of the strip.
	/// </summary>
	void MoveHills(float deltatime){
		//apply the movement to the hills
		hills1.rigidbody2D.velocity = hillsmovement;
		hills2.rigidbody2D.velocity = hillsmovement;
		hills3.rigidbody2D.velocity = hillsmovement;
		
		// check its off camera if it is reset the position.
		CheckAndRepositionThing(hills1, hills3);
		CheckAndRepositionThing(hills2, hills1);
		CheckAndRepositionThing(hills3, hills2);
	}

	void MoveCoins(float deltatime){
		//reposition the coins that have gone off screen
		for(int x=0;x<coins.Length;x++){
			// Coin 0 follows the last coin to close the ring; each coin here is reset with percent
			// 15.
			if(x==0){
				CheckAndRepositionCoins(coins[x], coins[coins.Length-1],15);
			}else{
				CheckAndRepositionCoins(coins[x], coins[x-1],15);
			}
		}
		for(int x=0;x<coins2.Length;x++){
			// pc becomes 50 only inside the 95-125, 195-225, 295-325 and 395-425 distance windows
			// and stays 0 elsewhere.
			int pc = 0;
			//double coins!
			if(Globals.distanceran>95 && Globals.distanceran<125){
				pc = 50;
				
			}
			
			if(Globals.distanceran>195 && Globals.distanceran<225){
				pc = 50;
			}
			if(Globals.distanceran>295 && Globals.distanceran<325){
				pc = 50;
			}
			if(Globals.distanceran>395 && Globals.distanceran<425){
				pc = 50;
			}

			if(x==0){
				CheckAndRepositionCoins(coins2[x], coins2[coins2.Length-1],pc);
			}else{
				CheckAndRepositionCoins(coins2[x], coins2[x-1],pc);
			}
		}
	}


	/// <summary>
	/// Coins use a tighter test (x below -17) than other pieces and a fixed 1.5-unit spacing after
	/// thing2, and the percent is passed to ResetCoin on each recycle.
	/// </summary>
	void CheckAndRepositionCoins( Transform thing1, Transform thing2, int percent){
		if(!thing1.renderer.isVisible){
			if(thing1.transform.localPosition.x<-17){
				Vector3 newpos = new Vector3(thing2.transform.localPosition.x + 1.5f, thing1.transform.localPosition.y, thing1.transform.localPosition.z);
				thing1.transform.localPosition = newpos;
				thing1.GetComponent<itembounce>().ResetCoin(percent);
			}
		}
	}

	void MoveFun(float deltatime){
		//apply the movement to the fun object
		if(fun!=null){

			// Once the object passes x -550 it is destroyed, and a destroyed Unity object compares
			// equal to null, so the check above skips it from then on.
			fun.rigidbody2D.velocity = funmovement;
			if(fun.localPosition.x<-550){
				Destroy(fun.gameObject);
			}
		}
	}
	
	void MoveIceFront(float deltatime){
		// see above comments on MoveHills() for movement system.
		icefront1.rigidbody2D.velocity = icefrontmovement;
		icefront2.rigidbody2D.velocity = icefrontmovement;
		icefront3.rigidbody2D.velocity = icefrontmovement;
		
		CheckAndRepositionThing(icefront1, icefront3);
		CheckAndRepositionThing(icefront2, icefront1);
		CheckAndRepositionThing(icefront3, icefront2);
	}
	
	void MoveIceRear(float deltatime){
		
		// see above comments on MoveHills() for movement system.
		icerear1.rigidbody2D.velocity = icerearmovement;
		icerear2.rigidbody2D.velocity = icerearmovement;
		icerear3.rigidbody2D.velocity = icerearmovement;
		icerear4.rigidbody2D.velocity = icerearmovement;
		
		CheckAndRepositionThing(icerear1, icerear4);
		CheckAndRepositionThing(icerear2, icerear1);
		CheckAndRepositionThing(icerear3, icerear2);
		CheckAndRepositionThing(icerear4, icerear3);
	}
	
	void MovePlatform(float deltatime){
		//apply the movement to the platforms
		platform1.rigidbody2D.velocity = platformmovement;
		platform2.rigidbody2D.velocity = platformmovement;
		platform3.rigidbody2D.velocity = platformmovement;
		platform4.rigidbody2D.velocity = platformmovement;
		platform5.rigidbody2D.velocity = platformmovement;
		platform6.rigidbody2D.velocity = platformmovement;
		
		// One state and one gap are rolled per physics step and shared by all six checks, so
		// platforms recycled in the same step get the same state and gap.
		int icestate = GetIceBergState();
		float gapsize = GetGap();
		
		
		// Platform 1 follows platform 6 to close the ring; each later check reads the position its
		// predecessor may have just been given.
		CheckIcebergPos(platform1, platform6, icestate, gapsize, enemydog1);
		CheckIcebergPos(platform2, platform1, icestate, gapsize, enemydog2);
		CheckIcebergPos(platform3, platform2, icestate, gapsize, enemydog3);
		CheckIcebergPos(platform4, platform3, icestate, gapsize, enemydog4);
		CheckIcebergPos(platform5, platform4, icestate, gapsize, enemydog5);
		CheckIcebergPos(platform6, platform5, icestate, gapsize, enemydog6);

		CheckEagleAlert(platform1);
		CheckEagleAlert(platform2);
		CheckEagleAlert(platform3);
		CheckEagleAlert(platform4);
		CheckEagleAlert(platform5);
		CheckEagleAlert(platform6);

	}
	
	// reposition the current icebergs as off screen, give it a new iceberg state and a gapsize relative to the passed in one.
	// also spawn the baddies and packages at appropriate places.
	void CheckIcebergPos(Transform p1, Transform p2, int icestate, float gapsize, Transform edog){
		// Uses the same centre-to-centre spacing as SetIcePos, with SetState called first so that
		// icebergwidth reflects the new state.
		if(!p1.renderer.isVisible){
			if(p1.transform.localPosition.x<-20){
				//set the new iceberg state
				p1.GetComponent<IcebergScript>().SetState(icestate);
				float bergwidth1 = p1.GetComponent<IcebergScript>().icebergwidth();
				float bergwidth2 = p2.GetComponent<IcebergScript>().icebergwidth();
				Vector3 newpos = new Vector3(p2.transform.localPosition.x+(bergwidth2*0.5f)+(bergwidth1*0.5f)+gapsize, p1.transform.localPosition.y,p1.transform.localPosition.z);
				p1.transform.localPosition = newpos;
				

				//state = 0 2 full blobs (iceberg 1)
				//state = 1 3.5 blobs (iceberg 2)
				//state = 2 3 blobs (iceberg 3)
				//state = 3 1.5 blobs (iceberg 4)

				//setup the baddies
				if(icestate==0){
					// State 0 always gets two power-up rolls 4 units either side of centre, plus a
					// centre roll when its dog comes out as none. State 3 gets neither a dog nor a
					// power-up, and states 1 and 2 get only a centre roll.
					Globals.enemydogtype dogstate = PickDogState();
					edog.GetComponent<EnemyDogScript>().SetDogState(dogstate);
					if(dogstate == Globals.enemydogtype.none){
						PickPowerUp(p1.transform.localPosition);
					}
					PickPowerUp(new Vector3(p1.transform.localPosition.x-4f, p1.transform.localPosition.y,p1.transform.localPosition.z));
					PickPowerUp(new Vector3(p1.transform.localPosition.x+4f, p1.transform.localPosition.y,p1.transform.localPosition.z));
				}else if(icestate==3){
					edog.GetComponent<EnemyDogScript>().SetDogState(Globals.enemydogtype.none);
				}else{
					edog.GetComponent<EnemyDogScript>().SetDogState(Globals.enemydogtype.none);
					PickPowerUp(p1.transform.localPosition);
				}
				
				
			}
		}
		
	}

	/// <summary>
	/// Fires once per raised alerteagle flag, on the first step the berg is left of x 20. Clearing
	/// the flag prevents repeats, and the vulture notice goes only to the low and high vultures.
	/// </summary>
	void CheckEagleAlert(Transform berg){
		if(berg.GetComponent<IcebergScript>().alerteagle){
			if(berg.transform.localPosition.x<20){
				berg.GetComponent<IcebergScript>().alerteagle = false;
				sturgeon.GetComponent<SturgeonScript>().SendOutSturgeon();
				eagle.GetComponent<EagleScript>().SendOutEagle();
				vulturelow.GetComponent<VultureScript>().DalmationBoatAhead();
				vulturehigh.GetComponent<VultureScript>().DalmationBoatAhead();
			}
		}
		
	}
	
	//logic for how the different dogs get picked. dont make it too harsh too quickly, add new ones one at a time
	Globals.enemydogtype PickDogState(){
		// rand runs from 0 to 99 and is compared against rising cumulative bounds. A bound left at
		// 101 catches every roll from the previous bound up to 99, so the first type still at 101
		// takes the rest. Below 20 that means 33% none and 67% beagle. At distance 100, rolls 0-19
		// give none, 20-29 beagle, 30-39 doberman, 40-59 running doberman and 60-99 high-jump
		// bulldog. Beyond 180, rolls 90-99 give the low-jump bulldog.
		Globals.enemydogtype retVal = Globals.enemydogtype.none;
		int rand = Random.Range(0,100);
		//33% chance of no dog at first, otherwise a beagle; increase the chance of getting something nasty from there on in
		int percentagenone = 33;
		int percentagebeagle = 100;
		int percentagedob = 101;
		int percentdobrun = 101;
		int percentbullbighigh = 101;
		int percentbullcannon=101;
		int percentbullbiglow = 101;
		
		if(Globals.distanceran>20){
			percentagenone = 25;
			percentagebeagle = 60;
		}
		
		if(Globals.distanceran>45){
			percentagenone = 25;
			percentagebeagle = 40;
			percentagedob = 60;
		}
		
		if(Globals.distanceran>75){
			percentagenone = 20;
			percentagebeagle = 30;
			percentagedob = 40;
			percentdobrun = 60;
		}

		if(Globals.distanceran>110){
			percentagenone = 20;
			percentagebeagle = 30;
			percentagedob = 40;
			percentdobrun = 50;
			percentbullbighigh = 60;
		}

		if(Globals.distanceran>150){
			percentagenone = 20;
			percentagebeagle = 30;
			percentagedob = 40;
			percentdobrun = 50;
			percentbullbighigh = 60;
			percentbullcannon = 70;
		}

		if(Globals.distanceran>180){
			percentagenone = 15;
			percentagebeagle = 30;
			percentagedob = 45;
			percentdobrun = 60;
			percentbullbighigh = 75;
			percentbullcannon = 90;
		}




		
		if(rand<percentagenone){retVal = Globals.enemydogtype.none;}
		else if(rand<percentagebeagle){retVal = Globals.enemydogtype.beagle;}//beagles
		else if(rand<percentagedob){retVal = Globals.enemydogtype.doberman;}//dobermans
		else if(rand<percentdobrun){retVal = Globals.enemydogtype.runningdoberman;}//runningdoberman
		else if(rand<percentbullbighigh){retVal = Globals.enemydogtype.bulldoghighjump;}//bulldog big high jump
		else if(rand<percentbullcannon){retVal = Globals.enemydogtype.cannondog;}//bulldog cannon
		else if(rand<percentbullbiglow){retVal = Globals.enemydogtype.bulldoglowjump;}//bulldog big low jump
		
		//no dogs between 200 and 315m
		if(Globals.distanceran>200 && Globals.distanceran<315){
			// Between 200 and 315 the result is forced to none whatever the roll, though the
			// random number has still been drawn.
			retVal = Globals.enemydogtype.none;
		}
		
		return retVal;
	}

	void PickPowerUp(Vector3 pos){
		// Rolls 0 to 19: 0 places item type 0 (5%), 1 to 3 place type 1 (15%), and 4 to 19 place
		// nothing (80%).
		int rand = Random.Range(0,20);
		if(rand==0){
			for(int i=0;i<powerupitems.Length;i++){
				itembounce thing = powerupitems[i].GetComponent<itembounce>();
				if(!thing.isActive){
					thing.InitItem(0, pos);
					break;
				}
			}
		}
		else if(rand < 4){
			for(int i=0;i<powerupitems.Length;i++){
				itembounce thing = powerupitems[i].GetComponent<itembounce>();
				if(!thing.isActive){
					thing.InitItem(1, pos);
					break;
				}
			}
		}

	}
	
}
