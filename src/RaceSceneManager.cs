/*
 * Runs the race level: it fades the scene in from white, chains six iceberg platforms with gaps,
 * dogs and powerups, then scrolls layered scenery at different speeds until the wash boat reaches
 * the player's dog. Update drives a state machine held in Globals.GameState (prestart, starting,
 * playing, raceoverslowing, raceoverwait, prefadeout, fadingout), while FixedUpdate turns
 * Globals.scrollspeed into rigidbody velocities and recycles off-screen pieces to the right end of
 * their chain. Distance and time run are kept in Globals and unlock harder dogs, vultures and snow
 * as the run goes on. A finish under 60 seconds unlocks a character, and the best time is saved.
 */
using UnityEngine;

public class RaceSceneManager : MonoBehaviour
{
    public AudioClip newcharactersound;
    /// <summary>
    /// Length of each white-overlay fade in seconds; it counts down from 1 for the fade-in and is
    /// set back to 1 for the fade-out.
    /// </summary>
    private float fadeouttimer = 1.0f;

    /// <summary>
    /// Per-layer velocities, recomputed every FixedUpdate by UpdateMovement from the shared scroll
    /// speed and direction.
    /// </summary>
    private Vector2 hillsmovement;
    private Vector2 platformmovement;
    private Vector2 icerearmovement;
    private Vector2 icefrontmovement;

    //this info needed to set up the scene
    public Transform hills1;
    public Transform hills2;
    public Transform hills3;

    public Transform icefront1;
    public Transform icefront2;
    public Transform icefront3;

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

    public Transform icerear1;
    public Transform icerear2;
    public Transform icerear3;
    public Transform icerear4;

    public Transform dogsworth;
    private Animator dogsworthAnimator;

    public Transform vulturehigh;
    public Transform vulturelow;

    public Transform eagle;
    public Transform sturgeon;

    public Transform WashBoat;
    /// <summary>
    /// Set once the boat's x drops below 100. No code here sets it back to false, so every later
    /// iceberg is built in the boat-range layout.
    /// </summary>
    private bool washboatinrange;
    /// <summary>
    /// Flips on the first time an iceberg is recycled while the boat is in range, so only that one
    /// berg gets state 4 and a gap of 5.
    /// </summary>
    private bool madestartoflongice;

    /// <summary>
    /// Pool of reusable powerup objects, each needing an itembounce component. PickPowerUp takes
    /// the first inactive one, so at most this many can be live at once.
    /// </summary>
    public Transform[] powerupitems = new Transform[10];
    /// <summary>
    /// Position in a repeating cycle of ten PickPowerUp calls; initial and recycled bergs share it.
    /// </summary>
    private int powerupcount;

    public TextMesh score;
    public TextMesh bestscore;

    //messages
    public Transform endlevel;
    public Transform tutorial;
    private MoveAndBounce tutorialMoveAndBounce;
    public Transform unlockpop;
    
    //other stuff
    public Transform opaquelayer;
    private float fadeValue;
    public Transform HUDstartgame;
    
    private bool setinitialstuff = false;
    /// <summary>
    /// While above zero, Update returns early, which freezes the state machine after the race ends
    /// and during the unlock popup.
    /// </summary>
    private float pausetimer;

    // Use this for initialization
    private void Start()
    {
        // The overlay starts fully opaque white at y=0 so it covers the scene until the prestart
        // fade moves it away.
        Application.targetFrameRate = 60;
        Globals.GameMode = Globals.gamemode.race;

        opaquelayer.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        opaquelayer.transform.localPosition = new Vector3(opaquelayer.transform.localPosition.x, 0f, opaquelayer.transform.localPosition.z);

        Globals.ResetGlobals();

        SetInitialHillPositions();

        tutorial.GetComponent<MoveAndBounce>().MoveUp();

        // Speed and direction are zeroed so nothing scrolls before the starting state sets a real
        // speed.
        Globals.scrollspeed = new Vector2(0f, 0f);
        Globals.scrolldirection = new Vector2(0f, 0f);

        dogsworthAnimator = dogsworth.GetComponent<Animator>();
        tutorialMoveAndBounce = tutorial.GetComponent<MoveAndBounce>();
    }

