using UnityEngine;

/// <summary>
/// Plain static class of shared state. Static fields keep their values across scene loads, so runs
/// must be reset explicitly.
/// </summary>
public class Globals
{

	public static bool debugmode = false;

	//CHARACTER
	//CHARACTER
	//**************
	public static bool character1unlocked = true;
	public static bool character2unlocked = false;
	public static bool character3unlocked = false;
	public static bool character4unlocked = false;
	public static bool character5unlocked = false;
	public static bool character6unlocked = false;
	public static bool character7unlocked = false;

	public static string charactername = "Dogsworth";
	public static string characteranimationPrefix = string.Empty;
	public static int characternum = 0;

	public static bool xboxsize = true;


//GAME STATE TYPE
//GAME STATE TYPE
//**********************************
	public enum gamestate{ howtoplay, prestart, starting, playing, deadslowing, dead, raceoverslowing, raceoverwait, raceover,
							levelover, leveloverleaving, prefadeout, fadingout};
	public static gamestate GameState = gamestate.howtoplay;

//GAME MODE TYPE
//GAME MODE TYPE
//**********************************
	public enum gamemode
	{
		endless, race, arcade
	};
	public static gamemode GameMode = gamemode.endless;
	
	public static bool MusicFaded = false;								//Have the music tracks been faded out or not
	
	public static string LevelToLoad = string.Empty;					//Remember level to load in prefab
	public static string GameLevelToLoad = string.Empty;				//Use to remember previous setting for Restart
	
	public static bool audioOn = true;
	public static bool musicOn = true;
	public static bool showarcadetutorial = true;						//lets us keep track of whether to show tutorial message in arcade


//DEFINE AN ENEMY TYPE FOR OTHER SCRIPTS TO USE
//DEFINE AN ENEMY TYPE FOR OTHER SCRIPTS TO USE
	public enum enemydogtype { none, beagle, doberman, runningdoberman, bulldog, bulldoglowjump, bulldoghighjump, cannondog, doubledoberman }


	//SPEED OF APPEARANCE OF DOGS - THIS SHOULD BE CONSTANT - DOGS MOVE RELATIVE TO IT
	//SPEED OF APPEARANCE OF DOGS - THIS SHOULD BE CONSTANT - DOGS MOVE RELATIVE TO IT
	//*********************************************************************************
	public static Vector2 scrollspeed = new Vector2(12f, 1f);
	public static Vector2 scrolldirection = new Vector2(-1f, 0f);

	public static float maxspeed = 31f;						// this changes throughout the game
	public static float maxspeedsofarthislevel = 16f;
	public static float minspeed = 16f;							// this changes throughout the game
	public static float minspeedthislevel = 16f;
	public static int minspeedabsolute = 16;					//this is the minimum possible speed
	/// <summary>
	/// Static initializers run in textual order, so this reads minspeed's 16. Moving it above
	/// minspeed would give 0.
	/// </summary>
	public static float savedspeed = minspeed;					//used to stop and then start the scrolling
	
	
	//NEW ENEMY DOGS UNLOCKED
	//NEW ENEMY DOGS UNLOCKED
	//*******************************************************
	public static bool vulturehighunlocked = false;
	public static bool vulturemiddleunlocked = false;
	public static bool vulturelowunlocked = false;
	public static bool dalamationsunlocked = false;
	
	//INFORMATION FOR THIS LEVEL OR RUN
	//INFORMATION FOR THIS LEVEL OR RUN
	//*****************************************
	public static float distanceran = 0.0f;					//how far have we ran?
	public static float distanceranbest = 0.0f;					//how far have we ran best?

	public static int coinscollected = 0;						//how many coins collected (only collected in high score)
	public static bool invincible = false;						//are we running a timer for invincibility?
	public static float invincibletimer = 0f;					//run this invincibility timer

	public static float timeran = 0.0f;							//time ran for race run
	/// <summary>
	/// Lower time is better, so 999 stands for no race finished yet. LoadFromPlayerPrefs falls back
	/// to the same value.
	/// </summary>
	public static float timeranbest = 999f;						//time ran best for race run
	
