/*
 * Builds the run, character select and story scenes in code, adding each component and setting its
 * public fields the way the scene managers read them, then returns a holder so tests can reach the
 * pieces. Small helpers each make one kind of object, such as a berg, dog, item, flyer, HUD button
 * or portrait set, and Run, CharSelect and Story put them together. Run gives its objects to
 * whichever manager it added by looking up that manager's public fields by name with reflection,
 * and it skips any name the manager lacks. Start is meant to follow Run: it waits until the start
 * button's collider is enabled, then taps it.
 */
using UnityEngine;

/// <summary>The objects of a run scene (endless or race) that the tests reach for.</summary>
public class RunScene
{
	/// <summary>
	/// Typed as MonoBehaviour because Run puts either a RaceSceneManager or an EndlessSceneManager
	/// here.
	/// </summary>
	public MonoBehaviour manager;
	public InputManagerSideScroller input;
	public PlayerController player;
	public Animator playerAnimator;
	/// <summary>
	/// Array sizes match what Run fills: six bergs with one dog each, ten powerups, and only the
	/// first row of 25 coins; the second coin row is not kept here.
	/// </summary>
	public IcebergScript[] platforms = new IcebergScript[6];
	public EnemyDogScript[] dogs = new EnemyDogScript[6];
	public itembounce[] powerups = new itembounce[10];
	public itembounce[] coins = new itembounce[25];
	/// <summary>
	/// boat is set only by Run(true); in the endless scene it stays null.
	/// </summary>
	public Transform startButton, replay, mainmenu, rate, switchButton, quit, overlay, endlevel, boat;
	public TextMesh score, best;
	public UnlockScript unlock;
	public EagleScript eagle;
	public SturgeonScript sturgeon;
	public VultureScript vulturehigh, vulturelow, vulturemiddle;
	public SScamera shake;
	public GameObject cannonball;
}

/// <summary>The objects of the character select scene that the tests reach for.</summary>
public class CharSelectScene
{
	public Transform[] buttons = new Transform[7];
	public TextMesh[] names = new TextMesh[7];
	public SimpleSpriteClass[] icons = new SimpleSpriteClass[7];
	public Transform banner, close, overlay;
	public SimpleSpriteClass bannerIcon;
	public TextMesh bannerText, hint;
	public GrowAndShrink hintWindow;
}

/// <summary>The objects of the story scene that the tests reach for.</summary>
public class StoryScene
{
	public Transform advance, skip, overlay, bubble;
	public SimpleSpriteClass portrait;
	public TextMesh text;
}

/// <summary>Builds the scenes as their scene files hold them, with blank sprites.</summary>
public static class Scenes
{
	/// <summary>
	/// Widths indexed by berg sprite number; Berg reads indices 0, 1, 2, 4 and 5, and builds each
	/// berg at the index 0 width.
	/// </summary>
	static readonly float[] bergWidths = { 12f, 10f, 8f, 0f, 14f, 14f };

	/// <summary>
	/// Adds a GrowAndShrink that rests at the same scale on both axes, and returns it so a caller
	/// can keep it, as CharSelect does for the hint window.
	/// </summary>
	public static GrowAndShrink Pop(Transform t, float rest)
	{
		GrowAndShrink grow = t.gameObject.AddComponent<GrowAndShrink>();
		grow.restScale = new Vector2(rest, rest);
		return grow;
	}

	/// <summary>A HUD button: they rest at scale 5, so the world size is five times the sprite's.</summary>
	public static Transform HudButton(string name, float x, float y, float width, float height)
	{
		// Example: width 2 and height 1 give a 0.4 by 0.2 sprite, and the scale of 5 brings it
		// back to 2 by 1 in the world.
		Transform t = Build.Button(name, x, y, width / 5f, height / 5f);
		t.localScale = new Vector3(5f, 5f, 5f);
		return t;
	}

	public static Transform Ice(string name, float x, float y, float width)
	{
		// Every ice strip is 2 high, so callers give only its width.
		return Build.Body(name, x, y, width, 2f);
	}