    /// <summary>
    /// Builds the opening chain once, from the first prestart Update. Platforms 1 and 2 are forced
    /// to state 0 with no dog, and platform 2 always gets three powerup attempts at x-4, x and x+4.
    /// Platforms 3 to 6 get random states. A state-0 berg gets a dog roll and two flanking
    /// powerups, and any other state gets one centred powerup. Platform1 keeps its scene position,
    /// and each later one is placed after the one before it.
    /// </summary>
    private void SetInitialStuff()
    {
        //first icebergs ensure enough space to get race start
        //first big iceberg has some powerups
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

        // Order matters: each call reads the position just written for the previous platform.
        SetIcePos(platform2, platform1, GetGap());
        SetIcePos(platform3, platform2, GetGap());
        SetIcePos(platform4, platform3, GetGap());
        SetIcePos(platform5, platform4, GetGap());
        SetIcePos(platform6, platform5, GetGap());

        //set power ups
        PickPowerUp(new Vector3(platform2.transform.localPosition.x - 4f, platform2.transform.localPosition.y, platform2.transform.localPosition.z));
        PickPowerUp(platform2.transform.localPosition);
        PickPowerUp(new Vector3(platform2.transform.localPosition.x + 4f, platform2.transform.localPosition.y, platform2.transform.localPosition.z));

        if (icethree == 0)
        {
            enemydog3.GetComponent<EnemyDogScript>().SetDogState(PickDogState());
            PickPowerUp(new Vector3(platform3.transform.localPosition.x - 4f, platform3.transform.localPosition.y, platform3.transform.localPosition.z));
            PickPowerUp(new Vector3(platform3.transform.localPosition.x + 4f, platform3.transform.localPosition.y, platform3.transform.localPosition.z));
        }
        else
        {
            enemydog3.GetComponent<EnemyDogScript>().SetDogState(Globals.enemydogtype.none);
            PickPowerUp(platform3.transform.localPosition);
        }

        if (icefour == 0)
        {
            enemydog4.GetComponent<EnemyDogScript>().SetDogState(PickDogState());
            PickPowerUp(new Vector3(platform4.transform.localPosition.x - 4f, platform4.transform.localPosition.y, platform4.transform.localPosition.z));
            PickPowerUp(new Vector3(platform4.transform.localPosition.x + 4f, platform4.transform.localPosition.y, platform4.transform.localPosition.z));
        }
        else
        {
            enemydog4.GetComponent<EnemyDogScript>().SetDogState(Globals.enemydogtype.none);
            PickPowerUp(platform4.transform.localPosition);
        }

        if (icefive == 0)
        {
            enemydog5.GetComponent<EnemyDogScript>().SetDogState(PickDogState());
            PickPowerUp(new Vector3(platform5.transform.localPosition.x - 4f, platform5.transform.localPosition.y, platform5.transform.localPosition.z));
            PickPowerUp(new Vector3(platform5.transform.localPosition.x + 4f, platform5.transform.localPosition.y, platform5.transform.localPosition.z));
        }
        else
        {
            enemydog5.GetComponent<EnemyDogScript>().SetDogState(Globals.enemydogtype.none);
            PickPowerUp(platform5.transform.localPosition);
        }

        if (icesix == 0)
        {
            enemydog6.GetComponent<EnemyDogScript>().SetDogState(PickDogState());
            PickPowerUp(new Vector3(platform6.transform.localPosition.x - 4f, platform6.transform.localPosition.y, platform6.transform.localPosition.z));
            PickPowerUp(new Vector3(platform6.transform.localPosition.x + 4f, platform6.transform.localPosition.y, platform6.transform.localPosition.z));
        }
        else
        {
            enemydog6.GetComponent<EnemyDogScript>().SetDogState(Globals.enemydogtype.none);
            PickPowerUp(platform6.transform.localPosition);
        }



    }

    /// <summary>
    /// Places p1 to the right of p2, using each berg's icebergwidth as a centred width. Example: p2
    /// at x=10 with width 6, p1 width 4, gap 3.5 gives 10+3+2+3.5 = 18.5. Only x changes, and p1
    /// keeps its own y and z.
    /// </summary>
    private void SetIcePos(Transform p1, Transform p2, float gapsize)
    {
        float iw1 = p1.GetComponent<IcebergScript>().icebergwidth();
        float iw2 = p2.GetComponent<IcebergScript>().icebergwidth();

        Vector3 pos = new Vector3(p2.transform.localPosition.x + (iw2*0.5f) + (iw1*0.5f) + gapsize, p1.transform.localPosition.y, p1.transform.localPosition.z);
        p1.transform.localPosition = pos;
    }

