/*
 * Runs the character selection screen: a white overlay fades out over one second, the screen waits
 * for a character to be picked, then the overlay fades back in and the loading scene is loaded.
 * Gesture touch and mouse events are raycast into checkCollisions, which shrinks the pressed
 * button and stores it in thingdown. The release handlers then act on whatever thingdown holds.
 * Picking an unlocked character writes its details into Globals, sets state to prefadeout and sets
 * a 1.75 second pause before the fade-out. Picking a locked character opens the how-to-get window
 * instead, and while it is open only its close button responds.
 */
using UnityEngine;
using System.Linq;
using TeamUtility.IO;


public class SceneManagerCharSelect : MonoBehaviour
{
    public AudioClip menublipsound;
	/// <summary>
	/// Phases of the screen, in the order Update and the click handlers move through them: fadein
	/// to waiting on its own, waiting to prefadeout on a selection, prefadeout to fadeout on the
	/// next unpaused frame.
	/// </summary>
	enum scenestate
	{
		fadein,
		waiting,
		prefadeout,
		fadeout,
	}
	/// <summary>
	/// Starts as fadein because it is the enum's first member, so the screen opens with the fade-in
	/// without any explicit assignment.
	/// </summary>
	scenestate state;
	public Transform char1button;
	public Transform char2button;
	public Transform char3button;
	public Transform char4button;
	public Transform char5button;
    public Transform char6button;
    public Transform char7button;
	public Transform char1icon;
	public Transform char2icon;
	public Transform char3icon;
	public Transform char4icon;
	public Transform char5icon;
    public Transform char6icon;
    public Transform char7icon;
	public TextMesh char1name;
	public TextMesh char2name;
	public TextMesh char3name;
	public TextMesh char4name;
	public TextMesh char5name;
    public TextMesh char6name;
    public TextMesh char7name;
    public Transform char1red;
    public Transform char2red;
    public Transform char3red;
    public Transform char4red;
    public Transform char5red;
    public Transform char6red;
    public Transform char7red;
	public Transform charslide;
	public Transform charslideicon;
	public TextMesh charslidetext;
    public Transform HowToGet;
    public Transform CloseHowToGet;

    /// <summary>
    /// True while the how-to-get window is open; press, release and click handlers all check it so
    /// character buttons are ignored until the window is closed.
    /// </summary>
    bool showinghowtoget;
	public Transform opaquelayer;
	float fadeValue;
	/// <summary>
	/// Counts down from 1 during the fade-in, and prefadeout sets it back to 1 for the fade-out, so
	/// each fade lasts one second of Time.deltaTime.
	/// </summary>
	float fadeouttimer = 1;
	/// <summary>
	/// While positive, Update only counts it down and skips the state machine, which holds the
	/// selection slide on screen before the fade-out begins.
	/// </summary>
	float pausetimer;
	/// <summary>
	/// Transform that received the last press; the release handlers decide what was clicked from
	/// this value.
	/// </summary>
	Transform thingdown;
	
	// Use this for initialization
	void Start ()
	{
		// Caps the frame rate at 60, which sets how many Update steps each one-second fade takes.
		Application.targetFrameRate = 60;
		
		// Makes the overlay fully opaque white and moves it to y 0 so the scene starts hidden; the
		// fadein branch of Update then lowers its alpha.
		opaquelayer.renderer.material.color = new Color(1f, 1f, 1f, 1);
		opaquelayer.transform.localPosition = new Vector3 (opaquelayer.transform.localPosition.x, 0, opaquelayer.transform.localPosition.z);
        // The debug unlocks must come before InitCharacters, or the icons would still be switched
        // to their locked look.
        if (Globals.debugmode)
        {
            Globals.character2unlocked = true;
            Globals.character3unlocked = true;
            Globals.character4unlocked = true;
            Globals.character5unlocked = true;
            Globals.character6unlocked = true;
            Globals.character7unlocked = true;
        }

		InitCharacters ();
	}

    /// <summary>
    /// Handlers are attached here and detached in OnDisable, so events on the static Gesture class
    /// stop reaching this component once it is disabled or destroyed.
    /// </summary>
    void OnEnable()
    {
        Gesture.onTouchDownE += OnTouchDown;
        Gesture.onTouchUpE += OnTouchUp;
        Gesture.onMouse1DownE += onMouse1Down;
        Gesture.onMouse1UpE += onMouse1Up;
    }

    void OnDisable()
    {
        Gesture.onTouchDownE -= OnTouchDown;
        Gesture.onTouchUpE -= OnTouchUp;
        Gesture.onMouse1DownE -= onMouse1Down;
        Gesture.onMouse1UpE -= onMouse1Up;
    }
	
