/*
 * Plays a story cutscene: an opaque layer fades from white to clear, dialogue lines type out one
 * character at a time beside a matching sprite, and the layer fades back to white before the
 * loading scene loads. InitStory fills two parallel lists, one of texts and one of sprite indices,
 * from Globals.GameMode and Globals.arcadelevel, and storyindex walks both together. Update runs a
 * state machine that moves from fadein through talking and waiting to prefadeout and fadeout.
 * Gesture press events record which button went down in thingdown, and the release then fires the
 * advance or skip action, which moves the state along.
 */
using UnityEngine;
using System.Collections.Generic;


public class SceneManagerStory : MonoBehaviour {

/// <summary>
/// Clip played at this object's position when either button is pressed, but only while
/// Globals.audioOn is set.
/// </summary>
public AudioClip menublipsound;

/// <summary>
/// Button that either fills in the line being typed or moves to the next line. It is compared by
/// reference with the transform that the raycast hits.
/// </summary>
public Transform advancebutton;
/// <summary>
/// Button that ends the story at once and starts the fade-out.
/// </summary>
public Transform skipbutton;


/// <summary>
/// Its SimpleSpriteClass state is set from storysprites for each line.
/// </summary>
public Transform storysprite;
public TextMesh storytext;
public Transform speechbubble;
public Transform talkcontainer;





/// <summary>
/// Index into both storytexts and storysprites for the line being shown. It starts at 0 and only
/// grows.
/// </summary>
private int storyindex = 0;
/// <summary>
/// Count of characters of currentstring to show on the next talking pass. It is set back to 0 for
/// each later line.
/// </summary>
private int charnum = 0;
/// <summary>
/// The current line after Globals.stringWithBreaks. The talking state types it out and compares
/// storytext with it to tell when the line is complete.
/// </summary>
private string currentstring;

/// <summary>
/// Nothing assigns this before the first Update, so it begins at fadein, the enum's first value.
/// </summary>
private scenestate state;
private enum scenestate {
	fadein,
	talking,
	waiting,
	prefadeout,
	fadeout
}

public Transform opaquelayer;
/// <summary>
/// Alpha last written to the opaque layer during a fade.
/// </summary>
private float fadeValue;
/// <summary>
/// Countdown shared by both fades. It runs from 1 to 0 during fade-in, then prefadeout resets it to
/// fadeouttime and it runs down again for the fade-out.
/// </summary>
private float fadeouttimer = 1f;
const float fadeouttime = 1f;
/// <summary>
/// While this is above zero, Update returns early. The talking state sets it to 1/50 s after each
/// character.
/// </summary>
private float pausetimer = 0f;

/// <summary>
/// Entry i here is shown with sprite index i of storysprites, so the two lists must stay the same
/// length.
/// </summary>
List<string> storytexts = new List<string>();

List<int> storysprites = new List<int>();

/// <summary>
/// Button pressed most recently and not yet released, or null when there is none. The release
/// handlers click whatever it holds.
/// </summary>
private Transform thingdown;


// Use this for initialization
void Start () {
	Application.targetFrameRate = 60;

	// Raycasts cannot hit the buttons until the fade-in finishes and Update enables their
	// colliders.
	advancebutton.collider.enabled = false;
	skipbutton.collider.enabled = false;


	storytext.text = string.Empty;

	// Alpha 1 is the starting point that the fade-in lowers toward 0.
	opaquelayer.renderer.material.color = new Color(1f, 1f, 1f, 1f);

	// The layer sits at local y 0 here. Update moves it to y 40 after the fade-in and back to 0
	// before the fade-out.
	opaquelayer.transform.localPosition = new Vector3(opaquelayer.transform.localPosition.x, 0f, opaquelayer.transform.localPosition.z);

	    InitStory();

}//start


/// <summary>
/// Rebuilds the parallel lists from the game mode and arcade level. Each branch adds the same
/// number of entries to both lists, which advancebuttonClick relies on because it indexes both with
/// storyindex.
/// </summary>
void InitStory() {
	// Clearing first means a repeat call replaces the lists instead of appending to them.
	storytexts.Clear();
	storysprites.Clear();

	const int INDEX_washington = 0;
	const int INDEX_eagle = 1;
	const int INDEX_squishpeople = 4;
	const int INDEX_missing = 3;
	const int INDEX_strongwashington = 2;
	int INDEX_dog = 5;
	int INDEX_shepherd = 6;

	// A nonzero characternum gives dog and shepherd the same index, 6 + characternum. For
	// characternum 2, both become 8.
	if (Globals.characternum != 0) {
		INDEX_dog = 6 + Globals.characternum;
		INDEX_shepherd = 6 + Globals.characternum;
	}


	// Endless mode uses the same six lines and sprites as arcade level 1.
	if (Globals.GameMode == Globals.gamemode.endless) {
	storysprites.Add(INDEX_washington);
	storysprites.Add(INDEX_washington);
	storysprites.Add(INDEX_squishpeople);
	storysprites.Add(INDEX_eagle);
	storysprites.Add(INDEX_washington);
	storysprites.Add(INDEX_shepherd);

	storytexts.Add("Fellow Patriots, tonight we cross the Delaware...");
	storytexts.Add("To surprise our foes and secure our freedom...");
	storytexts.Add("General Washington, where's your wig?");
	storytexts.Add("@#$%*!! \n I FORGOT IT!");
	// Lines built from Globals.charactername take the name held at the moment InitStory runs.
	storytexts.Add(Globals.charactername + ", fetch my wig!");
	storytexts.Add("Arf! Arf!");
	}

	else if (Globals.GameMode == Globals.gamemode.arcade) {
		if (Globals.arcadelevel == 1) {
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_squishpeople);
			storysprites.Add(INDEX_eagle);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_shepherd);

			storytexts.Add("Fellow Patriots, tonight we cross the Delaware...");
			storytexts.Add("To surprise our foes and secure our freedom...");
			storytexts.Add("General Washington, where's your wig?");
			storytexts.Add("@#$%*!! \n I FORGOT IT!");
			storytexts.Add(Globals.charactername + ", fetch my wig!");
			storytexts.Add("Arf! Arf!");	
		}
		else if (Globals.arcadelevel == 2) {
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_shepherd);

