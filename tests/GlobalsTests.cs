/*
 * Checks the Globals statics that outlast a run: loading saved progress from PlayerPrefs, the run
 * and arcade resets, and stringWithBreaks, the line wrapper the menu tests use for typed text.
 * Values are written through Globals' own save helpers and read back through LoadFromPlayerPrefs,
 * so the key names stay the ones both sides use.
 */
using UnityEngine;
using Xunit;

public class GlobalsTests : Fresh
{
	[Fact]
	public void SavedProgressLoadsBackAndMissingKeysGiveTheDefaults()
	{
		// Unlocks are saved as 1 and 0. character6unlocked and arcadescorebest are set directly to
		// see what loading leaves in place.
		Globals.SaveIntToPlayerPrefs("character3unlocked", 1);
		Globals.SaveIntToPlayerPrefs("character5unlocked", 0);
		Globals.SaveFloatToPlayerPrefs("endlessbest", 12.5f);
		Globals.SaveFloatToPlayerPrefs("timeranbest", 55f);
		Globals.SaveStringToPlayerPrefs("name", "Waffles");
		Globals.character6unlocked = true;
		Globals.arcadescorebest = 7f;
		Globals.LoadFromPlayerPrefs();
		Assert.True(Globals.character3unlocked);
		Assert.False(Globals.character5unlocked);
		// Loading never locks a character again.
		Assert.True(Globals.character6unlocked);
		// The saved key endlessbest loads into distanceranbest.
		Assert.Equal(12.5f, Globals.distanceranbest);
		Assert.Equal(55f, Globals.timeranbest);
		// No key was saved for it, and it comes back as 0, so loading replaces the 7 set above.
		Assert.Equal(0f, Globals.arcadescorebest);
		Assert.Equal("Waffles", PlayerPrefs.GetString("name"));
		PlayerPrefs.DeleteAll();
		// With every key deleted, the defaults are 0 for the distance best and 999 for the time
		// best.
		Globals.LoadFromPlayerPrefs();
		Assert.Equal(0f, Globals.distanceranbest);
		Assert.Equal(999f, Globals.timeranbest);
	}

	[Fact]
	public void ResetsStartARunOrTheStoryAndKeepBestsAndUnlocks()
	{
		Globals.GameState = Globals.gamestate.dead;
		Globals.distanceran = 80f;
		Globals.coinscollected = 9;
		Globals.minspeed = 20f;
		Globals.snowing = true;
		Globals.invincible = true;
		Globals.invincibletimer = 0f;
		Globals.distanceranbest = 80f;
		Globals.character2unlocked = true;
		Globals.arcadelevel = 9;
		Globals.vulturemiddleunlocked = true;
		// ResetGlobals clears the run's state and the per-run vulture unlock and restores minspeed
		// 16 and invincibletimer 5. It keeps bests, unlocks and the arcade level.
		Globals.ResetGlobals();
		Assert.Equal(Globals.gamestate.prestart, Globals.GameState);
		Assert.Equal(0f, Globals.scrollspeed.x);
		Assert.Equal(0f, Globals.distanceran);
		Assert.Equal(0, Globals.coinscollected);
		Assert.Equal(16f, Globals.minspeed);
		Assert.False(Globals.snowing || Globals.invincible);
		Assert.False(Globals.vulturemiddleunlocked);
		Assert.Equal(5f, Globals.invincibletimer);
		Assert.Equal(80f, Globals.distanceranbest);
		Assert.True(Globals.character2unlocked);
		Assert.Equal(9, Globals.arcadelevel);

		Globals.arcadescore = 500f;
		Globals.arcadelives = 1;
		Globals.arcade1up3 = true;
		Globals.arcade1upnext = 30000f;
		// The arcade reset: score 0, three lives, level 1, the extra-life flag off and the next
		// extra life at 10000.
		Globals.ResetArcadeLevels();
		Assert.Equal(0f, Globals.arcadescore);
		Assert.Equal(3, Globals.arcadelives);
		Assert.Equal(1, Globals.arcadelevel);
		Assert.False(Globals.arcade1up3);
		Assert.Equal(10000f, Globals.arcade1upnext);
	}

	[Fact]
	public void StringWithBreaksWrapsAtSpacesAndPutsATooLongWordOnItsOwnLine()
	{
		// "hello world" is 11 characters with its space, longer than 10, so it breaks after hello;
		// every word gets a trailing space.
		Assert.Equal("hello \nworld ", Globals.stringWithBreaks("hello world", 10));
		Assert.Equal("one two ", Globals.stringWithBreaks("one two", 20));
		// A word longer than the line stands alone on its own line.
		Assert.Equal("a \nextraordinarily \nb ", Globals.stringWithBreaks("a extraordinarily b", 8));
		// A lone newline token resets the line count.
		Assert.Equal("abcd \nabcd ", Globals.stringWithBreaks("abcd \n abcd", 6));
	}
}