	/// <summary>
	/// Character 1 has no unlock flag and is never marked locked; each other locked character gets
	/// sprite state 0 on its icon and the name text LOCKED.
	/// </summary>
	void InitCharacters()
	{
		if (!Globals.character2unlocked)
		{
			char2icon.GetComponent<SimpleSpriteClass>().ChangeSpriteState(0);
            char2name.text = "LOCKED";
		}
		if (!Globals.character3unlocked)
		{
			char3icon.GetComponent<SimpleSpriteClass>().ChangeSpriteState(0);
            char3name.text = "LOCKED";
		}
		if (!Globals.character4unlocked)
		{
			char4icon.GetComponent<SimpleSpriteClass>().ChangeSpriteState(0);
            char4name.text = "LOCKED";
		}
		if (!Globals.character5unlocked)
		{
			char5icon.GetComponent<SimpleSpriteClass>().ChangeSpriteState(0);
            char5name.text = "LOCKED";
		}
        if (!Globals.character6unlocked)
        {
            char6icon.GetComponent<SimpleSpriteClass>().ChangeSpriteState(0);
            char6name.text = "LOCKED";
        }
        if (!Globals.character7unlocked)
        {
            char7icon.GetComponent<SimpleSpriteClass>().ChangeSpriteState(0);
            char7name.text = "LOCKED";
        }
	}

	void Update ()
	{
		// The countdown and the early return are nested so the state machine still runs on the
		// frame the pause runs out. For example, with 0.01 left and a 0.0167 frame the timer drops
		// below zero and prefadeout is handled that same frame.
		if (pausetimer > 0)
		{
			pausetimer -= Time.deltaTime;
			if (pausetimer > 0)
			{
				return;
			}
		}
		// Only the fadein and fadeout states change anything per frame; waiting does nothing and
		// leaves all work to the input handlers.
		if (state == scenestate.fadein)
		{
			if (fadeouttimer > 0)
			{
				fadeouttimer -= Time.deltaTime;
				// Alpha follows the remaining time. With 0.25 seconds left the overlay is at alpha
				// 0.25, and Max keeps the last step from going below 0 when the timer overshoots.
				fadeValue = Mathf.Max (0, fadeouttimer / 1);
				opaquelayer.renderer.material.color = new Color(1f, 1f, 1f, fadeValue);
			}
			else
			{
				state = scenestate.waiting;
				// Once the fade-in is done, input is accepted and the now transparent overlay is
				// moved to y 40.
				opaquelayer.transform.localPosition = new Vector3 (opaquelayer.transform.localPosition.x, 40, opaquelayer.transform.localPosition.z);
			}
		}
		else if (state == scenestate.waiting)
		{
		}
		else if (state == scenestate.prefadeout)
		{
			// Puts the overlay back at y 0, fully transparent, and restarts the one-second timer,
			// so the fade-out begins from a clear screen on the next frame.
			opaquelayer.renderer.material.color = new Color(1f, 1f, 1f, 0);
			opaquelayer.transform.localPosition = new Vector3 (opaquelayer.transform.localPosition.x, 0, opaquelayer.transform.localPosition.z);
			fadeValue = 0;
			fadeouttimer = 1;
			state = scenestate.fadeout;
		}
		else if (state == scenestate.fadeout)
		{
			if (fadeouttimer > 0)
			{
				fadeouttimer -= Time.deltaTime;
				// Alpha rises as the timer falls. With 0.25 seconds left the overlay is at alpha
				// 0.75, and at 0 or below it is fully opaque.
				fadeValue = Mathf.Max (0, 1 - (fadeouttimer / 1));
				opaquelayer.renderer.material.color = new Color(1f, 1f, 1f, fadeValue);
			}
			else
			{
				// Reached once the fade-out timer has run out, so the new scene loads behind a
				// fully opaque overlay.
				Application.LoadLevel ("loadingscene");
			}
		}
	}