    /// <summary>
    /// Picks an iceberg state the same way MovePlatform does. In boat range it returns 4 for the
    /// first berg and 5 after that. Otherwise Random.Range(0,21) gives 0-10 → state 0 (11 in 21),
    /// 11-15 → 1, and 16-20 → 2. State 3 is only reachable once dalmatians are unlocked and the
    /// roll becomes 26, so 21-25 → 3 (5 in 26).
    /// </summary>
    private int GetIceBergState()
    {
        int icestate = 1;

        if (washboatinrange)
        {
            icestate = 5;
            if (!madestartoflongice)
            {
                icestate = 4;
            }
        }
        else
        {
            //lots of dalmations make it harder

            int roll = 21;

            if (Globals.dalamationsunlocked)
            {
                roll = 26;
            }

            int rand = Random.Range(0, roll);
            if (rand < 11)
            {
                icestate = 0;
            }
            else if (rand < 16)
            {
                icestate = 1;
            }
            else if (rand < 21)
            {
                icestate = 2;
            }
            else
            {
                icestate = 3; //idler
            }

        }

        return icestate;
    }

    /// <summary>
    /// Gap to leave before the next berg. In boat range it is 5 for the first berg and 0 after
    /// that, so the bergs touch. Otherwise it is a random float from a band that shifts up with
    /// speed: 3-4, then 3.5-4.5 above 21, then 4-5 above 26. Both checks run, so at speed 30 the
    /// second one wins.
    /// </summary>
    private float GetGap()
    {
        float gapsize = 3f;

        if (washboatinrange)
        {
            gapsize = 0;
            if (!madestartoflongice)
            {
                gapsize = 5f;
            }
        }
        else
        {
            //random range for gap size between two icebergs
            float mingap = 3f;
            float maxgap = 4f;

            if (Globals.scrollspeed.x > 21f)
            {
                mingap = 3.5f;
                maxgap = 4.5f;
            }

            if (Globals.scrollspeed.x > 26f)
            {
                mingap = 4.0f;
                maxgap = 5f;
            }

            gapsize = Random.Range(mingap, maxgap);
        }

        return gapsize;
    }