			storytexts.Add("My wig! Thank you " + Globals.charactername + "!");
			storytexts.Add("Oh wait, that's not the wig I meant.");
			storytexts.Add("From far away I thought it was the right one.");
			storytexts.Add("Hurry back, " + Globals.charactername + "! I meant the other wig!");
			storytexts.Add("Arf! Arf!");		

		}
		else if (Globals.arcadelevel == 3) {
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_shepherd);

			storytexts.Add("Good dog!! You went straight to my wig safe.");
			storytexts.Add("But the wig I'm thinking of is curlier.");
			storytexts.Add("Arf! Arf!");		
		}
		else if (Globals.arcadelevel == 4) {
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_dog);

			storytexts.Add("That's Martha's wig.");
			storytexts.Add("Did you look on the dresser?");
			storytexts.Add("Arf?");		
		}
		else if (Globals.arcadelevel == 5) {
			storysprites.Add(INDEX_strongwashington);
			storysprites.Add(INDEX_strongwashington);
			storysprites.Add(INDEX_eagle);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_shepherd);

			storytexts.Add("Yes, this is the wig!!");
			storytexts.Add("You've saved our young country, " + Globals.charactername + ".");
			storytexts.Add("Oops, it fell in the water.");
			storytexts.Add("Go into town and wake the wigsmith!");
			storytexts.Add("Arf! Arf!");		
		}
		else if (Globals.arcadelevel == 6) {
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_dog);

			storytexts.Add("Thanks, "+ Globals.charactername + ", but I meant the OTHER wigsmith.");
			storytexts.Add("Arf?");		
		}
		else if (Globals.arcadelevel == 7) {
			storysprites.Add(INDEX_strongwashington);
			storysprites.Add(INDEX_strongwashington);
			storysprites.Add(INDEX_strongwashington);
			storysprites.Add(INDEX_strongwashington);
			storysprites.Add(INDEX_shepherd);

			storytexts.Add("When did they start using horse hair?");
			storytexts.Add("It itches.");
			storytexts.Add("I have a secret stash of wigs at the distillery.");
			storytexts.Add("Hurry! To the distillery!!");	
			storytexts.Add("Arf! Arf!");		
		}
		else if (Globals.arcadelevel == 8) {
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_dog);

			storytexts.Add("Thank you, " + Globals.charactername + ", but I've outgrown that wig.");
			storytexts.Add("It's so 1775.");
			storytexts.Add("Arf?");		
		}
		else if (Globals.arcadelevel == 9) {
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_dog);

			storytexts.Add("That wig is wet and covered in snow.");
			storytexts.Add("You don't expect me to wear it, do you?");
			storytexts.Add("Arf.");		
		}
		else if (Globals.arcadelevel == 10) {
			storysprites.Add(INDEX_strongwashington);
			storysprites.Add(INDEX_eagle);
			storysprites.Add(INDEX_dog);

			storytexts.Add("Finally, victory is at hand!");
			storytexts.Add("No!!! In the water again! Darn wind!");
			storytexts.Add("Arf.");		
		}
		else if (Globals.arcadelevel == 11) {
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_dog);

			storytexts.Add("That looks like Thomas Jefferson's wig.");
			storytexts.Add("Get it away from me!");
			storytexts.Add("Arf.");		
		}
		else if (Globals.arcadelevel == 12) {
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_shepherd);

			storytexts.Add("No, that's my Sunday night wig.");
			storytexts.Add("Aren't you getting tired?");
			storytexts.Add("Arf.");		
		}
		else if (Globals.arcadelevel == 13) {
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_shepherd);

			storytexts.Add("I can't wear that wig. It's stained.");
			storytexts.Add("I got careless eating cream of peanut soup.");
			storytexts.Add("Arf!");		
		}
		else if (Globals.arcadelevel == 14) {
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_shepherd);

			storytexts.Add("That one clashes with my nice blue jacket.");
			storytexts.Add("Maybe I should have just worn a hat.");
			storytexts.Add("Arf!");		
		}
		else if (Globals.arcadelevel == 15) {
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_dog);

			storytexts.Add("That one makes me look foppish.");
			storytexts.Add("I'm a man of action, not a dandy.");
			storytexts.Add("Arf?");		
		}
		else if (Globals.arcadelevel == 16) {
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_shepherd);

			storytexts.Add("This game is historically inaccurate.");
			storytexts.Add("I didn't even wear a wig.");
			storytexts.Add("You said it. Totally fake.");
		}
		else if (Globals.arcadelevel == 17) {
			storysprites.Add(INDEX_missing);
			storysprites.Add(INDEX_dog);

			storytexts.Add("This can't be right, can it?");
			storytexts.Add("Arf?");		
		}
		else if (Globals.arcadelevel == 18) {
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_shepherd);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_shepherd);

			storytexts.Add("How long does it take to cross this river?");
			storytexts.Add("At least you're in a boat.");
			storytexts.Add("What was that?!");
			storytexts.Add("Arf! Arf!");		
		}
		else if (Globals.arcadelevel == 19) {
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_squishpeople);
			storysprites.Add(INDEX_dog);
			storysprites.Add(INDEX_washington);
			storysprites.Add(INDEX_shepherd);

			storytexts.Add("NO! NO! NO!");
			storytexts.Add("Maybe I should just put Thomas in charge...");
			storytexts.Add("But sir! I only joined your unit yesterday!");
			storytexts.Add("Arf!");
			storytexts.Add(Globals.charactername + " is right. You're not ready.");
			storytexts.Add("Arf!");		
		}
		else if (Globals.arcadelevel == 20) {
			storysprites.Add(INDEX_strongwashington);
			storysprites.Add(INDEX_strongwashington);
			storysprites.Add(INDEX_strongwashington);
			storysprites.Add(INDEX_strongwashington);
			storysprites.Add(INDEX_shepherd);

			storytexts.Add("You've done it! This is the wig!!");
			storytexts.Add("We've succeeded, " + Globals.charactername + ".");
			storytexts.Add("But I am very tired.");
			storytexts.Add("Let's turn back and try again tomorrow.");	
			storytexts.Add(".....");		
		}
		


		



		// Shows the first line's sprite while the fade-in runs. StartStory sets it again once
		// talking begins.
		storysprite.GetComponent<SimpleSpriteClass>().ChangeSpriteState(storysprites[0]);
		
	}

}