    /// <summary>
    /// Casts a ray from the screen point through the main camera and passes only the first collider
    /// hit on; a touch on empty space does nothing.
    /// </summary>
    void OnTouchDown(Vector2 touch)
    {
        Ray ray = Camera.main.ScreenPointToRay(touch);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            checkCollisions(hit.collider.transform);
        }
    }

    void onMouse1Down(Vector2 mousepos)
    {
        Ray ray = Camera.main.ScreenPointToRay(mousepos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            checkCollisions(hit.collider.transform);
        }
    }

    /// <summary>
    /// 2D variant: converts the screen point to world space and tests which 2D collider lies at
    /// that point instead of casting a ray.
    /// </summary>
    void onMouse1Down2D(Vector2 mousepos)
    {
        Vector3 worldpos = Camera.main.ScreenToWorldPoint(mousepos);
        Vector2 touchPos = new Vector2(worldpos.x, worldpos.y);

        Collider2D hitCollider = Physics2D.OverlapPoint(touchPos);
        if (hitCollider != null)
        {
            checkCollisions(hitCollider.transform);
        }
    }

    /// <summary>
    /// The release position is not used; the result depends only on what was pressed, through
    /// thingdown.
    /// </summary>
    void OnTouchUp(Vector2 touch)
    {
        ButtonOrTouchUp();
    }

    void onMouse1Up(Vector2 mousepos)
    {
        ButtonOrTouchUp();
    }
	
	/// <summary>
	/// Restores all seven buttons to full size after a release, undoing the 0.9 press scale from
	/// checkCollisions.
	/// </summary>
	void ResetButtons()
	{
		char1button.localScale = new Vector3(1, 1, 1);
		char2button.localScale = new Vector3(1, 1, 1);
		char3button.localScale = new Vector3(1, 1, 1);
		char4button.localScale = new Vector3(1, 1, 1);
		char5button.localScale = new Vector3(1, 1, 1);
        char6button.localScale = new Vector3(1, 1, 1);
        char7button.localScale = new Vector3(1, 1, 1);
	}

    /// <summary>
    /// Press phase: it ignores input outside the waiting state, plays the blip if audio is on,
    /// shrinks the pressed button to 0.9 as feedback and records it in thingdown for the release
    /// handler.
    /// </summary>
    void checkCollisions(Transform collidedTransform)
    {
        if (state != scenestate.waiting)
        {
            return;
        }
        // While the window is open, only its close button counts, and the press shrinks the whole
        // HowToGet window rather than the button itself. Any other press returns without changing
        // thingdown.
        if (showinghowtoget)
        {
            if (collidedTransform == CloseHowToGet)
            {
                if (Globals.audioOn)
                    AudioSource.PlayClipAtPoint(menublipsound, transform.position);
                thingdown = collidedTransform;
                HowToGet.localScale = new Vector3(0.9f, 0.9f, 0.9f);

            }
            return;
        }
        if (collidedTransform == char1button)
        {
            if (Globals.audioOn)
                AudioSource.PlayClipAtPoint(menublipsound, transform.position);
            char1button.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            thingdown = collidedTransform;
        }
        else if (collidedTransform == char2button)
        {
            if (Globals.audioOn)
                AudioSource.PlayClipAtPoint(menublipsound, transform.position);
            char2button.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            thingdown = collidedTransform;
        }
        else if (collidedTransform == char3button)
        {
            if (Globals.audioOn)
                AudioSource.PlayClipAtPoint(menublipsound, transform.position);
            char3button.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            thingdown = collidedTransform;
        }
        else if (collidedTransform == char4button)
        {
            if (Globals.audioOn)
                AudioSource.PlayClipAtPoint(menublipsound, transform.position);
            char4button.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            thingdown = collidedTransform;
        }
        else if (collidedTransform == char5button)
        {
            if (Globals.audioOn)
                AudioSource.PlayClipAtPoint(menublipsound, transform.position);
            char5button.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            thingdown = collidedTransform;
        }
        else if (collidedTransform == char6button)
        {
            if (Globals.audioOn)
                AudioSource.PlayClipAtPoint(menublipsound, transform.position);
            char6button.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            thingdown = collidedTransform;
        }
        else if (collidedTransform == char7button)
        {
            if (Globals.audioOn)
                AudioSource.PlayClipAtPoint(menublipsound, transform.position);
            char7button.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            thingdown = collidedTransform;
        }
    }
	/// <summary>
	/// Release check that only counts a click when the release lands on the same transform that was
	/// pressed; a press on one button released over another does nothing except reset the scales.
	/// </summary>
	void checkUpCollisions(Transform collidedTransform)
	{
		if (state != scenestate.waiting)
		{
			return;
		}	
        if (showinghowtoget)
        {
            if (collidedTransform == CloseHowToGet && thingdown == CloseHowToGet)
            {
                HowToGet.localScale = new Vector3(1f, 1f, 1f);
                closehowtogetClick();
            }
        }
        else if (collidedTransform == char1button && thingdown == char1button)
        {
            char1buttonClick();
        }
        else if (collidedTransform == char2button && thingdown == char2button)
        {
            char2buttonClick();
        }
        else if (collidedTransform == char3button && thingdown == char3button)
        {
            char3buttonClick();
        }
        else if (collidedTransform == char4button && thingdown == char4button)
        {
            char4buttonClick();
        }
        else if (collidedTransform == char5button && thingdown == char5button)
        {
            char5buttonClick();
        }
        else if (collidedTransform == char6button && thingdown == char6button)
        {
            char6buttonClick();
        }
        else if (collidedTransform == char7button && thingdown == char7button)
        {
            char7buttonClick();
        }
		// Runs on every release in the waiting state, even when nothing was clicked, so a shrunken
		// button never stays small.
		ResetButtons();
	}

    /// <summary>
    /// Unlike checkUpCollisions, this does not check where the release happened, so pressing a
    /// button and releasing anywhere counts as a click on that button.
    /// </summary>
    void ButtonOrTouchUp()
    {
        if (state != scenestate.waiting)
        {
            return;
        }
        if (showinghowtoget)
        {
            if (thingdown == CloseHowToGet)
            {
                HowToGet.localScale = new Vector3(1f, 1f, 1f);
                closehowtogetClick();
            }
        }
        else if (thingdown == char1button)
        {
            char1buttonClick();
        }
        else if (thingdown == char2button)
        {
            char2buttonClick();
        }
        else if (thingdown == char3button)
        {
            char3buttonClick();
        }
        else if (thingdown == char4button)
        {
            char4buttonClick();
        }
        else if (thingdown == char5button)
        {
            char5buttonClick();
        }
        else if (thingdown == char6button)
        {
            char6buttonClick();
        }
        else if (thingdown == char7button)
        {
            char7buttonClick();
        }
        ResetButtons();
    }

    /// <summary>
    /// Clearing the flag first lets the character buttons respond again, and HowToGetScript hides
    /// the window.
    /// </summary>
    void closehowtogetClick()
    {
        showinghowtoget = false;
        HowToGet.GetComponent<HowToGetScript>().HideHowToGetWindow();
    }

    /// <summary>
    /// The guard keeps a second request from replacing the text of a window that is already open.
    /// </summary>
    void showhowtoget(string words)
    {
        if (showinghowtoget)
        {
            return;
        }
        showinghowtoget = true;
        HowToGet.GetComponent<HowToGetScript>().ShowHowToGetWindow(words);
    }
	
	/// <summary>
	/// Character 1 has no unlock check. The level is kept only when it is racescene. For example,
	/// GameLevelToLoad racescene gives LevelToLoad racescene, and any other value gives storyscene.
	/// </summary>
	void char1buttonClick()
	{
        if (showinghowtoget)
        {
            return;
        }
        if (Globals.GameLevelToLoad == "racescene")
        {
            Globals.LevelToLoad = Globals.GameLevelToLoad;
        }
        else
        {
            Globals.LevelToLoad = "storyscene";
        }
        // Setting prefadeout together with pausetimer 1.75 below means Update waits 1.75 seconds
        // and then starts the fade-out, while checkCollisions now ignores further input.
        state = scenestate.prefadeout;
        // characternum 0 to 6 always matches the sprite state shown on the slide icon, and only
        // this character has an empty animation prefix.
        Globals.characteranimationPrefix = string.Empty;
        Globals.charactername = "Dogsworth";
        Globals.characternum = 0;
        charslidetext.text = "Dogsworth\nMcFreedom";
        charslideicon.GetComponent<SimpleSpriteClass>().ChangeSpriteState(0);
        ShowCharSelect();
        pausetimer = 1.75f;
	}
	
	void char2buttonClick()
	{
        if (showinghowtoget)
        {
            return;
        }
        // A locked character shows its unlock requirement and returns before any Globals value or
        // the state changes, so the screen stays in waiting.
        if (!Globals.character2unlocked)
		{
            showhowtoget("run 50 m in RUN mode");	
			return;
		}
        if (Globals.GameLevelToLoad == "racescene")
        {
            Globals.LevelToLoad = Globals.GameLevelToLoad;
        }
        else
        {
            Globals.LevelToLoad = "storyscene";
        }
        state = scenestate.prefadeout;
        Globals.characteranimationPrefix = "un";
        Globals.charactername = "Waffles";
        Globals.characternum = 1;
        charslidetext.text = "Waffles";
        charslideicon.GetComponent<SimpleSpriteClass>().ChangeSpriteState(1);
        ShowCharSelect();
        pausetimer = 1.75f;
	}
	
	void char3buttonClick()
	{
        if (showinghowtoget)
        {
            return;
        }
        // Same pattern as character 2: the requirement text is shown and nothing else changes
        // until the character is unlocked.
        if (!Globals.character3unlocked)
		{
            showhowtoget("complete 4 levels in STORY mode");	
			return;
		}
        if (Globals.GameLevelToLoad == "racescene")
        {
            Globals.LevelToLoad = Globals.GameLevelToLoad;
        }
        else
        {
            Globals.LevelToLoad = "storyscene";
        }
        state = scenestate.prefadeout;
        Globals.characteranimationPrefix = "ben";
        Globals.charactername = "Bitey";
        Globals.characternum = 2;
        charslidetext.text = "Bitey\nFranklin";
        charslideicon.GetComponent<SimpleSpriteClass>().ChangeSpriteState(2);
        ShowCharSelect();
        pausetimer = 1.75f;
	}
	
	void char4buttonClick()
	{
        if (showinghowtoget)
        {
            return;
        }
		// Locked check comes before the level choice, so a locked press never touches LevelToLoad.
		if (!Globals.character4unlocked)
		{
            showhowtoget("complete RACE mode in under 1 minute");	
			return;
		}
        if (Globals.GameLevelToLoad == "racescene")
        {
            Globals.LevelToLoad = Globals.GameLevelToLoad;
        }
        else
        {
            Globals.LevelToLoad = "storyscene";
        }
        state = scenestate.prefadeout;
        Globals.characteranimationPrefix = "beagle";
        Globals.charactername = "Maximus";
        Globals.characternum = 3;
        charslidetext.text = "Maximus";
        charslideicon.GetComponent<SimpleSpriteClass>().ChangeSpriteState(3);
        ShowCharSelect();
        pausetimer = 1.75f;
	}
	
	void char5buttonClick()
	{
        if (showinghowtoget)
        {
            return;
        }
        // The requirement text is passed to showhowtoget, which ignores it if the window is
        // already open.
        if (!Globals.character5unlocked)
		{
            showhowtoget("complete 8 levels in STORY mode");	
			return;
		}
        if (Globals.GameLevelToLoad == "racescene")
        {
            Globals.LevelToLoad = Globals.GameLevelToLoad;
        }
        else
        {
            Globals.LevelToLoad = "storyscene";
        }
        state = scenestate.prefadeout;
        Globals.characteranimationPrefix = "hachiko";
        Globals.charactername = "Hachiko";
        Globals.characternum = 4;
        charslidetext.text = "HACHIKO\nthe Akita";
        charslideicon.GetComponent<SimpleSpriteClass>().ChangeSpriteState(4);
        ShowCharSelect();
        pausetimer = 1.75f;
	}

    void char6buttonClick()
    {
        if (showinghowtoget)
        {
            return;
        }
        // Unlock check uses character6unlocked, which Start sets to true in debug mode.
        if (!Globals.character6unlocked)
        {
            showhowtoget("run 150 m in RUN mode");	
            return;
        }
        if (Globals.GameLevelToLoad == "racescene")
        {
            Globals.LevelToLoad = Globals.GameLevelToLoad;
        }
        else
        {
            Globals.LevelToLoad = "storyscene";
        }
        state = scenestate.prefadeout;
        Globals.characteranimationPrefix = "butter";
        Globals.charactername = "Buttercup";
        Globals.characternum = 5;
        charslidetext.text = "Buttercup";
        charslideicon.GetComponent<SimpleSpriteClass>().ChangeSpriteState(5);
        ShowCharSelect();
        pausetimer = 1.75f;
    }

    void char7buttonClick()
    {
        if (showinghowtoget)
        {
            return;
        }
        // Same lock handling as the other characters; an unlocked press leads to the shared
        // prefadeout and 1.75 second pause sequence.
        if (!Globals.character7unlocked)
        {
            showhowtoget("collect 75 coins in RUN mode");	
            return;
        }
        if (Globals.GameLevelToLoad == "racescene")
        {
            Globals.LevelToLoad = Globals.GameLevelToLoad;
        }
        else
        {
            Globals.LevelToLoad = "storyscene";
        }
        state = scenestate.prefadeout;
        Globals.characteranimationPrefix = "spanky";
        Globals.charactername = "Spanky";
        Globals.characternum = 6;
        charslidetext.text = "Spanky";
        charslideicon.GetComponent<SimpleSpriteClass>().ChangeSpriteState(6);
        ShowCharSelect();
        pausetimer = 1.75f;
    }

	/// <summary>
	/// Moves the slide to its local origin, keeping its z depth, and starts its GrowAndShrink
	/// effect; it runs during the 1.75 second pause set by the click handlers.
	/// </summary>
	void ShowCharSelect()
	{
		charslide.localPosition = new Vector3(0, 0, charslide.localPosition.z);
		charslide.GetComponent<GrowAndShrink>().StartEffect();
    }
}