    // Update is called once per frame
    private void Update()
    {

        // Decrements first, then checks again, so the frame in which the timer crosses zero
        // carries on into the state machine instead of waiting one more frame.
        if (pausetimer > 0f)
        {
            pausetimer -= Time.deltaTime;
            if (pausetimer > 0f)
            {
                return;
            }
        }

        //fade in and show hud
        if (Globals.GameState == Globals.gamestate.prestart)
        {
            if (!setinitialstuff)
            {
                SetInitialStuff();
                setinitialstuff = true;
            }

            // Alpha falls linearly from 1 to 0 over about one second. At the end, the start
            // button's collider is enabled and the overlay is moved up to y=40, out of the way.
            if (fadeouttimer > 0.0f)
            {
                fadeouttimer -= Time.deltaTime;

                fadeValue = Mathf.Max(0, (fadeouttimer / 1f));

                opaquelayer.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, fadeValue);

                //end
                if (fadeouttimer <= 0f)
                {
                    HUDstartgame.collider.enabled = true;
                    opaquelayer.transform.localPosition = new Vector3(opaquelayer.transform.localPosition.x, 40f, opaquelayer.transform.localPosition.z);
                }
            }
        }
        else if (Globals.GameState == Globals.gamestate.starting)
        {
            //dog run
            dogsworthAnimator.Play(Globals.characteranimationPrefix + "run", 0, 0f);

            // Moves on to playing in the same frame, so this block runs once: the dog's run
            // animation starts from frame 0, scrolling starts leftward at minspeed+2, and the
            // tutorial slides down to y=-20.
            Globals.GameState = Globals.gamestate.playing;
            Globals.scrollspeed = new Vector2(Globals.minspeed + 2f, 1f);
            Globals.scrolldirection = new Vector2(-1.0f, 0.0f);

            tutorialMoveAndBounce.movingDownEndPos = new Vector2(0.0f, -20f);
            tutorialMoveAndBounce.MoveDown();
            
        }
        else if (Globals.GameState == Globals.gamestate.playing)
        {
            //invincible timer after losing a life
            if (Globals.invincibletimer > 0f)
            {
                Globals.invincibletimer -= Time.deltaTime;
                if (Globals.invincibletimer <= 0f)
                {
                    Globals.invincible = false;
                }
            }

            // Distance grows at a tenth of the scroll speed per second. For example, at speed 20
            // it adds 2 per second, so the dalmatian unlock at 40 comes after about 20 seconds.
            Globals.distanceran += Time.deltaTime * Globals.scrollspeed.x * 0.1f;
            Globals.timeran += Time.deltaTime;

            //unlock stuff based on distance ran
            if (Globals.distanceran > 40f && !Globals.dalamationsunlocked)
            {
                Globals.dalamationsunlocked = true;
            }

            // The low vultures start at 95, before the high ones at 110. Each block fires once
            // because its Globals flag is set in the same step.
            if (Globals.distanceran > 110f && !Globals.vulturehighunlocked)
            {
                Globals.vulturehighunlocked = true;
                vulturehigh.GetComponent<VultureScript>().StartVultures();
                //start vultures flying
            }

            if (Globals.distanceran > 95f && !Globals.vulturelowunlocked)
            {
                Globals.vulturelowunlocked = true;
                vulturelow.GetComponent<VultureScript>().StartVultures();
                //start vultures flying
            }

            if (Globals.distanceran > 130f && !Globals.snowing)
            {
                Globals.snowing = true;
            }

            if (WashBoat.localPosition.x < 100f && !washboatinrange)
            {
                washboatinrange = true;
            }

            // The race is won when the boat's x reaches or passes the dog's x.
            if (WashBoat.transform.localPosition.x <= dogsworth.transform.localPosition.x)
            {
                Globals.GameState = Globals.gamestate.raceoverslowing;
                //you win the race!
            }
        }
        else if (Globals.GameState == Globals.gamestate.raceoverslowing)
        {
            // Slows by 0.5 per frame, clamped at zero. For example, from speed 25 it takes 50
            // frames, about 0.83 s at the 60 fps target, to stop.
            float speed = Mathf.Max(0f, Globals.scrollspeed.x - 0.5f);
            Globals.scrollspeed = new Vector2(speed, Globals.scrollspeed.y);

            if (speed == 0f)
            {
                Globals.GameState = Globals.gamestate.raceoverwait;
                // A 2 second pause before showing results. If the character unlock fires, it is
                // replaced by 4 seconds so the popup and sound can play.
                pausetimer = 2f;

                //brown lurcher unlock - here, racing
                if (!Globals.character4unlocked)
                {
                    if (Globals.timeran < 60f)
                    {
                        Globals.SaveIntToPlayerPrefs("character4unlocked", 1);
                        Globals.character4unlocked = true;
                        unlockpop.GetComponent<UnlockScript>().Show(2);

                        if (Globals.audioOn)
                        {
                            AudioSource.PlayClipAtPoint(newcharactersound, transform.position);
                        }
                        pausetimer = 4.0f;

                    }
                }

            }
        }
        else if (Globals.GameState == Globals.gamestate.raceoverwait)
        {
            // Runs every frame in this state. Example: timeran 75.456 floors to 75, so minutes=1
            // and seconds=15; 7545.6 floors to 7545, %100 gives 45, and the text is "1:15.45".
            int minutes = Mathf.FloorToInt(Globals.timeran)/60;
            int seconds = Mathf.FloorToInt(Globals.timeran)%60;
            int fraction = Mathf.FloorToInt(Globals.timeran * 100) % 100;
            score.text = minutes + ":" + seconds.ToString("00") + "." + fraction.ToString("00");

            // A new best is saved only when strictly faster. The stored best is then formatted the
            // same way as the current time.
            if (Globals.timeran < Globals.timeranbest)
            {
                Globals.timeranbest = Globals.timeran;
                Globals.SaveFloatToPlayerPrefs("timeranbest", Globals.timeranbest);
            }

            minutes = Mathf.FloorToInt(Globals.timeranbest) / 60;
            seconds = Mathf.FloorToInt(Globals.timeranbest) % 60;
            fraction = Mathf.FloorToInt(Globals.timeranbest * 100) % 100;
            bestscore.text = minutes + ":" + seconds.ToString("00") + "." + fraction.ToString("00");
            //show endoflevel message

            endlevel.GetComponent<MoveAndBounce>().MoveDown();
        }
        else if (Globals.GameState == Globals.gamestate.raceover)
        { 
        }
        else if (Globals.GameState == Globals.gamestate.prefadeout)
        {
            // Resets the overlay to transparent white at y=0 and rearms the one-second timer. The
            // state then moves on to fadingout the same frame.
            opaquelayer.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0f);
            opaquelayer.transform.localPosition = new Vector3(opaquelayer.transform.localPosition.x, 0f, opaquelayer.transform.localPosition.z);
            fadeValue = 0f;
            fadeouttimer = 1f;
            Globals.GameState = Globals.gamestate.fadingout;
        }
        else if (Globals.GameState == Globals.gamestate.fadingout)
        {
            //fade to white then back to main menu
            if (fadeouttimer > 0.0f)
            {
                fadeouttimer -= Time.deltaTime;

                // The inverse of the fade-in: alpha rises from 0 to 1. Once the timer runs out,
                // the loading scene is loaded.
                fadeValue = Mathf.Max(0, 1f - (fadeouttimer / 1f));

                opaquelayer.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, fadeValue);
            }
            else
            {
                Application.LoadLevel("loadingscene");
            }
        }
    }

    /// <summary>
    /// UpdateMovement must run first so that each Move method assigns this step's velocities.
    /// Before starting, scrollspeed is zero, so every layer stands still.
    /// </summary>
    private void FixedUpdate()
    {
        //update any movement variables
        UpdateMovement();

        //move objects that move
        MoveHills(Time.deltaTime);

        MoveIceFront(Time.deltaTime);

        MovePlatform(Time.deltaTime);

        MoveIceRear(Time.deltaTime);

        MoveWashBoat(Time.deltaTime);
    }

    /// <summary>
    /// Only hills2 is moved, to sit one rendered width after hills1. hills3 starts wherever the
    /// scene placed it.
    /// </summary>
    private void SetInitialHillPositions()
    {
        Vector3 newpos = new Vector3(hills1.transform.localPosition.x + hills1.renderer.bounds.size.x, hills2.transform.localPosition.y, hills2.transform.localPosition.z);
        hills2.transform.localPosition = newpos;
    }

    private void SetInitialPlatformPositions()
    {
        Vector3 newpos = new Vector3(platform1.transform.localPosition.x + platform1.renderer.bounds.size.x + 2f, platform2.transform.localPosition.y, platform2.transform.localPosition.z);
        platform2.transform.localPosition = newpos;
        newpos = new Vector3(platform2.transform.localPosition.x + platform2.renderer.bounds.size.x + 2f, platform3.transform.localPosition.y, platform3.transform.localPosition.z);
        platform3.transform.localPosition = newpos;
    }

    /// <summary>
    /// Parallax factors scale the shared speed; direction -1 makes them leftward. Example at speed
    /// 20: ice front -12, platforms and boat -10, ice rear -8, hills -2.
    /// </summary>
    private void UpdateMovement()
    {
        //much faster
        icefrontmovement = new Vector2(Globals.scrollspeed.x * Globals.scrolldirection.x*0.6f, 0.0f);

        //same speed as character and explosion
        platformmovement = new Vector2(Globals.scrollspeed.x  * Globals.scrolldirection.x*0.5f, 0.0f);

        //slower
        icerearmovement = new Vector2(Globals.scrollspeed.x * Globals.scrolldirection.x * 0.4f, 0.0f);

        //slowest
        hillsmovement = new Vector2(Globals.scrollspeed.x * Globals.scrolldirection.x*0.1f, 0.0f);
    }

    /// <summary>
    /// Recycling for a ring of scenery pieces. Once thing1 is off-screen and past x=-20, it is
    /// moved to start one rendered width after thing2, its predecessor in the ring. Both conditions
    /// are needed, so a piece that is merely hidden on the right is left alone.
    /// </summary>
    private void CheckAndRepositionThing(Transform thing1, Transform thing2)
    {
        if (!thing1.renderer.isVisible)
        {
            if (thing1.transform.localPosition.x < -20f)
            {
                Vector3 newpos = new Vector3(thing2.transform.localPosition.x + thing2.renderer.bounds.size.x, thing1.transform.localPosition.y, thing1.transform.localPosition.z);
                thing1.transform.localPosition = newpos;
            }
        }
    }

    private void MoveHills(float deltatime)
    {
        hills1.rigidbody2D.velocity = hillsmovement;
        hills2.rigidbody2D.velocity = hillsmovement;
        hills3.rigidbody2D.velocity = hillsmovement;

        // The ring order makes each piece follow the one before it, with hills1 wrapping to follow
        // hills3.
        CheckAndRepositionThing(hills1, hills3);
        CheckAndRepositionThing(hills2, hills1);
        CheckAndRepositionThing(hills3, hills2);

    }

    
    private void MoveIceFront(float deltatime)
    {
        icefront1.rigidbody2D.velocity = icefrontmovement;
        icefront2.rigidbody2D.velocity = icefrontmovement;
        icefront3.rigidbody2D.velocity = icefrontmovement;

        CheckAndRepositionThing(icefront1, icefront3);
        CheckAndRepositionThing(icefront2, icefront1);
        CheckAndRepositionThing(icefront3, icefront2);
    }

    private void MoveIceRear(float deltatime)
    {
        
        icerear1.rigidbody2D.velocity = icerearmovement;
        icerear2.rigidbody2D.velocity = icerearmovement;
        icerear3.rigidbody2D.velocity = icerearmovement;
        icerear4.rigidbody2D.velocity = icerearmovement;

        CheckAndRepositionThing(icerear1, icerear4);
        CheckAndRepositionThing(icerear2, icerear1);
        CheckAndRepositionThing(icerear3, icerear2);
        CheckAndRepositionThing(icerear4, icerear3);

    }

    private void MoveWashBoat(float deltatime)
    {

    }

    /// <summary>
    /// The boat shares the platform velocity, so it keeps its place relative to the icebergs. One
    /// state and one gap are picked per physics step and shared by all six checks, but usually no
    /// berg is off-screen, so they are simply discarded.
    /// </summary>
    private void MovePlatform(float deltatime)
    {
        //update washboat
        WashBoat.rigidbody2D.velocity = platformmovement;

        //if the platform is invis then reposition it
        platform1.rigidbody2D.velocity = platformmovement;
        platform2.rigidbody2D.velocity = platformmovement;
        platform3.rigidbody2D.velocity = platformmovement;
        platform4.rigidbody2D.velocity = platformmovement;
        platform5.rigidbody2D.velocity = platformmovement;
        platform6.rigidbody2D.velocity = platformmovement;

        int icestate = 1;
        float gapsize = 3f;

        if (washboatinrange)
        {
            gapsize = 0f;
            icestate = 5;
            if (!madestartoflongice)
            {
                icestate = 4;
                gapsize = 5f;
            }
        }
        else
        {
            //lots of dalmations make it harder

            int roll = 21;
            
            if (Globals.dalamationsunlocked)
            {
                roll = 26;
            }

            int rand = Random.Range(0, roll);
            if (rand < 11)
            {
                icestate = 0;
            }
            else if (rand < 16)
            {
                icestate = 1;
            }
            else if (rand < 21)
            {
                icestate = 2;
            }
            else
            {
                icestate = 3; //idler
            }

            //extra gap the faster it gets
            //random range for gap size between two icebergs

            float mingap = 3f;
            float maxgap = 4f;

            if (Globals.scrollspeed.x > 21f)
            {
                mingap = 3.5f;
                maxgap = 4.5f;
            }

            if (Globals.scrollspeed.x > 26f)
            {
                mingap = 4.0f;
                maxgap = 5f;
            }

            gapsize = Random.Range(mingap, maxgap);
        }


        // platform1 wraps to follow platform6, closing the six-berg ring.
        CheckIcebergPos(platform1, platform6, icestate, gapsize, enemydog1);
        CheckIcebergPos(platform2, platform1, icestate, gapsize, enemydog2);
        CheckIcebergPos(platform3, platform2, icestate, gapsize, enemydog3);
        CheckIcebergPos(platform4, platform3, icestate, gapsize, enemydog4);
        CheckIcebergPos(platform5, platform4, icestate, gapsize, enemydog5);
        CheckIcebergPos(platform6, platform5, icestate, gapsize, enemydog6);
        
        //check for eagle and sturgeon
        CheckEagleAlert(platform1);
        CheckEagleAlert(platform2);
        CheckEagleAlert(platform3);
        CheckEagleAlert(platform4);
        CheckEagleAlert(platform5);
        CheckEagleAlert(platform6);
    }

    /// <summary>
    /// Recycles p1 once it is invisible and past x=-20, placing it after p2 with the same
    /// centred-width rule as SetIcePos. The state and gap were chosen before this call, so the berg
    /// that flips madestartoflongice still gets state 4 and gap 5. After that, bergs get state 5
    /// and gap 0. In state 0 a dog is rolled, with flanking powerups at x±4 plus a centre one when
    /// no dog is picked. State 3 gets nothing, and any other state gets one centred powerup.
    /// </summary>
    private void CheckIcebergPos(Transform p1, Transform p2, int icestate, float gapsize, Transform edog)
    {
        if (!p1.renderer.isVisible)
        {
            if (p1.transform.localPosition.x < -20f)
            {
                if (washboatinrange)
                {
                    if (!madestartoflongice)
                    {
                        madestartoflongice = true;
                    }
                }

                //set state
                p1.GetComponent<IcebergScript>().SetState(icestate);

                //check that we are not inside the other iceberg
                float iw1 = p1.GetComponent<IcebergScript>().icebergwidth();
                float iw2 = p2.GetComponent<IcebergScript>().icebergwidth();
                Vector3 newpos = new Vector3(p2.transform.localPosition.x + (iw2 * 0.5f) + (iw1 * 0.5f) + gapsize, p1.transform.localPosition.y, p1.transform.localPosition.z);
                p1.transform.localPosition = newpos;

                //also set dog state
                if (icestate == 0)
                {
                    Globals.enemydogtype dogstate = PickDogState();
                    edog.GetComponent<EnemyDogScript>().SetDogState(dogstate);
                    //with no dog there is also a power up in the middle
                    if (dogstate == Globals.enemydogtype.none)
                    {
                        PickPowerUp(p1.transform.localPosition);
                    }
                    PickPowerUp(new Vector3(p1.transform.localPosition.x - 4f, p1.transform.localPosition.y, p1.transform.localPosition.z));
                    PickPowerUp(new Vector3(p1.transform.localPosition.x + 4f, p1.transform.localPosition.y, p1.transform.localPosition.z));
                }
                else
                {
                    if (icestate == 3) //idler berg
                    {
                        //nothing on this now
                        edog.GetComponent<EnemyDogScript>().SetDogState(Globals.enemydogtype.none);
                    }
                    else
                    {
                        edog.GetComponent<EnemyDogScript>().SetDogState(Globals.enemydogtype.none);
                        PickPowerUp(p1.transform.localPosition);
                    }
                }

            }
        }
    }


    /// <summary>
    /// Fires once for each berg flag set elsewhere, when that berg scrolls left of x=20. It clears
    /// the flag, then sends out the sturgeon and eagle and warns both vulture groups.
    /// </summary>
    private void CheckEagleAlert(Transform berg)
    {
        if (berg.GetComponent<IcebergScript>().alerteagle == true)
        {
            //is it time
            if (berg.transform.localPosition.x < 20f)
            {
                berg.GetComponent<IcebergScript>().alerteagle = false;
                sturgeon.GetComponent<SturgeonScript>().SendOutSturgeon();
                eagle.GetComponent<EagleScript>().SendOutEagle();
                vulturelow.GetComponent<VultureScript>().DalmationBoatAhead();
                vulturehigh.GetComponent<VultureScript>().DalmationBoatAhead();
            }
        }
    }

    /// <summary>
    /// Rolls 0-99 against cumulative thresholds that rise with distance, where 101 means
    /// unreachable. Base: 33% none, 67% beagle. Over 25: 25 none, 15 beagle, 20 doberman, 40
    /// running doberman. Over 60: 20/10/10/20, then 40 bulldog high jump. Over 90: 20/10/10/10/10,
    /// then 40 cannon dog. Over 110: 15 none, 10 beagle, 5 doberman, 20 running, 20 high jump, 15
    /// cannon, 15 low jump. Every roll lands in a bucket.
    /// </summary>
    private Globals.enemydogtype PickDogState()
    {
        Globals.enemydogtype state = Globals.enemydogtype.none;

        int rand = Random.Range(0, 100);

        //cumulative 100%
        int chancenodog = 33;
        int chancebeagle = 100;
        int chancedoberman = 101;
        int chancerunningdoberman = 101;
        int chancebulldoghighjump = 101;
        int chancecannondog = 101;
        int chancebulldoglowjump = 101;

        if (Globals.distanceran > 25f)
        {
            //big jump in difficulty here with unlocking dobermans 
            chancenodog = 25;
            chancebeagle = 40;
            chancedoberman = 60;
            
        }

        if (Globals.distanceran > 60f)
        {
            chancenodog = 20;
            chancebeagle = 30;
            chancedoberman = 40;
            chancerunningdoberman = 60;
            
        }

        if (Globals.distanceran > 90f)
        {
            //some harder dogs
            //mix of runningdoberman, bulldog high jump
            chancenodog = 20;
            chancebeagle = 30;
            chancedoberman = 40;
            chancerunningdoberman = 50;
            chancebulldoghighjump = 60;
        }

        if (Globals.distanceran > 110f)
        {
            // more bulldogs, 
            chancenodog = 15;
            chancebeagle = 25;
            chancedoberman = 30;
            chancerunningdoberman = 50;
            chancebulldoghighjump = 70;
            chancecannondog = 85;
            chancebulldoglowjump = 101;
            
        }

        if (rand < chancenodog)
        {
            //no dog here
            state = Globals.enemydogtype.none;
        }
        else if (rand < chancebeagle)
        {
            //single beagle
            state = Globals.enemydogtype.beagle;
        }
        else if (rand < chancedoberman)
        {
            //doberman
            state = Globals.enemydogtype.doberman;
        }
        else if (rand < chancerunningdoberman)
        {
            //running doberman
            state = Globals.enemydogtype.runningdoberman;
        }
        else if (rand < chancebulldoghighjump)
        {
            //bulldog high jumper
            state = Globals.enemydogtype.bulldoghighjump;
        }
        else if (rand < chancecannondog)
        {
            //cannon dog
            state = Globals.enemydogtype.cannondog;
        }
        else if (rand < chancebulldoglowjump)
        {
            //bulldog low jumper
            state = Globals.enemydogtype.bulldoglowjump;
        }

        return state;
    }

    /// <summary>
    /// In each cycle of ten calls, positions 0, 2 and 5 always try for item type 1, and position 8
    /// does so when the 0-19 roll is under 10. Any other call, including position 8 on a miss,
    /// tries for type 0 only on a roll of 11 or 12, a 1 in 10 chance. If every pool item is active,
    /// nothing spawns, but the counter still advances.
    /// </summary>
    private void PickPowerUp(Vector3 pos)
    { 
        //pick at specific points only
        //we can have more powerups and have some chance
        
        int chance = Random.Range(0, 20);

        if (powerupcount == 0 || powerupcount == 2 || powerupcount == 5 || (powerupcount == 8 && chance < 10))
        {
            for (int i = 0; i < powerupitems.Length; i++)
            {
                if (!powerupitems[i].GetComponent<itembounce>().isActive)
                {
                    powerupitems[i].GetComponent<itembounce>().InitItem(1, pos);
                    break;
                }
            }
        }
        else
        {
            //1 in 10 chance bone powerup
            if (chance == 11 || chance == 12)
            {
                for (int i = 0; i < powerupitems.Length; i++)
                {
                    if (!powerupitems[i].GetComponent<itembounce>().isActive)
                    {
                        powerupitems[i].GetComponent<itembounce>().InitItem(0, pos);
                        break;
                    }
                }

            }
        }

        powerupcount++;

        // Wraps the cycle back to 0 after position 9.
        if (powerupcount == 10)
        {
            powerupcount = 0;
        }
    }
}