/// <summary>
/// Subscribes to Gesture press and release events. OnDisable removes the same four handlers, so a
/// disabled object receives no callbacks.
/// </summary>
void OnEnable()
{
		Gesture.onTouchDownE += OnTouchDown;
		Gesture.onTouchUpE += OnTouchUp;

		Gesture.onMouse1DownE += onMouse1Down;
		Gesture.onMouse1UpE += onMouse1Up;



}//enable


void OnDisable()
{
		Gesture.onTouchDownE -= OnTouchDown;
		Gesture.onTouchUpE -= OnTouchUp;

		Gesture.onMouse1DownE -= onMouse1Down;
		Gesture.onMouse1UpE -= onMouse1Up;

}//disable





// Update is called once per frame
void Update () {

	// At 60 fps a 1/50 s pause lasts two frames. The first frame's 0.0167 s leaves 0.0033, so
	// Update returns; the next frame drops the timer below zero and falls through.
	if (pausetimer >0f) {
		pausetimer -= Time.deltaTime;
		if (pausetimer > 0f) return;
	}

	// Alpha is the remaining time divided by fadeouttime. After 0.25 s the layer is at 0.75, and
	// it reaches 0 after one second.
	if (state == scenestate.fadein) {
		if (fadeouttimer > 0f) {
		fadeouttimer -= Time.deltaTime;
		fadeValue = Mathf.Max(0f, fadeouttimer/fadeouttime);
		opaquelayer.renderer.material.color = new Color(1f, 1f, 1f, fadeValue);
		}
		else {
		// Once the countdown passes zero, both buttons are enabled and the first line starts.
		advancebutton.collider.enabled = true;
		skipbutton.collider.enabled = true;
		state = scenestate.talking;
		StartStory();

		opaquelayer.transform.localPosition = new Vector3(opaquelayer.transform.localPosition.x, 40f, opaquelayer.transform.localPosition.z);
		}
	}


	else if (state == scenestate.talking) {
		// Each pass shows one more character. For "Arf!", charnum goes from 0 to 4, showing "",
		// "A", "Ar", "Arf" and "Arf!", and the pass after that finds a match and moves to waiting.
		if (storytext.text == currentstring) {
			state = scenestate.waiting;
		}
		else {
		storytext.text = currentstring.Substring(0, charnum);
		charnum ++;
		pausetimer = 1f/50f;
		}
	}
	else if (state == scenestate.waiting) {
	}

	else if (state == scenestate.prefadeout) {
		// Resets the layer to transparent at y 0 and rewinds the shared countdown in a single
		// frame, so the fadeout state starts from alpha 0.
		opaquelayer.renderer.material.color = new Color(1f, 1f, 1f, 0f);
		opaquelayer.transform.localPosition = new Vector3(opaquelayer.transform.localPosition.x, 0f, opaquelayer.transform.localPosition.z);
		fadeValue = 0f;
		fadeouttimer = fadeouttime;
		state = scenestate.fadeout;
	}


	else if (state == scenestate.fadeout) {
		if (fadeouttimer > 0f) {
		fadeouttimer -= Time.deltaTime;
		// Alpha rises as 1 minus remaining time over total time, so after 0.25 s it is 0.25. When
		// the countdown reaches zero, the loading scene loads.
		fadeValue = Mathf.Max(0f, 1f-(fadeouttimer/fadeouttime));
		opaquelayer.renderer.material.color = new Color(1f, 1f, 1f, fadeValue);
		}
		else {
				// Copies GameLevelToLoad into LevelToLoad before switching to the scene named
				// loadingscene.
				Globals.LevelToLoad = Globals.GameLevelToLoad;
				Application.LoadLevel("loadingscene");


		}
	}



}//update



	/// <summary>
	/// Casts a ray from the main camera through the touch point with no distance limit and passes
	/// the hit collider's transform on as a press.
	/// </summary>
	void OnTouchDown(Vector2 touch)
	{
		Ray theRay = Camera.main.ScreenPointToRay(touch);
		RaycastHit hit;

		if (Physics.Raycast(theRay, out hit, Mathf.Infinity))
		{
			checkCollisions(hit.collider.transform);
		}
	}//ontouchdown

	/// <summary>
	/// Handles mouse presses the same way OnTouchDown handles touches.
	/// </summary>
	void onMouse1Down(Vector2 mousepos)
	{
		Ray theRay = Camera.main.ScreenPointToRay(mousepos);
		RaycastHit hit;

		if (Physics.Raycast(theRay, out hit, Mathf.Infinity))
		{
			checkCollisions(hit.collider.transform);
		}


	}//onmouse1down

	/// <summary>
	/// 2D variant that converts the screen point to world space at z 0 and treats the Collider2D at
	/// that point, if there is one, as the press target.
	/// </summary>
	void onMouse1Down2D(Vector2 mousepos) {
		Vector3 worldpos = Camera.main.ScreenToWorldPoint(new Vector3(mousepos.x, mousepos.y,0));

		Vector2 touchPos= new Vector2(worldpos.x, worldpos.y);
		Collider2D hit2 =Physics2D.OverlapPoint (touchPos);
	
		if (hit2 != null) {
			checkCollisions(hit2.transform);
		}
	}//onmouse1down2d



	/// <summary>
	/// Releases go through ButtonOrTouchUp, which ignores where the release happened and acts on
	/// thingdown.
	/// </summary>
	void OnTouchUp(Vector2 touch) {
	ButtonOrTouchUp();
	}

	void onMouse1Up(Vector2 mousepos) {
		ButtonOrTouchUp();
	}

