/*
 * Checks the text, icon and marker readouts that mirror Globals on each frame. Readout adds a
 * script and sets its TextMesh field by reflection, and Text reads it back the same way, so each
 * field name must match a public field of the script. Values are written to Globals, then one
 * frame runs before anything is read.
 */
using UnityEngine;
using Xunit;

public class ReadoutTests : Fresh
{
	static T Readout<T>(string name, string field) where T : MonoBehaviour, new()
	{
		T script = new GameObject(name).AddComponent<T>();
		// GetField with only a name finds public fields; a misspelt name returns null, and
		// SetValue then throws.
		typeof(T).GetField(field).SetValue(script, Build.Text(name + "text", 0f, 0f));
		return script;
	}

	static TextMesh Text(MonoBehaviour script, string field) { return (TextMesh)script.GetType().GetField(field).GetValue(script); }

	[Fact]
	public void ReadoutsShowTheRunsFigures()
	{
		Globals.arcadelevelactual = 4;
		ScoreScript score = Readout<ScoreScript>("score", "score");
		DistanceScript distance = Readout<DistanceScript>("distance", "distance");
		TimeScript time = Readout<TimeScript>("time", "time");
		CoinScript coins = Readout<CoinScript>("coins", "coins");
		LevelScript level = Readout<LevelScript>("level", "level");
		StandIn.RunFrame();
		// At zero the distance reads "0 m" with a space, unlike the "12.3m" form later.
		Assert.Equal("\n0", Text(coins, "coins").text);
		Assert.Equal("DISTANCE\n0 m", Text(distance, "distance").text);

		Globals.arcadescore = 1234.6f;
		Globals.distanceran = 12.34f;
		Globals.timeran = 75.437f;
		Globals.coinscollected = 3;
		StandIn.RunFrame();
		// The score rounds 1234.6 to 1235, and the distance keeps one decimal. 75.437 s shows as
		// 1:15.43: minutes, then seconds and hundredths, cut rather than rounded.
		Assert.Equal("1235", Text(score, "score").text);
		Assert.Equal("DISTANCE\n12.3m", Text(distance, "distance").text);
		Assert.Equal("TIME\n1:15.43", Text(time, "time").text);
		Assert.Equal("\n3", Text(coins, "coins").text);
		Assert.Equal("LEVEL 4", Text(level, "level").text);
	}

	[Fact]
	public void LivesShowAnIconForEachLifeBeyondTheCurrentOneInTheCharactersSprite()
	{
		// The icons use character 2's sprite2. With the starting lives, icons 0 and 1 show and
		// icon 2 does not.
		Globals.characternum = 2;
		LivesScript lives = new GameObject("lives").AddComponent<LivesScript>();
		SimpleSpriteClass[] icons = new SimpleSpriteClass[9];
		for (int i = 0; i < 9; i++)
		{
			icons[i] = Scenes.Portraits(Build.Sprite("life" + i, i, 4f), 7);
			lives.Lives[i] = icons[i].transform;
		}
		StandIn.RunFrame();
		Assert.True(icons[0].renderer.enabled && icons[1].renderer.enabled);
		Assert.False(icons[2].renderer.enabled);
		Assert.Equal(icons[1].sprite2, icons[1].GetComponent<SpriteRenderer>().sprite);
		// arcadelives 4 with GetExtraLife shows icon 2 but not icon 3: three icons for four lives,
		// one fewer than the count.
		Globals.arcadelives = 4;
		lives.GetExtraLife();
		Assert.True(icons[2].renderer.enabled);
		Assert.False(icons[3].renderer.enabled);
	}

	[Fact]
	public void SpeedMarksColourByBand()
	{
		SpeedScript speed = new GameObject("speed").AddComponent<SpeedScript>();
		SpriteRenderer[] marks = new SpriteRenderer[10];
		for (int i = 0; i < 10; i++)
		{
			speed.SpeedMarks[i] = Build.Sprite("mark" + i, i, 4f);
			marks[i] = speed.SpeedMarks[i].GetComponent<SpriteRenderer>();
		}
		Color white = new Color(1f, 1f, 1f, 1f), red = new Color(1f, 0f, 0f, 1f);
		Color pink = new Color(1f, 0f, 1f, 1f), purple = new Color(140f / 255f, 0f, 1f, 1f);
		// Each mark is half a unit of speed above the minimum of 16, then the band's colour changes.
		float[] speeds = { 12f, 18f, 23f, 28f };
		Color[] firstFour = { white, red, pink, purple };
		Color[] rest = { white, white, red, pink };
		// Speeds 12, 18, 23 and 28 take mark 3 from white through red and pink to purple, while
		// from 18 on mark 4 stays one band behind.
		for (int band = 0; band < 4; band++)
		{
			Globals.scrollspeed = new Vector2(speeds[band], 1f);
			StandIn.RunFrame();
			Assert.Equal(firstFour[band], marks[3].color);
			Assert.Equal(rest[band], marks[4].color);
		}
	}

	[Fact]
	public void TrackMarkerMovesAcrossByTheBoatsGap()
	{
		TrackScript track = new GameObject("track").AddComponent<TrackScript>();
		track.washboat = Build.Sprite("boat", 100f, 0f);
		track.player = Build.Sprite("runner", 0f, 0f);
		track.bg = Build.Sprite("trackbg", 0f, 4f, 10f, 1f);
		track.pos = Build.Sprite("marker", -5f, 4f);
		StandIn.RunFrame();
		// A gap of 100 puts the marker at the bar's left end, -5; a gap of 25 puts it at 2.5; a
		// gap of -1 puts it at the right end, 5. These fit x = 5 - gap / 10, held within the
		// 10-wide bar's ±5.
		Assert.Equal(-5f, track.pos.localPosition.x);
		track.washboat.localPosition = new Vector3(25f, 0f, 0f);
		StandIn.RunFrame();
		Assert.Equal(2.5f, track.pos.localPosition.x, 4);
		track.washboat.localPosition = new Vector3(-1f, 0f, 0f);
		StandIn.RunFrame();
		Assert.Equal(5f, track.pos.localPosition.x);
	}
}
