/*
 * Plays whole runs: endless runs from Scenes.Run(false) and races from Scenes.Run(true). It
 * follows Globals.GameState from prestart through playing, the slowing states and dead to
 * prefadeout, along with scores, unlocks and saved bests. Time advances through RunFrames or
 * RunUntil, whose second number caps the frames, and Gesture taps the screen; the timing checks
 * count 60 frames as one second. Without Scenes.Floor the first gap drops the runner into the
 * water, which is how several tests end a run on purpose. Safe adds the floor and invincibility so
 * a run keeps going.
 */
using UnityEngine;
using Xunit;

public class RunTests : Fresh
{
	/// <summary>Starts the run over a still floor with the runner invincible, so it goes on.</summary>
	static RunScene Safe(RunScene s)
	{
		Scenes.Floor();
		// The 100 s timer outlasts the frames that any test using Safe runs.
		Scenes.Start(s);
		Globals.invincible = true;
		Globals.invincibletimer = 100f;
		return s;
	}

	[Fact]
	public void EndlessStartButtonStartsTheRunAndATapJumps()
	{
		RunScene s = Scenes.Run(false);
		// For 30 frames the game waits in prestart with the start button not yet clickable. Within
		// 90 more frames it becomes clickable, and by then the overlay has faded to alpha 0.
		StandIn.RunFrames(30);
		Assert.Equal(Globals.gamestate.prestart, Globals.GameState);
		Assert.False(s.startButton.collider.enabled);

		Assert.True(StandIn.RunUntil(() => s.startButton.collider.enabled, 90));
		Assert.Equal(0f, s.overlay.renderer.material.color.a);
		Vector2 start = Build.ScreenPoint(s.startButton);
		// Tapping the start button moves to playing at minspeed with the run animation.
		Gesture.TouchDown(start);
		Gesture.TouchUp(start);
		StandIn.RunFrame();
		Assert.Equal(Globals.gamestate.playing, Globals.GameState);
		Assert.Equal(Globals.minspeed, Globals.scrollspeed.x);
		Assert.Equal("run", s.playerAnimator.playingState);

		// A touch away from any button jumps at once on touch down; five frames later the runner
		// is above the floor's -2.
		Gesture.TouchDown(new Vector2(1100f, 600f));
		Assert.Equal("soar", s.playerAnimator.playingState);
		Gesture.TouchUp(new Vector2(1100f, 600f));
		StandIn.RunFrames(5);
		Assert.True(s.player.transform.localPosition.y > -2f);
	}

	[Fact]
	public void EndlessRunCountsDistanceAndAGapEndsItWithTheBestSaved()
	{
		RunScene s = Scenes.Run(false);
		Scenes.Start(s);
		// Distance grows by 0.1 per unit scrolled: 30 frames at speed 16 cover 8 units, giving
		// 0.8.
		StandIn.RunFrames(30);
		// The start frame itself only sets the speed.
		Assert.Equal(30 / 60f * 16f * 0.1f, Globals.distanceran, 3);
		// Each layer scrolls at its share of the speed.
		MonoBehaviour m = s.manager;
		string[] layers = { "icefront1", "platform1", "icerear1", "hills1" };
		float[] shares = { 0.6f, 0.5f, 0.4f, 0.1f };
		// The layers are read by reflection from the manager's public fields. icefront, platform,
		// icerear and hills move at 0.6, 0.5, 0.4 and 0.1 of -16.
		for (int i = 0; i < 4; i++)
			Assert.Equal(-16f * shares[i], ((Transform)m.GetType().GetField(layers[i]).GetValue(m)).rigidbody2D.velocity.x, 3);

		// The first gap comes under the runner: it falls into the water and the run winds down.
		Assert.True(StandIn.RunUntil(() => Globals.GameState == Globals.gamestate.deadslowing, 120));
		// The fall kills the runner with the swim animation, and the distance recorded here no
		// longer grows.
		Assert.False(s.player.isAlive);
		Assert.Equal("swim", s.playerAnimator.playingState);
		float distance = Globals.distanceran;
		// Within 70 more frames the state is dead and scrolling has stopped. The score and the
		// best both show the distance with one decimal, and it is saved under endlessbest.
		Assert.True(StandIn.RunUntil(() => Globals.GameState == Globals.gamestate.dead, 70));
		Assert.Equal(0f, Globals.scrollspeed.x);
		Assert.Equal(distance.ToString("0.0") + "m", s.score.text);
		Assert.Equal(distance.ToString("0.0") + "m", s.best.text);
		Assert.Equal(distance, PlayerPrefs.GetFloat("endlessbest"));
		// The end panel slides until MoveAndBounce reports doneMoving, at y 0.
		Assert.True(StandIn.RunUntil(() => s.endlevel.GetComponent<MoveAndBounce>().doneMoving, 300));
		Assert.Equal(0f, s.endlevel.position.y);
	}