/// <summary>
/// Records a press on either button: it plays the blip, stores the button in thingdown and scales
/// it to 5, below the 6 that ResetButtons restores. Other transforms are ignored, and presses
/// outside talking or waiting do nothing.
/// </summary>
void checkCollisions(Transform collidedTransform) {
if (state != scenestate.waiting && state != scenestate.talking) return;


if (collidedTransform == advancebutton) {
		if (Globals.audioOn) {
		AudioSource.PlayClipAtPoint (menublipsound,transform.position);
		}
		thingdown = collidedTransform;
		collidedTransform.localScale = new Vector3(5, 5, 5);				
		return;

}
else if (collidedTransform == skipbutton) {
		if (Globals.audioOn) {
		AudioSource.PlayClipAtPoint (menublipsound,transform.position);
		}
		thingdown = collidedTransform;
		skipbutton.localScale = new Vector3(5,5,5);
		return;
}






}//checkcollisions

/// <summary>
/// Fires a click only when the release lands on the same button that was pressed, then restores
/// both button scales. It leaves thingdown unchanged.
/// </summary>
void checkUpCollisions(Transform collidedTransform) {
if (state != scenestate.waiting && state != scenestate.talking) return;

	if (collidedTransform == advancebutton) {
		if (thingdown == advancebutton)
		advancebuttonClick();                                             
	}
	else if (collidedTransform == skipbutton) {
		if (thingdown == skipbutton)
		skipbuttonClick();                                                        	}

	ResetButtons();
}//checkupcollisions

