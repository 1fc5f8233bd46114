/*
 * Tests the title scene, which Load builds through a registered builder. They check the fade-in
 * and the stored progress it reads, the letters dropping before the menu and title, the letter
 * pulse, the runner's jumps and the eagle's loop. Other tests check that scrolling ice and
 * platforms wrap behind their neighbour, that each menu button picks a mode and fades out to
 * loading, and how presses on the title and on empty space are handled.
 */
using UnityEngine;
using Xunit;

public class TitleTests : Fresh
{
	IntroScene scene;

	IntroScene Load()
	{
		// The builder writes into scene, so the field holds whatever LoadScene built.
		StandIn.RegisterScene("introscene", () => scene = IntroScene.Build());
		StandIn.LoadScene("introscene");
		return scene;
	}

	void WaitForMenu()
	{
		// Waits up to 600 steps until both the menu drop and the title ease have finished, and
		// fails if they have not.
		Assert.True(StandIn.RunUntil(() => scene.menu.GetComponent<MoveAndBounce>().doneMoving && scene.title.GetComponent<MoveAndEase>().doneMoving, 600));
	}

	[Fact]
	public void TitleScreenFadesInDropsTheTitleAndRunsTheRunner()
	{
		PlayerPrefs.SetInt("character2unlocked", 1);
		PlayerPrefs.SetFloat("endlessbest", 42f);
		Load();
		Transform eagle = Build.Body("introeagle", -16.5f, 3f);
		eagle.gameObject.AddComponent<IntroEagleScript>();
		Animator runner = scene.runner.GetComponent<Animator>();

		StandIn.RunFrames(30);
		// After 30 frames the overlay is about half faded; by frame 62 it is clear and has been
		// moved up to y 40.
		Assert.InRange(scene.overlay.renderer.material.color.a, 0.45f, 0.55f);
		Assert.True(Globals.character2unlocked);
		Assert.Equal(42f, Globals.distanceranbest);
		StandIn.RunFrames(32);
		Assert.Equal(0f, scene.overlay.renderer.material.color.a);
		Assert.Equal(40f, scene.overlay.localPosition.y);

		// The letters drop one after another, then the menu drops and the title eases left.
		StandIn.RunFrames(10);
		// By frame 72 the first letter has started to fall while letter 14 is still at its start
		// height of 10.
		Assert.True(scene.letters[0].position.y < 10f);
		Assert.Equal(10f, scene.letters[14].position.y);
		WaitForMenu();
		foreach (Transform letter in scene.letters) Assert.True(letter.GetComponent<MoveAndBounce>().doneMoving);
		Assert.Equal(0f, scene.menu.position.y);
		Assert.Equal(-4f, scene.title.position.x);

		// Then the letters pulse, letter 0 about every 3 s, and the runner jumps at each jump point.
		GrowAndShrink pulse = scene.letters[0].GetComponent<GrowAndShrink>();
		int frame = 0, jumps = 0;
		System.Collections.Generic.List<int> pulses = new System.Collections.Generic.List<int>();
		bool wasMoving = false;
		string state = runner.playingState;
		float eagleRight = -20f, lowest = 0f;
		int eagleTurns = 0;
		// The loop watches 900 frames. Pulses and jumps are counted on their rising edge, and
		// eagleTurns is even while the eagle heads right and odd while it heads left.
		for (; frame < 900; frame++)
		{
			StandIn.RunFrame();
			if (pulse.moving && !wasMoving) pulses.Add(frame);
			wasMoving = pulse.moving;
			if (runner.playingState == "soar" && state != "soar") jumps++;
			state = runner.playingState;
			eagleRight = Mathf.Max(eagleRight, eagle.position.x);
			if (eagleTurns % 2 == 0 && eagle.position.x >= -6.5f) eagleTurns++;
			if (eagleTurns % 2 == 1 && eagle.position.x <= -16.5f) eagleTurns++;
			lowest = Mathf.Min(lowest, scene.runner.position.y);
		}
		Assert.True(pulses.Count >= 3);
		// The gap between the second and third pulse starts, divided by 60 frames, must come to 3
		// to 4 seconds.
		Assert.InRange((pulses[2] - pulses[1]) / 60f, 3f, 4f);
		Assert.InRange(jumps, 6, 9);
		Assert.Equal(-4f, lowest);
		// The intro eagle stops at -6.5 and loops: in, out to -16.5 and in again.
		Assert.InRange(eagleRight, -6.5f, -6.4f);
		Assert.Equal(3, eagleTurns);
	}