	[Fact]
	public void EndlessBestIsKeptUnlessBeaten()
	{
		PlayerPrefs.SetFloat("endlessbest", 500f);
		// LoadFromPlayerPrefs copies the saved 500 into Globals. The short run after it does not
		// beat that, so both the text and the saved value stay 500.
		Globals.LoadFromPlayerPrefs();
		RunScene s = Scenes.Run(false);
		Scenes.Start(s);
		Assert.True(StandIn.RunUntil(() => Globals.GameState == Globals.gamestate.dead, 300));
		Assert.Equal("500.0m", s.best.text);
		Assert.Equal(500f, PlayerPrefs.GetFloat("endlessbest"));
	}

	[Fact]
	public void SpeedRisesInStepsThatLengthenWithSpeed()
	{
		// Outside a race the floor rises to halfway between the level's minimum and its peak.
		Scenes.Floor();
		RunScene s = Scenes.Run(false);
		Scenes.Start(s);
		int[] frames = new int[4];
		for (int step = 0; step < 4; step++)
		{
			float speed = Globals.scrollspeed.x;
			// The 100-frame cap keeps a missing step from hanging the loop; the assertion after it
			// then fails.
			while (Globals.scrollspeed.x == speed && frames[step] < 100) { StandIn.RunFrame(); frames[step]++; }
			Assert.Equal(speed + 0.5f, Globals.scrollspeed.x);
			// The step from 16 to 16.5 lifts minspeed from 16 to 16.25.
			if (step == 0) Assert.Equal(16.25f, Globals.minspeed);
		}
		// 1 s to the first step, 0.5 s while under 17, and the 0.75 s for 17 and up one step late.
		Assert.InRange(frames[0], 60, 61);
		Assert.InRange(frames[1], 30, 31);
		Assert.InRange(frames[2], 30, 31);
		Assert.InRange(frames[3], 45, 46);
	}

	[Fact]
	public void ASecondTapJumpsAgainInTheAirAThirdDoesNotAndHoldingThroughALandingSlides()
	{
		Scenes.Floor();
		RunScene s = Scenes.Run(false);
		Scenes.Start(s);
		// Screen point (1100, 600) hits no button, so every touch there is a jump tap.
		Vector2 sky = new Vector2(1100f, 600f);
		Gesture.TouchDown(sky);
		StandIn.RunFrames(18);
		// The second tap, 18 frames in, jumps again in the air; the third tap is ignored.
		Gesture.TouchDown(sky);
		StandIn.RunFrames(18);
		Gesture.TouchDown(sky);
		float top = -2f;
		Assert.True(StandIn.RunUntil(() => { top = Mathf.Max(top, s.player.transform.localPosition.y); return s.playerAnimator.playingState != "soar"; }, 200));
		// Two jumps of 18 rise about 2.9 each from -2; a third would have gone past 6.
		Assert.InRange(top, 3.5f, 4.5f);
		// The touch is still held at landing, so the runner slides on the floor at y -2; releasing
		// it returns the runner to running.
		Assert.Equal("slide", s.playerAnimator.playingState);
		Assert.Equal(-2f, s.player.transform.localPosition.y);
		Gesture.TouchUp(sky);
		StandIn.RunFrame();
		Assert.Equal("run", s.playerAnimator.playingState);
	}

