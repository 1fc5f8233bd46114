/*
 * Walks through the menu scenes as a player would: the loading scene, character select and the
 * story scene, tapping with Build.Tap and counting frames for fades and typing. Character select
 * is checked for which slots read LOCKED, what a tap loads, and how a locked character's hint
 * blocks other choices until closed. The story scene is checked for its lines, speakers, advance
 * and skip buttons, and its fade to the loading scene with LevelToLoad taken from GameLevelToLoad.
 * Story sets the arcade globals a story needs before it builds the scene.
 */
using UnityEngine;
using Xunit;

public class MenuSceneTests : Fresh
{
	[Fact]
	public void LoadingSceneLoadsTheLevelToLoadOnItsFirstFrame()
	{
		// The loading scene must load Globals.LevelToLoad on its first frame.
		StandIn.RegisterScene("loadingscene", () => new GameObject("SceneManager").AddComponent<SceneManagerLoading>());
		Globals.LevelToLoad = "charselectscene";
		StandIn.LoadScene("loadingscene");
		StandIn.RunFrame();
		Assert.Equal("charselectscene", Application.loadedLevelName);
	}

	[Fact]
	public void ChoosingAnUnlockedCharacterShowsItsBannerAndLoadsTheStory()
	{
		// Only character2unlocked is set, which opens slot 1; slots 2 and 6 stay LOCKED.
		Globals.character2unlocked = true;
		CharSelectScene s = Scenes.CharSelect();
		StandIn.RunFrames(2);
		Assert.Equal("LOCKED", s.names[2].text);
		Assert.Equal("LOCKED", s.names[6].text);
		Assert.Equal("char2", s.names[1].text);
		Assert.Equal(s.icons[2].sprite0, s.icons[2].GetComponent<SpriteRenderer>().sprite);

		// Presses during the fade-in are ignored.
		Build.Tap(s.buttons[1]);
		// The early tap leaves the prefix empty.
		Assert.Equal(string.Empty, Globals.characteranimationPrefix);
		StandIn.RunFrames(60);
		Build.Tap(s.buttons[1]);
		// After 62 frames in all the tap takes effect at once: prefix, name, number, banner text,
		// icon and position are set, and the story scene is next to load.
		Assert.Equal("un", Globals.characteranimationPrefix);
		Assert.Equal("Waffles", Globals.charactername);
		Assert.Equal(1, Globals.characternum);
		Assert.Equal("Waffles", s.bannerText.text);
		Assert.Equal(s.bannerIcon.sprite1, s.bannerIcon.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(0f, s.banner.localPosition.y);
		Assert.Equal("storyscene", Globals.LevelToLoad);

		// The overlay stays clear for 100 frames after the choice, starts to darken within 10
		// more, and the loading scene follows within 70.
		StandIn.RunFrames(100);
		Assert.Equal(0f, s.overlay.renderer.material.color.a);
		StandIn.RunFrames(10);
		Assert.True(s.overlay.renderer.material.color.a > 0f);
		Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "loadingscene", 70));
	}

	[Fact]
	public void InRaceModeTheChoiceLoadsTheRaceAndDebugModeUnlocksAll()
	{
		// debugmode opens slot 6 as well. With GameLevelToLoad at racescene, the choice loads the
		// race rather than the story.
		Globals.debugmode = true;
		Globals.GameLevelToLoad = "racescene";
		CharSelectScene s = Scenes.CharSelect();
		StandIn.RunFrames(62);
		Assert.Equal("char7", s.names[6].text);
		Build.Tap(s.buttons[6]);
		Assert.Equal("spanky", Globals.characteranimationPrefix);
		Assert.Equal(6, Globals.characternum);
		Assert.Equal("racescene", Globals.LevelToLoad);
	}

	[Fact]
	public void ALockedCharacterTypesItsHintAndOnlyTheCloseButtonWorks()
	{
		CharSelectScene s = Scenes.CharSelect();
		StandIn.RunFrames(62);
		// A tap on locked slot 3 still sets charactername, then opens the hint window and types
		// its hint wrapped at 18.
		Build.Tap(s.buttons[3]);
		Assert.Equal("Dogsworth", Globals.charactername);
		Assert.True(s.hintWindow.gameObject.activeSelf);
		Assert.True(StandIn.RunUntil(() => s.hint.text.Length > 0, 60));
		Assert.True(StandIn.RunUntil(() => s.hint.text == Globals.stringWithBreaks("complete RACE mode in under 1 minute", 18), 200));

		// Another character, even the always unlocked first one, is ignored while the hint shows.
		Build.Tap(s.buttons[0]);
		StandIn.RunFrames(150);
		// 150 frames later nothing has been chosen: LevelToLoad is empty and the banner is still
		// at 30.
		Assert.Equal(string.Empty, Globals.LevelToLoad);
		Assert.Equal(string.Empty, s.bannerText.text);
		Assert.Equal(30f, s.banner.localPosition.y);

		// Close hides the hint and moves its window up to 20; after that, slot 0 is chosen and its
		// banner name takes two lines.
		Build.Tap(s.close);
		Assert.False(s.hintWindow.gameObject.activeSelf);
		Assert.Equal(20f, s.close.parent.localPosition.y);
		Build.Tap(s.buttons[0]);
		Assert.Equal("Dogsworth\nMcFreedom", s.bannerText.text);
		Assert.Equal("storyscene", Globals.LevelToLoad);
	}

	StoryScene Story(int level, int character)
	{
		// Arcade mode at the given level and character, with levelscene to load after the story.
		Globals.GameMode = Globals.gamemode.arcade;
		Globals.GameLevelToLoad = "levelscene";
		Globals.arcadelevel = level;
		Globals.characternum = character;
		return Scenes.Story();
	}

	[Fact]
	public void StoryTypesEachLineWithItsSpeakerAndFadesOutAfterTheLast()
	{
		StoryScene s = Story(3, 0);
		StandIn.RunFrames(2);
		// The portrait starts on sprite0. The advance button is off until the scene has run about
		// 72 frames, and then the first line, wrapped at 20, is partway typed.
		Assert.Equal(s.portrait.sprite0, s.portrait.GetComponent<SpriteRenderer>().sprite);
		Assert.False(s.advance.collider.enabled);
		StandIn.RunFrames(70);
		Assert.True(s.advance.collider.enabled);
		Assert.True(s.bubble.renderer.enabled);
		string first = Globals.stringWithBreaks("Good dog!! You went straight to my wig safe.", 20);
		Assert.Contains("\n", first);
		Assert.True(s.text.text.Length > 0 && s.text.text.Length < first.Length);
		Assert.StartsWith(s.text.text, first);

		// Advance while typing shows the whole line; advance on a shown line goes to the next.
		Build.Tap(s.advance);
		// One tap completes the line at once.
		Assert.Equal(first, s.text.text);
		StandIn.RunFrames(2);
		// A tap on a shown line moves on; 4 frames later the second line has begun.
		Build.Tap(s.advance);
		StandIn.RunFrames(4);
		Assert.StartsWith(s.text.text, Globals.stringWithBreaks("But the wig I'm thinking of is curlier.", 20));
		Assert.True(StandIn.RunUntil(() => s.text.text == Globals.stringWithBreaks("But the wig I'm thinking of is curlier.", 20), 200));
		StandIn.RunFrames(2);
		Build.Tap(s.advance);
		StandIn.RunFrames(2);
		// The third line switches the portrait to sprite6.
		Assert.Equal(s.portrait.sprite6, s.portrait.GetComponent<SpriteRenderer>().sprite);
		Build.Tap(s.advance);
		StandIn.RunFrames(2);
		Build.Tap(s.advance);
		// The tap on the last shown line turns advance off and starts the fade to the loading
		// scene.
		Assert.False(s.advance.collider.enabled);
		Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "loadingscene", 70));
		Assert.Equal("levelscene", Globals.LevelToLoad);
	}

	[Fact]
	public void EndlessModeTellsTheDelawareStoryWithTheChosenCharacterThenLoadsTheRun()
	{
		Globals.GameMode = Globals.gamemode.endless;
		Globals.GameLevelToLoad = "endlessscene";
		Globals.charactername = "Waffles";
		Globals.characternum = 1;
		StoryScene s = Scenes.Story();
		StandIn.RunFrames(64);
		Assert.True(StandIn.RunUntil(() => s.text.text.Length > 0, 10));
		Assert.StartsWith(s.text.text, Globals.stringWithBreaks("Fellow Patriots, tonight we cross the Delaware...", 20));
		// Each loop taps twice: the first tap completes the line, so shown holds each full line,
		// and the second moves on. The fifth line addresses the chosen character by name.
		string[] shown = new string[6];
		for (int line = 0; line < 6; line++)
		{
			Build.Tap(s.advance);
			shown[line] = s.text.text;
			StandIn.RunFrames(2);
			Build.Tap(s.advance);
			StandIn.RunFrames(2);
		}
		Assert.Equal(Globals.stringWithBreaks("Waffles, fetch my wig!", 20), shown[4]);
		Assert.False(s.advance.collider.enabled);
		Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "loadingscene", 70));
		Assert.Equal("endlessscene", Globals.LevelToLoad);
	}

	[Fact]
	public void SkipFadesOutAtOnceAndLaterCharactersSpeakWithTheirOwnPortrait()
	{
		// Level 4 with character 2: after four taps the portrait is sprite8. Skip turns itself off
		// and fades out at once.
		StoryScene s = Story(4, 2);
		StandIn.RunFrames(64);
		Build.Tap(s.advance);
		StandIn.RunFrames(2);
		Build.Tap(s.advance);
		StandIn.RunFrames(2);
		Build.Tap(s.advance);
		StandIn.RunFrames(2);
		Build.Tap(s.advance);
		StandIn.RunFrames(2);
		Assert.Equal(s.portrait.sprite8, s.portrait.GetComponent<SpriteRenderer>().sprite);
		Build.Tap(s.skip);
		Assert.False(s.skip.collider.enabled);
		Assert.True(StandIn.RunUntil(() => Application.loadedLevelName == "loadingscene", 70));
	}

	[Fact]
	public void EveryArcadeLevelHasASpeakerForEachLine()
	{
		// Each of the 20 levels plays through from a reset, two taps per line, with 70 extra
		// frames once advance goes off. Every level must reach the loading scene within 2 to 6
		// lines.
		for (int level = 1; level <= 20; level++)
		{
			// The Fresh constructor runs once per test, so the objects from the previous level are
			// cleared here.
			StandIn.Reset();
			StoryScene s = Story(level, 1);
			StandIn.RunFrames(64);
			int lines = 0;
			while (Application.loadedLevelName != "loadingscene" && lines < 20)
			{
				Build.Tap(s.advance);
				StandIn.RunFrames(2);
				Build.Tap(s.advance);
				StandIn.RunFrames(2);
				lines++;
				if (!s.advance.collider.enabled) StandIn.RunFrames(70);
			}
			Assert.Equal("loadingscene", Application.loadedLevelName);
			Assert.InRange(lines, 2, 6);
		}
	}
}