	//special variables just for ARCADE MODE
	//special variables just for ARCADE MODE
	//************************************************
	public static float arcadescore = 0.0f;						//score for arcade run
	public static float arcadescorebest = 0.0f;					//best score for arcade run
	public static int arcadelives = 3;							//lives remaining for arcade run
	public static int arcadelevel = 1;							//Arcade Level (overall speed of characters) Determined from number of miles finished already
	public static int arcadelevelactual = 1;					//Arcade Level (shows the lke Level 1-1, 1-2, 1-3 .... so this goes in sets of 5)
	public static float minspeedadjust = 0.0f;					//minspeed for arcade run must be adjusted each stage by different amount
	public static float arcadetotaldistance = 75.0f;			//target distance for each arcade level
	public static float arcade1upnext = 10000.0f;				//score required for next 1up
	public static bool arcade1up1 = false;						//flags for each 1up event
	public static bool arcade1up2 = false;						//flags for each 1up event
	public static bool arcade1up3 = false;						//flags for each 1up event
	public static bool arcade1up4 = false;						//flags for each 1up event
	public static bool arcade1up5 = false;						//flags for each 1up event
	public static bool arcade1up6 = false;						//flags for each 1up event
	public static bool arcade1up7 = false;						//flags for each 1up event
	public static bool arcade1up8 = false;						//flags for each 1up event
	public static bool arcade1up9 = false;						//flags for each 1up event
	public static bool arcade1up10 = false;						//flags for each 1up event

	public static bool snowing = false;
	


	void Start()
	{
	}

	void Update() 
	{
	}
	
	
	
	
	//Reset globals for each new run, so these skins aren't unlocked any more
	//Reset globals for each new run, so these skins aren't unlocked any more
	//********************
	public static void ResetGlobals()
	{
		// Best results, character unlocks and arcade values are left untouched here; arcade state
		// has its own reset.
		GameState = gamestate.prestart;									//game state: a run waits in prestart through its fade-in
		
		// Scrolling starts stopped, unlike the 12,1 initial value, so speed must be set again
		// before anything moves.
		scrollspeed = new Vector2(0.0f, 0.0f);								//scrolling speed
		scrolldirection = new Vector2(-1f, 0f);
		vulturehighunlocked = false;										// other skins unlocked
		vulturemiddleunlocked = false;
		vulturelowunlocked = false;
		dalamationsunlocked = false;
		distanceran = 0.0f;													//distance ran
		coinscollected = 0;													//coins collected
		invincible = false;													//invincible powerup (timed)
		// Timer goes back to a full 5 seconds, not the 0 it starts with.
		invincibletimer = 5.0f;												//5 seconds of invincibility
		
		timeran = 0.0f;														//race run reset
		
		maxspeed = 31f;														//start speeds
		minspeed = 16f;
		minspeedabsolute = 16;												//this is the minimum speed the game goes to
		
		maxspeedsofarthislevel = 16f;										//really the same as d minspeed really
		minspeedthislevel = 16f;											//ditto
		
		snowing = false;
	}
	
	
	//Reset the arcade levels for each new run (starts same every time)
	//Reset the arcade levels for each new run (starts same every time)
	//********************
	public static void ResetArcadeLevels()
	{
		arcadescore = 0.0f;
		arcadelives = 3;
		arcadelevel = 1;
		arcadelevelactual = 1;
		minspeedadjust = 0.0f;
		arcade1up1 = false;						//flags for each 1up event
		arcade1up2 = false;						//flags for each 1up event
		arcade1up3 = false;						//flags for each 1up event
		arcade1up4 = false;						//flags for each 1up event
		arcade1up5 = false;						//flags for each 1up event
		arcade1up6 = false;						//flags for each 1up event
		arcade1up7 = false;						//flags for each 1up event
		arcade1up8 = false;						//flags for each 1up event
		arcade1up9 = false;						//flags for each 1up event
		arcade1up10 = false;					//flags for each 1up event
		// Next extra life is due at 10000 points again, matching the initial value.
		arcade1upnext = 10000f;
	}
	