	public static IcebergScript Berg(int n, float x)
	{
		// Each berg sits at y -4 and starts at the width of sprite0, which is 12.
		Transform t = Ice("platform" + n, x, -4f, bergWidths[0]);
		// Floor gives its berg this same tag.
		t.gameObject.tag = "iceberg";
		IcebergScript berg = t.gameObject.AddComponent<IcebergScript>();
		berg.sprite0 = new Sprite(bergWidths[0], 2f);
		berg.sprite1 = new Sprite(bergWidths[1], 2f);
		berg.sprite2 = new Sprite(bergWidths[2], 2f);
		berg.sprite4 = new Sprite(bergWidths[4], 2f);
		berg.sprite5 = new Sprite(bergWidths[5], 2f);
		// The boat is parented to the berg, so it moves whenever the berg moves.
		Transform boat = Build.Sprite("dalmation" + n, 0f, 0.5f, 4f, 2f);
		boat.parent = t;
		berg.dalmation = boat;
		t.gameObject.AddComponent<Animator>();
		return berg;
	}

	public static EnemyDogScript Dog(int n, Transform berg, GameObject cannonball)
	{
		// The dog starts over its berg's x at y -2, and its shadow goes under it at -2.6.
		Transform t = Build.Body("enemydog" + n, berg.localPosition.x, -2f, 1f, 1f);
		t.gameObject.AddComponent<BoxCollider2D>();
		t.gameObject.AddComponent<Animator>();
		EnemyDogScript dog = t.gameObject.AddComponent<EnemyDogScript>();
		dog.parenticeberg = berg;
		dog.shadow = Build.Sprite("shadow" + n, berg.localPosition.x, -2.6f, 1f, 0.2f);
		// All dogs share the one cannonball prefab that Run passes in.
		dog.cannonballPrefab = cannonball;
		dog.jumpsound = new AudioClip("jump");
		dog.cannonsound = new AudioClip("cannon");
		return dog;
	}

	public static itembounce Item(string name, itembounce.itemtype type, float x)
	{
		// Powerups and coins are built the same way and differ only in type; the collider matches
		// the 0.5 by 0.5 body.
		Transform t = Build.Body(name, x, -2f, 0.5f, 0.5f);
		t.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		t.gameObject.AddComponent<Animator>();
		itembounce item = t.gameObject.AddComponent<itembounce>();
		item.type = type;
		item.speedcollect = new AudioClip("speed");
		item.invinciblecollect = new AudioClip("invincible");
		item.coincollect = new AudioClip("coin");
		return item;
	}

	public static GameObject Flyer(string name, float x, float y)
	{
		// Callers add the script and decide what to do with the collider: Run disables the eagle's
		// and removes the sturgeon's.
		Transform t = Build.Body(name, x, y, 1.5f, 1f);
		t.gameObject.AddComponent<BoxCollider2D>();
		t.gameObject.AddComponent<Animator>();
		return t.gameObject;
	}

	public static SimpleSpriteClass Portraits(Transform t, int count)
	{
		SimpleSpriteClass portraits = t.gameObject.AddComponent<SimpleSpriteClass>();
		// Fills the fields sprite0 up to sprite(count-1) with sprites 1, 2, 3 and so on wide, so
		// each one can be told apart. When a field is not found GetField returns null, and
		// SetValue then throws, so count must not be larger than the number of sprite fields.
		for (int i = 0; i < count; i++) typeof(SimpleSpriteClass).GetField("sprite" + i).SetValue(portraits, new Sprite(1f + i, 1f));
		return portraits;
	}

	public static UnlockScript Unlock()
	{
		// The popup, its icon and its name text all start at the same point, y -36.
		Transform pop = Build.Sprite("unlockpop", 0f, -36f, 4f, 2f);
		Pop(pop, 1f);
		UnlockScript unlock = pop.gameObject.AddComponent<UnlockScript>();
		unlock.icon = Build.Sprite("unlockicon", 0f, -36f);
		Portraits(unlock.icon, 7);
		unlock.name = Build.Text("unlockname", 0f, -36f);
		return unlock;
	}

	public static Transform Overlay()
	{
		// One 40 by 20 sprite at the origin; Run, CharSelect and Story each make their own.
		return Build.Sprite("opaquelayer", 0f, 0f, 40f, 20f);
	}