/// <summary>
/// Clicks whichever button the last press stored, if any, under the same state guard as
/// checkCollisions.
/// </summary>
void ButtonOrTouchUp() {
if (state != scenestate.waiting && state != scenestate.talking) return;
	if (thingdown == advancebutton) {
		advancebuttonClick();                                             
	}
	else if (thingdown == skipbutton) {
		skipbuttonClick();
	}
	
		// thingdown is cleared here, so a later release with no new press clicks nothing.
		thingdown = null;
		ResetButtons();
}

/// <summary>
/// Restores both buttons to scale 6, 6, 1, undoing the 5, 5, 5 set on press.
/// </summary>
void ResetButtons() {
	advancebutton.localScale = new Vector3(6f,6f,1f);
	skipbutton.localScale = new Vector3(6f,6f,1f);
}




/// <summary>
/// Starts line storyindex. Update calls it once at the end of the fade-in, when storyindex is 0. It
/// does not reset charnum, which still holds its starting value of 0.
/// </summary>
void StartStory() {
	currentstring = Globals.stringWithBreaks(storytexts[storyindex], 20);
	storysprite.GetComponent<SimpleSpriteClass>().ChangeSpriteState(storysprites[storyindex]);

	state = scenestate.talking;
	speechbubble.renderer.enabled = true;

	// talkcontainer is shrunk to 0.1 before its GrowAndShrink effect starts, and
	// advancebuttonClick repeats this for each later line.
	talkcontainer.localScale = new Vector3(0.1f, 0.1f, 1f);
	talkcontainer.GetComponent<GrowAndShrink>().StartEffect();
}

/// <summary>
/// Disables both buttons and hands over to prefadeout, which begins the fade-out on the next
/// Update.
/// </summary>
void skipbuttonClick() {
	advancebutton.collider.enabled = false;
	state = scenestate.prefadeout;
	skipbutton.collider.enabled = false;
}

/// <summary>
/// During talking, a click fills in the whole line, and the next Update sees the match and moves to
/// waiting.
/// </summary>
void advancebuttonClick() {
	if (state == scenestate.talking) {
		storytext.text = currentstring;
		return;
	}

	// During waiting, a click moves to the next pair of entries and restarts typing from charnum
	// 0. Past the last entry it disables the advance button and begins the fade-out. With three
	// lines, the third click in waiting sets storyindex to 3, which equals Count and ends the
	// story.
	if(state == scenestate.waiting) {
	storyindex ++;
	if (storyindex < storytexts.Count) {
	currentstring = Globals.stringWithBreaks(storytexts[storyindex], 20);

	storysprite.GetComponent<SimpleSpriteClass>().ChangeSpriteState(storysprites[storyindex]);

	charnum = 0;
	talkcontainer.localScale = new Vector3(0.1f, 0.1f, 1f);
	talkcontainer.GetComponent<GrowAndShrink>().StartEffect();
	state = scenestate.talking;
	}

	else {
		// The skip collider stays enabled, but presses act only in talking or waiting, and
		// prefadeout is neither.
		advancebutton.collider.enabled = false;
		state = scenestate.prefadeout;
	}

}


}//advancebuttonClick





}//class