	[Fact]
	public void ADogEndsTheRunAndTheEndButtonsLeaveThroughLoading()
	{
		RunScene s = Scenes.Run(false);
		Scenes.Floor();
		Scenes.Start(s);
		// dogs[1] becomes a beagle; with no invincibility it downs the runner.
		s.dogs[1].SetDogState(Globals.enemydogtype.beagle);
		Assert.True(StandIn.RunUntil(() => !s.player.isAlive, 300));
		Assert.Equal("down", s.playerAnimator.playingState);
		Assert.True(StandIn.RunUntil(() => s.endlevel.GetComponent<MoveAndBounce>().doneMoving, 400));

		// The rate button opens the URL checked here.
		Build.Tap(s.rate);
		Assert.Equal("market://details?id=com.PelviNex.WashingtonsWig", StandIn.openedURL);
		// The first end-button choice wins. Switching sets charselectscene and prefadeout and
		// disables replay, and a later main menu tap leaves LevelToLoad as it was.
		Build.Tap(s.switchButton);
		Assert.Equal("charselectscene", Globals.LevelToLoad);
		Assert.Equal(Globals.gamestate.prefadeout, Globals.GameState);
		Assert.False(s.replay.collider.enabled);
		Build.Tap(s.mainmenu);
		Assert.Equal("charselectscene", Globals.LevelToLoad);
		// From prefadeout the game reaches loadingscene within 70 frames.
		Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "loadingscene", 70));
	}

	[Theory]
	[InlineData("replay", "endlessscene")]
	[InlineData("mainmenu", "introscene")]
	[InlineData("quit", "introscene")]
	public void EndButtonsSetTheLevelToLoad(string button, string level)
	{
		// Each end button, tapped after the run ends in the water, names its next scene and starts
		// the fade-out.
		RunScene s = Scenes.Run(false);
		Scenes.Start(s);
		Assert.True(StandIn.RunUntil(() => Globals.GameState == Globals.gamestate.dead, 300));
		Build.Tap(button == "replay" ? s.replay : button == "mainmenu" ? s.mainmenu : s.quit);
		Assert.Equal(level, Globals.LevelToLoad);
		Assert.Equal(Globals.gamestate.prefadeout, Globals.GameState);
	}

	[Fact]
	public void DistanceAndCoinsUnlockCharactersWithThePopup()
	{
		Scenes.Floor();
		RunScene s = Scenes.Run(false);
		Scenes.Start(s);
		// Just under 50 m is enough for character 2. The popup shows its name at y 4 and plays
		// newcharacter.
		Globals.distanceran = 49.99f;
		StandIn.RunFrame();
		Assert.True(Globals.character2unlocked);
		Assert.Equal(1, PlayerPrefs.GetInt("character2unlocked"));
		Assert.Equal("WAFFLES", s.unlock.name.text);
		Assert.Equal(4f, s.unlock.transform.localPosition.y);
		Assert.Equal("newcharacter", StandIn.lastClipPlayed.name);
		// 150 m unlocks character 6 and 75 coins unlock character 7, each one replacing the name
		// in the popup.
		Globals.distanceran = 150f;
		StandIn.RunFrame();
		Assert.Equal(1, PlayerPrefs.GetInt("character6unlocked"));
		Assert.Equal("BUTTERCUP", s.unlock.name.text);
		Globals.coinscollected = 75;
		StandIn.RunFrame();
		Assert.Equal(1, PlayerPrefs.GetInt("character7unlocked"));
		Assert.Equal("SPANKY", s.unlock.name.text);
	}

	[Fact]
	public void VulturesStartAndStopByDistanceAndSnowStartsAt315()
	{
		RunScene s = Safe(Scenes.Run(false));
		// At 200.5 m the high vulture unlocks and starts flying left within 320 frames; by 220.5 m
		// the low and middle ones are unlocked too.
		Globals.distanceran = 200.5f;
		StandIn.RunFrame();
		Assert.True(Globals.vulturehighunlocked);
		Assert.True(StandIn.RunUntil(() => s.vulturehigh.rigidbody2D.velocity.x < 0f, 320));
		Globals.distanceran = 210.5f;
		StandIn.RunFrame();
		Globals.distanceran = 220.5f;
		StandIn.RunFrame();
		Assert.True(Globals.vulturelowunlocked && Globals.vulturemiddleunlocked);
		// By 291 m all three are locked again.
		Globals.distanceran = 291f;
		StandIn.RunFrame();
		Assert.False(Globals.vulturehighunlocked || Globals.vulturelowunlocked || Globals.vulturemiddleunlocked);
		// A stopped vulture finishes its pass and then stays put.
		Assert.True(StandIn.RunUntil(() => s.vulturehigh.rigidbody2D.velocity.x == 0f, 200));
		StandIn.RunFrames(420);
		Assert.Equal(0f, s.vulturehigh.rigidbody2D.velocity.x);
		// No snow at 291 m; it starts by 315.5 m.
		Assert.False(Globals.snowing);
		Globals.distanceran = 315.5f;
		StandIn.RunFrame();
		Assert.True(Globals.snowing);
	}

	[Fact]
	public void RecycledIcebergsGetANewStateAndGapAndNoDogsBetween200And315()
	{
		RunScene s = Safe(Scenes.Run(false));
		// Between 200 and 315 m a recycled platform gets an edge-to-edge gap of 3 to about 4, and
		// dogs stay off.
		Globals.distanceran = 250f;
		Transform p1 = s.platforms[0].transform, p6 = s.platforms[5].transform;
		// Platform 0 has been recycled once it is ahead of platform 5. The gap takes half of each
		// width off the distance between centres.
		Assert.True(StandIn.RunUntil(() => p1.localPosition.x > p6.localPosition.x, 400));
		float gap = p1.localPosition.x - p6.localPosition.x - (s.platforms[0].icebergwidth() + s.platforms[5].icebergwidth()) / 2f;
		Assert.InRange(gap, 3f, 4.05f);
		Assert.False(s.dogs[0].renderer.enabled);
		Assert.Equal(Globals.enemydogtype.none, s.dogs[0].type);
		// Coins off screen past -17 go 1.5 behind the coin before them.
		Assert.True(StandIn.RunUntil(() => s.coins[0].transform.localPosition.x > s.coins[24].transform.localPosition.x, 200));
		// One decimal place of precision allows for float drift while the coins move.
		Assert.Equal(s.coins[24].transform.localPosition.x + 1.5f, s.coins[0].transform.localPosition.x, 1);
	}

	[Fact]
	public void RaceEndsWhenTheBoatReachesTheRunnerAndAQuickRaceUnlocksCharacterFour()
	{
		Scenes.Floor();
		RunScene s = Scenes.Run(true);
		// The race ends in raceoverslowing once the boat's x is at or behind the runner's.
		s.boat.localPosition = new Vector3(60f, -2f, 0f);
		Scenes.Start(s);
		StandIn.RunFrames(60);
		// timeran counts seconds: 60 frames give 1.
		Assert.Equal(1f, Globals.timeran, 1);
		Assert.True(StandIn.RunUntil(() => Globals.GameState == Globals.gamestate.raceoverslowing, 600));
		Assert.True(s.boat.localPosition.x <= s.player.transform.localPosition.x);
		float time = Globals.timeran;
		// Slowing ends at speed 0, and a race finished this quickly unlocks character 4 and shows
		// its popup.
		Assert.True(StandIn.RunUntil(() => Globals.scrollspeed.x == 0f, 100));
		Assert.Equal("MAXIMUS", s.unlock.name.text);
		Assert.Equal(1, PlayerPrefs.GetInt("character4unlocked"));
		Assert.True(StandIn.RunUntil(() => s.score.text.Length > 0, 300));
		// The expected text cuts rather than rounds: 12.345 s gives 0:12.34. The fixed 0: needs
		// the race to stay under a minute.
		string shown = "0:" + Mathf.FloorToInt(time).ToString("00") + "." + (Mathf.FloorToInt(time * 100) % 100).ToString("00");
		Assert.Equal(shown, s.score.text);
		Assert.Equal(shown, s.best.text);
		Assert.Equal(time, PlayerPrefs.GetFloat("timeranbest"));
		Assert.Equal("sit", s.playerAnimator.playingState);
	}

	[Fact]
	public void ASlowRaceKeepsCharacterFourLockedAndAnUnbeatenBestTime()
	{
		Scenes.Floor();
		Globals.timeranbest = 10f;
		RunScene s = Scenes.Run(true);
		s.boat.localPosition = new Vector3(20f, -2f, 0f);
		Scenes.Start(s);
		// timeran is pushed to 70 s, so the shown time starts 1:1 and cannot beat the 10 s best,
		// which stays on show while character 4 stays locked.
		Globals.timeran = 70f;
		Assert.True(StandIn.RunUntil(() => s.score.text.Length > 0, 600));
		Assert.StartsWith("1:1", s.score.text);
		Assert.Equal("0:10.00", s.best.text);
		Assert.False(Globals.character4unlocked);
		// The 10 s best was set only in Globals, and no timeranbest value is written.
		Assert.False(PlayerPrefs.HasKey("timeranbest"));
	}

	[Fact]
	public void InARaceAHitStunsAndSlowsAtMostTenSteps()
	{
		Scenes.Floor();
		RunScene s = Scenes.Run(true);
		Scenes.Start(s);
		// From speed 30 the stun slows the run to 25, ten 0.5 steps, and the runner stays alive in
		// the playing state.
		Globals.scrollspeed = new Vector2(30f, 1f);
		s.player.HitEnemyDog();
		Assert.True(s.player.isStunned);
		StandIn.RunFrames(3);
		// A tap during the stun does not jump; the runner stays down.
		Gesture.TouchDown(new Vector2(1100f, 600f));
		Assert.Equal("down", s.playerAnimator.playingState);
		StandIn.RunFrames(90);
		Assert.Equal(25f, Globals.scrollspeed.x);
		Assert.True(s.player.isAlive);
		Assert.Equal(Globals.gamestate.playing, Globals.GameState);
		Assert.True(StandIn.RunUntil(() => !s.player.isStunned, 120));
		StandIn.RunFrame();
		Assert.Equal("run", s.playerAnimator.playingState);
		// After the stun the tap-to-jump prompt shows.
		Assert.True(s.player.TapToJump.renderer.enabled);
		// The first jump after a stun gives two seconds of invincibility.
		Gesture.TouchDown(new Vector2(1100f, 600f));
		Assert.Equal("soar", s.playerAnimator.playingState);
		Assert.True(Globals.invincible);
		Assert.Equal(2f, Globals.invincibletimer);
	}

	[Fact]
	public void InARaceTheWaterStunsAndOneJumpGetsOut()
	{
		RunScene s = Scenes.Run(true);
		Scenes.Start(s);
		// Without a floor the race drops the runner into the water at y -4.5, stunned and swimming
		// but alive.
		Assert.True(StandIn.RunUntil(() => s.playerAnimator.playingState == "swim", 120));
		Assert.True(s.player.isAlive);
		Assert.Equal(-4.5f, s.player.transform.localPosition.y);
		// Taps while stunned keep it swimming; after the stun ends, one tap soars above -1 within
		// 20 frames.
		Gesture.TouchDown(new Vector2(1100f, 600f));
		Assert.Equal("swim", s.playerAnimator.playingState);
		Assert.True(StandIn.RunUntil(() => !s.player.isStunned, 160));
		Gesture.TouchDown(new Vector2(1100f, 600f));
		Assert.Equal("soar", s.playerAnimator.playingState);
		StandIn.RunFrames(20);
		Assert.True(s.player.transform.localPosition.y > -1f);
	}

	[Fact]
	public void WithinAHundredOfTheBoatTheIceBecomesOneLongSheet()
	{
		RunScene s = Scenes.Run(true);
		// The boat starts at 105, so the platforms recycled within a hundred of it form the sheet.
		s.boat.localPosition = new Vector3(105f, -2f, 0f);
		Safe(s);
		IcebergScript[] p = s.platforms;
		Assert.True(StandIn.RunUntil(() => p[0].transform.localPosition.x > p[5].transform.localPosition.x, 400));
		// The first recycled platform takes sprite4 with a gap of 5 before it; the next takes
		// sprite5 and joins edge to edge, a gap of 0.
		Assert.Equal(p[0].sprite4, p[0].GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(5f, p[0].transform.localPosition.x - p[5].transform.localPosition.x - (p[0].icebergwidth() + p[5].icebergwidth()) / 2f, 3);
		Assert.True(StandIn.RunUntil(() => p[1].transform.localPosition.x > p[0].transform.localPosition.x, 400));
		Assert.Equal(p[1].sprite5, p[1].GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(0f, p[1].transform.localPosition.x - p[0].transform.localPosition.x - (p[0].icebergwidth() + p[1].icebergwidth()) / 2f, 3);
	}

	[Fact]
	public void StoryLevelBoatCarriesTheRunnerOffToTheStory()
	{
		Scenes.Floor();
		// An arcade story level built from a runner, a boat and a camera, without RunScene.
		Build.Camera().gameObject.AddComponent<SScamera>();
		PlayerController player = Scenes.Runner();
		WashingtonBoat boat = Scenes.Boat(player);
		Globals.GameMode = Globals.gamemode.arcade;
		StandIn.RunFrame();
		Globals.GameState = Globals.gamestate.playing;
		// At 37.5 m the boat is expected at x -0.8, written as 3.4 - 4.2.
		Globals.distanceran = 37.5f;
		StandIn.RunFrame();
		Assert.Equal(3.4f - 4.2f, boat.transform.localPosition.x, 3);

		// While playing the boat shouts a line in its bubble every few seconds.
		HUDtalk talk = boat.GetComponent<HUDtalk>();
		Assert.True(StandIn.RunUntil(() => talk.HUDdialogwindowcontainer.activeSelf && boat.talktext.text.Length > 0, 600));
		Assert.Equal("boattalking", boat.GetComponent<Animator>().playingState);
		// The bubble text eventually equals the boat's line wrapped by stringWithBreaks at 17.
		Assert.True(StandIn.RunUntil(() => talk.HUDdialogtext.text == Globals.stringWithBreaks(boat.talktext.text, 17), 200));

		// Reaching 76 m ends the level: the boat moves to x -5, the state goes on to
		// leveloverleaving, and the score reads 1000.
		Globals.distanceran = 76f;
		StandIn.RunFrame();
		Assert.Equal(Globals.gamestate.levelover, Globals.GameState);
		Assert.Equal(-5f, boat.transform.localPosition.x);
		Assert.True(StandIn.RunUntil(() => Globals.GameState == Globals.gamestate.leveloverleaving, 200));
		Assert.Equal(1000f, Globals.arcadescore);
		// The runner sits in the boat at y 1.2.
		Assert.Equal(1.2f, player.transform.localPosition.y);
		Assert.Equal("sit", player.GetComponent<Animator>().playingState);
		int endSounds = 0;
		Assert.True(StandIn.RunUntil(() =>
		{
			// Clearing lastClipPlayed after each levelend lets a repeated play be counted; exactly
			// one is expected.
			if (StandIn.lastClipPlayed != null && StandIn.lastClipPlayed.name == "levelend") { endSounds++; StandIn.lastClipPlayed = null; }
			return Globals.GameState == Globals.gamestate.prefadeout;
		}, 400));
		Assert.Equal(1, endSounds);
		Assert.Equal("storyscene", Globals.LevelToLoad);
		// The score is still 1000, and the runner has stayed within 20 behind the boat.
		Assert.Equal(1000f, Globals.arcadescore);
		Assert.True(player.transform.localPosition.x - boat.transform.localPosition.x > -20f);
	}
}