	/// <summary>The runner with everything PlayerController names, on the ice at x -5.</summary>
	public static PlayerController Runner()
	{
		// The runner starts at x -5, over the first berg that Run places at -5.
		Transform runner = Build.Body("dogsworth", -5f, -2f, 1f, 1f);
		// The collider, 0.6 by 0.8, is smaller than the 1 by 1 body.
		runner.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.8f);
		runner.gameObject.AddComponent<Animator>();
		PlayerController player = runner.gameObject.AddComponent<PlayerController>();
		player.TapToJump = Build.Sprite("taptojump", 0f, 2f, 3f, 1f);
		Pop(player.TapToJump, 1f);
		player.powerupcontainer = Build.Sprite("powerupcontainer", 0f, 3f, 3f, 1f);
		Pop(player.powerupcontainer, 1f);
		player.poweruptext = Build.Text("poweruptext", 0f, 3f);
		player.iceshadow = Build.Sprite("iceshadow", -5f, -2.6f, 1f, 0.2f);
		// Each clip is named after its field, and every name must exist on PlayerController or
		// SetValue throws.
		foreach (string clip in new[] { "jumpsound", "eagledropsound", "deadinwatersound", "eaglesound", "sturgeonsound", "enemyhitsound", "jumpinboatsound" })
			typeof(PlayerController).GetField(clip).SetValue(player, new AudioClip(clip));
		return player;
	}

	/// <summary>
	/// A still, tagged berg under the runner that no manager scrolls, so the runner never meets a
	/// gap: for tests of what happens while the run goes on.
	/// </summary>
	public static void Floor()
	{
		// Placed at x -5, y -4, under the runner, with width 4. No manager field points at it, so
		// nothing moves it.
		Transform floor = Build.Sprite("floor", -5f, -4f, 4f, 2f);
		floor.gameObject.tag = "iceberg";
		floor.gameObject.AddComponent<Animator>();
		floor.gameObject.AddComponent<IcebergScript>().dalmation = Build.Sprite("floorboat", -5f, -4f);
	}

	/// <summary>The boat of a story level, with its talk bubble, ahead of the runner.</summary>
	public static WashingtonBoat Boat(PlayerController player)
	{
		// The boat sits at x 3.4, ahead of the runner at -5, and its bubble is 2.5 higher.
		Transform t = Build.Sprite("WashBoat", 3.4f, 0.5f, 4f, 2f);
		t.gameObject.AddComponent<Animator>();
		HUDtalk talk = t.gameObject.AddComponent<HUDtalk>();
		Transform bubble = Build.Sprite("talkbubble", 3.4f, 3f, 4f, 2f);
		Pop(bubble, 1f);
		// The bubble starts inactive; HUDtalk and WashingtonBoat both hold this same bubble.
		bubble.gameObject.SetActive(false);
		talk.HUDdialogwindowcontainer = bubble.gameObject;
		talk.HUDdialogtext = Build.Text("talktext", 3.4f, 3f);
		WashingtonBoat boat = t.gameObject.AddComponent<WashingtonBoat>();
		boat.player = player.transform;
		boat.talkbubble = bubble;
		boat.talktext = Build.Text("boattext", 3.4f, 3f);
		boat.levelendsound = new AudioClip("levelend");
		return boat;
	}

	/// <summary>The endless scene, or with race the race scene, as its scene file holds it.</summary>
	public static RunScene Run(bool race)
	{
		RunScene s = new RunScene();
		Camera cam = Build.Camera();
		s.shake = cam.gameObject.AddComponent<SScamera>();

		GameObject ball = Build.Body("cannonball", 0f, 0f, 0.5f, 0.5f).gameObject;
		ball.AddComponent<BoxCollider2D>();
		ball.AddComponent<CannonBallScript>();
		// The cannonball is built with its collider and script first, then made into the prefab
		// that Dog hands to each dog.
		s.cannonball = StandIn.MakePrefab(ball);

		Transform[] hills = new Transform[3], front = new Transform[3], rear = new Transform[4];
		// The tiles of each layer touch end to end: hills 20 wide at -10, 10 and 30, front ice 15
		// wide at -10, 5 and 20, rear ice 10 wide at -10, 0, 10 and 20.
		for (int i = 0; i < 3; i++) hills[i] = Ice("hills" + (i + 1), -10f + 20f * i, 1f, 20f);
		for (int i = 0; i < 3; i++) front[i] = Ice("icefront" + (i + 1), -10f + 15f * i, -4.8f, 15f);
		for (int i = 0; i < 4; i++) rear[i] = Ice("icerear" + (i + 1), -10f + 10f * i, -1f, 10f);
		Transform[] bergs = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			// Bergs are 16 apart and 12 wide, at -5, 11, 27, 43, 59 and 75, which leaves gaps of
			// 4.
			s.platforms[i] = Berg(i + 1, -5f + 16f * i);
			bergs[i] = s.platforms[i].transform;
			s.dogs[i] = Dog(i + 1, bergs[i], s.cannonball);
		}
		Transform[] powerups = new Transform[10], coins = new Transform[25], coins2 = new Transform[25];
		// All ten powerups start together at x -20, behind the runner.
		for (int i = 0; i < 10; i++) { s.powerups[i] = Item("powerup" + i, itembounce.itemtype.speed, -20f); powerups[i] = s.powerups[i].transform; }
		// Coins keep moving while inactive, so the rows scroll on and come round again.
		for (int i = 0; i < 25; i++) { s.coins[i] = Item("coin" + i, itembounce.itemtype.coin, 10f + 1.5f * i); coins[i] = s.coins[i].transform; }
		// The second row runs from 50 to 86 (50 + 1.5 × 24), past the first row's 10 to 46, so the
		// two rows do not overlap.
		for (int i = 0; i < 25; i++) coins2[i] = Item("coinb" + i, itembounce.itemtype.coin, 50f + 1.5f * i).transform;
		foreach (Transform coin in coins) coin.GetComponent<itembounce>().moveWhenInactive = true;
		foreach (Transform coin in coins2) coin.GetComponent<itembounce>().moveWhenInactive = true;

		s.player = Runner();
		s.playerAnimator = s.player.GetComponent<Animator>();
		Transform runner = s.player.transform;

		GameObject eagle = Flyer("eagle", -16.5f, 3.5f);
		s.eagle = eagle.AddComponent<EagleScript>();
		eagle.GetComponent<BoxCollider2D>().enabled = false;
		GameObject sturgeon = Flyer("sturgeon", -19f, -2.9f);
		// The sturgeon loses its collider entirely, while the eagle only has its collider
		// disabled.
		Object.Destroy(sturgeon.GetComponent<BoxCollider2D>());
		s.sturgeon = sturgeon.AddComponent<SturgeonScript>();
		s.player.Eagle = eagle;
		s.player.Sturgeon = sturgeon;
		s.vulturehigh = Flyer("vulturehigh", 17f, 1f).AddComponent<VultureScript>();
		s.vulturelow = Flyer("vulturelow", 17f, -1.5f).AddComponent<VultureScript>();
		// Only the low vulture sets isLow; high and middle differ only in their y.
		s.vulturelow.isLow = true;
		s.vulturemiddle = Flyer("vulturemiddle", 17f, 0f).AddComponent<VultureScript>();

		s.endlevel = Build.Sprite("endlevel", 0f, 20f, 10f, 8f);
		// The end panel starts at y 20 and moves down to the origin; the score and the buttons are
		// parented to it on the next lines, so they come down with it.
		MoveAndBounce drop = s.endlevel.gameObject.AddComponent<MoveAndBounce>();
		drop.movingDownEndPos = new Vector2(0f, 0f);
		s.score = Build.Text("score", 0f, 1f);
		s.best = Build.Text("bestscore", 0f, 0f);
		s.replay = HudButton("HUDreplay", -3f, -2f, 2f, 1f);
		s.mainmenu = HudButton("HUDmainmenu", 0f, -2f, 2f, 1f);
		s.switchButton = HudButton("HUDswitch", 3f, -2f, 2f, 1f);
		s.rate = HudButton("HUDrate", -3f, -3f, 2f, 1f);
		s.quit = HudButton("HUDquit", 3f, -3f, 2f, 1f);
		foreach (Transform t in new[] { s.score.transform, s.best.transform, s.replay, s.mainmenu, s.switchButton, s.rate, s.quit }) t.parent = s.endlevel;
		Transform tutorial = Build.Sprite("tutorial", 0f, -3f, 6f, 2f);
		tutorial.gameObject.AddComponent<MoveAndBounce>().movingUpEndPos = new Vector2(0f, 2f);
		s.unlock = Unlock();
		s.overlay = Overlay();
		s.startButton = HudButton("HUDstartgame", 0f, 0f, 4f, 2f);
		// Start polls this collider, so the run cannot begin until something enables it again.
		s.startButton.collider.enabled = false;

		GameObject sceneManager = new GameObject("SceneManager");
		if (race)
		{
			// In the endless scene the WashBoat entry below passes null, and that value is only
			// used if the manager has a field with that name.
			s.boat = Build.Body("WashBoat", 150f, -2f, 4f, 2f);
			s.manager = sceneManager.AddComponent<RaceSceneManager>();
		}
		else
		{
			s.manager = sceneManager.AddComponent<EndlessSceneManager>();
		}
		// The two managers name their scene objects alike; each gets the ones it has a field for.
		System.Collections.Generic.Dictionary<string, object> fields = new System.Collections.Generic.Dictionary<string, object>
		{
			{ "powerupitems", powerups }, { "coins", coins }, { "coins2", coins2 }, { "dogsworth", runner },
			{ "vulturehigh", s.vulturehigh.transform }, { "vulturelow", s.vulturelow.transform }, { "vulturemiddle", s.vulturemiddle.transform },
			{ "eagle", eagle.transform }, { "sturgeon", sturgeon.transform }, { "WashBoat", s.boat },
			{ "score", s.score }, { "bestscore", s.best }, { "endlevel", s.endlevel }, { "tutorial", tutorial }, { "unlockpop", s.unlock.transform },
			{ "opaquelayer", s.overlay }, { "HUDstartgame", s.startButton }, { "newcharactersound", new AudioClip("newcharacter") },
		};
		for (int i = 0; i < 3; i++) { fields["hills" + (i + 1)] = hills[i]; fields["icefront" + (i + 1)] = front[i]; }
		for (int i = 0; i < 4; i++) fields["icerear" + (i + 1)] = rear[i];
		for (int i = 0; i < 6; i++) { fields["platform" + (i + 1)] = bergs[i]; fields["enemydog" + (i + 1)] = s.dogs[i].transform; }
		foreach (var field in fields)
		{
			// A key with no matching field, such as WashBoat on the endless manager, is skipped
			// rather than throwing.
			System.Reflection.FieldInfo f = s.manager.GetType().GetField(field.Key);
			if (f != null) f.SetValue(s.manager, field.Value);
		}
		s.input = sceneManager.AddComponent<InputManagerSideScroller>();
		s.input.player = runner;
		s.input.menublipsound = new AudioClip("menublip");
		s.input.HUDstartgame = s.startButton;
		// The one replay button goes to the race or the endless replay field, depending on the
		// mode.
		if (race) s.input.HUDreplayrace = s.replay; else s.input.HUDreplayendless = s.replay;
		s.input.HUDmainmenu = s.mainmenu;
		s.input.HUDrate = s.rate;
		s.input.HUDswitch = s.switchButton;
		s.input.HUDquit = s.quit;
		return s;
	}

	/// <summary>Runs the fade-in and presses the start button: the run is playing afterwards.</summary>
	public static void Start(RunScene s)
	{
		// RunUntil's result is not checked, so if the collider is still disabled after 120 steps
		// the tap happens anyway.
		StandIn.RunUntil(() => s.startButton.collider.enabled, 120);
		Build.Tap(s.startButton);
		// One more frame runs after the tap, so the press has been handled before the caller goes
		// on.
		StandIn.RunFrame();
	}

	public static CharSelectScene CharSelect()
	{
		CharSelectScene s = new CharSelectScene();
		Build.Camera();
		SceneManagerCharSelect m = new GameObject("SceneManager").AddComponent<SceneManagerCharSelect>();
		m.menublipsound = new AudioClip("menublip");
		// Seven characters sit 2 apart from x -6 to 6; each one's button, icon, name and red
		// marker go into the manager's charNbutton, charNicon, charNname and charNred fields.
		for (int i = 0; i < 7; i++)
		{
			string n = "char" + (i + 1);
			s.buttons[i] = Build.Button(n + "button", -6f + 2f * i, 0f, 1.8f, 3f);
			s.icons[i] = Portraits(Build.Sprite(n + "icon", -6f + 2f * i, 0.5f), 7);
			s.names[i] = Build.Text(n + "name", -6f + 2f * i, -1f);
			s.names[i].text = n;
			typeof(SceneManagerCharSelect).GetField(n + "button").SetValue(m, s.buttons[i]);
			typeof(SceneManagerCharSelect).GetField(n + "icon").SetValue(m, s.icons[i].transform);
			typeof(SceneManagerCharSelect).GetField(n + "name").SetValue(m, s.names[i]);
			typeof(SceneManagerCharSelect).GetField(n + "red").SetValue(m, Build.Sprite(n + "red", -6f + 2f * i, 0f));
		}
		// The banner starts at y 30, and its icon and text are built at the same height.
		m.charslide = s.banner = Build.Sprite("charslide", 0f, 30f, 8f, 2f);
		Pop(s.banner, 1f);
		s.bannerIcon = Portraits(Build.Sprite("charslideicon", -3f, 30f), 7);
		m.charslideicon = s.bannerIcon.transform;
		m.charslidetext = s.bannerText = Build.Text("charslidetext", 0f, 30f);

		Transform howtoget = Build.Sprite("HowToGet", 0f, 20f, 8f, 4f);
		HowToGetScript script = howtoget.gameObject.AddComponent<HowToGetScript>();
		Transform window = Build.Sprite("howtogetwindow", 0f, 0f, 8f, 4f);
		window.parent = howtoget;
		// The hint window starts at a tenth of its size and inactive; Pop gives it a rest scale of
		// 1, and the returned GrowAndShrink is kept as hintWindow.
		window.localScale = new Vector3(0.1f, 0.1f, 1f);
		s.hintWindow = Pop(window, 1f);
		window.gameObject.SetActive(false);
		script.HUDdialogwindowcontainer = window.gameObject;
		script.HUDdialogtext = s.hint = Build.Text("howtogettext", 0f, 0f);
		s.hint.transform.parent = window;
		// The close button is a child of the HowToGet panel, so it moves with the panel.
		s.close = Build.Button("CloseHowToGet", 3f, 1.5f, 1f, 1f);
		s.close.parent = howtoget;
		m.HowToGet = howtoget;
		m.CloseHowToGet = s.close;
		m.opaquelayer = s.overlay = Overlay();
		return s;
	}

	public static StoryScene Story()
	{
		StoryScene s = new StoryScene();
		Build.Camera();
		SceneManagerStory m = new GameObject("SceneManager").AddComponent<SceneManagerStory>();
		m.menublipsound = new AudioClip("menublip");
		m.advancebutton = s.advance = Build.Button("advancebutton", 5f, -4f);
		m.skipbutton = s.skip = Build.Button("skipbutton", -5f, -4f);
		// The story portrait takes 14 sprites, against 7 for each character icon.
		s.portrait = Portraits(Build.Sprite("storysprite", -5f, 2f), 14);
		m.storysprite = s.portrait.transform;
		m.storytext = s.text = Build.Text("storytext", 2f, 2f);
		m.speechbubble = s.bubble = Build.Sprite("speechbubble", 2f, 2f, 8f, 4f);
		// The bubble is built with its renderer off, so it starts hidden.
		s.bubble.renderer.enabled = false;
		m.talkcontainer = Build.Sprite("talkcontainer", 2f, 2f, 8f, 4f);
		Pop(m.talkcontainer, 1f);
		m.opaquelayer = s.overlay = Overlay();
		return s;
	}
}