	[Fact]
	public void IceAndPlatformsArePlacedBackBehindTheirNeighbour()
	{
		Load();
		StandIn.RunUntil(() => scene.manager.icefront1.position.x > 0f, 300);
		// The comparison is to 3 decimal places; the wrapped tile lands one tile width, 15, past
		// icefront3.
		Assert.Equal(scene.manager.icefront3.position.x + 15f, scene.manager.icefront1.position.x, 3);
		StandIn.RunUntil(() => scene.platforms[0].position.x > 0f, 600);
		Assert.Equal(scene.platforms[2].position.x + 12f, scene.platforms[0].position.x, 3);
		StandIn.RunUntil(() => scene.manager.icerear1.position.x > 0f, 600);
		Assert.Equal(scene.manager.icerear4.position.x + 10f, scene.manager.icerear1.position.x, 3);
	}

	[Theory]
	[InlineData("endless", Globals.gamemode.endless, "endlessscene")]
	[InlineData("story", Globals.gamemode.arcade, "levelscene")]
	[InlineData("race", Globals.gamemode.race, "racescene")]
	public void MenuButtonChoosesTheModeAndFadesOutToLoading(string button, Globals.gamemode mode, string level)
	{
		Globals.arcadelevel = 5;
		Load();
		WaitForMenu();
		Transform pressed = button == "endless" ? scene.endless : button == "story" ? scene.story : scene.race;
		Vector2 point = Build.ScreenPoint(pressed);
		Gesture.TouchDown(point);
		// While it is held down, the button shows a scale of 0.16.
		Assert.Equal(0.16f, pressed.localScale.x);
		Gesture.TouchUp(point);
		Assert.Equal(mode, Globals.GameMode);
		Assert.Equal(level, Globals.GameLevelToLoad);
		Assert.Equal("charselectscene", Globals.LevelToLoad);
		// Story mode resets arcadelevel to 1; the other modes leave the 5 set above.
		Assert.Equal(mode == Globals.gamemode.arcade ? 1 : 5, Globals.arcadelevel);

		// A later press on another button is ignored.
		Build.Tap(pressed == scene.race ? scene.endless : scene.race);
		Assert.Equal(mode, Globals.GameMode);

		// 31 frames into the fade-out the overlay is half dark, the scene has not changed yet, and
		// loading follows within 40 more frames.
		StandIn.RunFrames(31);
		Assert.InRange(scene.overlay.renderer.material.color.a, 0.45f, 0.55f);
		Assert.Equal("introscene", Application.loadedLevelName);
		Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "loadingscene", 40));
	}

	[Fact]
	public void TitleOpensTheWebSiteEveryTimeAndAPressOnNothingDoesNothing()
	{
		Load();
		WaitForMenu();
		// A press at (5, 5) hits nothing, so no page opens and no level is chosen.
		Gesture.Mouse1Down(new Vector2(5f, 5f));
		Gesture.Mouse1Up(new Vector2(5f, 5f));
		Assert.Null(StandIn.openedURL);
		Assert.Equal(string.Empty, Globals.LevelToLoad);

		Build.Tap(scene.title);
		Assert.Equal("http://www.pelvinex.com", StandIn.openedURL);
		// openedURL is cleared so the second open can be told apart from the first.
		StandIn.openedURL = null;
		Gesture.Mouse1Down(Build.ScreenPoint(scene.title));
		Gesture.Mouse1Up(Build.ScreenPoint(scene.title));
		Assert.Equal("http://www.pelvinex.com", StandIn.openedURL);
		Assert.Equal(0.1f, scene.title.localScale.x);
		// A later release with no press on the title opens nothing.
		StandIn.openedURL = null;
		Gesture.Mouse1Down(new Vector2(5f, 5f));
		Gesture.Mouse1Up(new Vector2(5f, 5f));
		Assert.Null(StandIn.openedURL);
		// After 120 more frames the title scene is still loaded.
		StandIn.RunFrames(120);
		Assert.Equal("introscene", Application.loadedLevelName);
	}
}