	//Start game running
	//Start game running
	//********************
	public static void StartGame()
	{
		GameState = gamestate.starting;
	}
	
	
	//Load game setting data from PlayerPrefs
	//Load game setting data from PlayerPrefs
	//***************************************
	public static void LoadFromPlayerPrefs()
	{
		// Unlocks are stored as int 1. Any other value leaves the flag as it is, so loading never
		// relocks a character. Character 1 is not read because it starts unlocked.
		if(PlayerPrefs.HasKey("character2unlocked")) { int test = PlayerPrefs.GetInt("character2unlocked"); if (test == 1) { Globals.character2unlocked = true;} }
		if(PlayerPrefs.HasKey("character3unlocked")) { int test = PlayerPrefs.GetInt("character3unlocked"); if (test == 1) { Globals.character3unlocked = true;} }
		if(PlayerPrefs.HasKey("character4unlocked")) { int test = PlayerPrefs.GetInt("character4unlocked"); if (test == 1) { Globals.character4unlocked = true;} }
		if(PlayerPrefs.HasKey("character5unlocked")) { int test = PlayerPrefs.GetInt("character5unlocked"); if (test == 1) { Globals.character5unlocked = true;} }
		if(PlayerPrefs.HasKey("character6unlocked")) { int test = PlayerPrefs.GetInt("character6unlocked"); if (test == 1) { Globals.character6unlocked = true;} }
		if(PlayerPrefs.HasKey("character7unlocked")) { int test = PlayerPrefs.GetInt("character7unlocked"); if (test == 1) { Globals.character7unlocked = true;} }
		
		// Missing keys fall back to the same defaults as the field initializers.
		if(PlayerPrefs.HasKey("endlessbest")) { Globals.distanceranbest = PlayerPrefs.GetFloat("endlessbest"); } else { Globals.distanceranbest = 0.0f;}
		if(PlayerPrefs.HasKey("arcadescorebest")) { Globals.arcadescorebest = PlayerPrefs.GetFloat("arcadescorebest"); } else { Globals.arcadescorebest = 0.0f;}
		if(PlayerPrefs.HasKey("timeranbest")) { Globals.timeranbest = PlayerPrefs.GetFloat("timeranbest"); } else { Globals.timeranbest = 999f;}
		
	}
	
	
	//Save game setting data to PlayerPrefs
	//Save game setting data to PlayerPrefs
	//***************************************
	public static void SaveIntToPlayerPrefs(string key, int value)
	{
		// Keys must match those read in LoadFromPlayerPrefs, and unlock flags must be written as 1
		// to load back as unlocked.
		PlayerPrefs.SetInt(key, value);
	}
	public static void SaveFloatToPlayerPrefs(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}
	public static void SaveStringToPlayerPrefs(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}





	//Some string manipulation tools
	//Some string manipulation tools
	//******************************
	public static string stringWithBreaks(string text, int charsperline)
	{
		// Wraps at spaces only, and words are never split. With charsperline 10, "hello world"
		// gives "hello \nworld ".
		string newstring = string.Empty;
		int charsincurrentline = 0;
		//used for string manipulation
		char[] splitter = {' '};
		string[] split = text.Split(splitter);

		for (int n = 0; n < split.Length; n++)
		{
			// Only a newline standing alone between spaces matches here. It resets the count and
			// adds no space.
			if (split[n] == "\n") { newstring = newstring + split[n]; charsincurrentline = 0; }
			else
			{
				// The test is strict and the count includes the trailing space, so a line with
				// that space stays within charsperline unless one word alone is longer. A too-long
				// first word gets a leading line break.
				if (charsincurrentline + split[n].Length < charsperline)
				{ newstring = newstring + split[n] + " "; charsincurrentline = charsincurrentline + split[n].Length + 1; }
				else
				{ newstring = newstring + "\n" + split[n] + " "; charsincurrentline = split[n].Length + 1; }
			}
		}
		// The result ends with a space unless the last token was a lone newline.
		return newstring;
	}

}
