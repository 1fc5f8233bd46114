/*
 * Checks the visual helpers frame by frame. These are a talk bubble that pops open and then types
 * its text, a camera shake around a fixed home position, a sprite flash, a fading burst, spin,
 * float and snow, sliding and bouncing HUD pieces, the unlock banner, the how-to-get hint window
 * and a singleton kept across scene loads. Each test builds its objects with Build or Scenes and
 * usually runs one frame before it triggers the effect. It then counts frames with StandIn, so the
 * frame counts in the asserts stand for times at 60 frames a second.
 */
using UnityEngine;
using Xunit;

public class EffectTests : Fresh
{
	[Fact]
	public void TalkBubblePopsThenTypesACharacterEachStep()
	{
		Build.Camera();
		GameObject container = new GameObject("talkcontainer");
		// The GrowAndShrink on the container does the pop; HUDtalk is given the container and the
		// text mesh through its fields.
		GrowAndShrink grow = container.AddComponent<GrowAndShrink>();
		TextMesh text = Build.Text("talktext", 0f, 0f);
		HUDtalk talk = new GameObject("boat").AddComponent<HUDtalk>();
		talk.HUDdialogwindowcontainer = container;
		talk.HUDdialogtext = text;
		StandIn.RunFrame();

		// Hide, then show: the container is active at once. After one frame its scale has grown
		// above 0.1 while the text is still empty.
		talk.HideTalkBubbleTextWindow();
		talk.ShowTalkBubbleTextWindow("For America!");
		Assert.True(container.activeSelf);
		StandIn.RunFrame();
		Assert.True(grow.moving);
		Assert.True(container.transform.localScale.x > 0.1f);
		Assert.Equal(string.Empty, text.text);

		// The pop must end at full scale 1 by 1 within 120 frames.
		Assert.True(StandIn.RunUntil(() => !grow.moving, 120));
		Assert.Equal(1f, container.transform.localScale.x);
		Assert.Equal(1f, container.transform.localScale.y);
		// Typing has not begun while the bubble was popping.
		Assert.True(text.text.Length <= 1);

		// One character per 0.02 s at most: at 60 frames a second that is one every two frames.
		StandIn.RunFrames(10);
		// Ten frames at one character per two frames gives about five; the range 3 to 6 allows for
		// the frame on which typing began.
		Assert.InRange(text.text.Length, 3, 6);
		// The typed text is the first argument here, so this checks that the full line starts with
		// what has been typed so far.
		Assert.StartsWith(text.text, "For America! ");
		StandIn.RunFrames(30);
		// The finished text ends in a space after the exclamation mark.
		Assert.Equal("For America! ", text.text);
	}

	[Fact]
	public void TheCameraShakesBigAndLittleAroundWhereItStarted()
	{
		Camera cam = Build.Camera();
		// The camera is placed at 1, 2, -10 before the SScamera's first frame. Moving it to 5, 5
		// afterwards and seeing it return shows that the shake holds that first position as home.
		cam.transform.localPosition = new Vector3(1f, 2f, -10f);
		SScamera shake = cam.gameObject.AddComponent<SScamera>();
		StandIn.RunFrame();
		cam.transform.localPosition = new Vector3(5f, 5f, -10f);
		StandIn.RunFrame();
		Assert.Equal(new Vector3(1f, 2f, -10f).ToString(), cam.transform.position.ToString());
		// A little shake stays within 0.12 of home on x. Over 37 frames it must move at least once
		// and end back at home.
		shake.startLittleShake();
		bool moved = false;
		for (int i = 0; i < 37; i++)
		{
			StandIn.RunFrame();
			Vector3 p = cam.transform.position;
			Assert.InRange(p.x, 1f - 0.12f, 1f + 0.12f);
			moved |= p.x != 1f;
		}
		Assert.True(moved);
		Assert.Equal(new Vector3(1f, 2f, -10f).ToString(), cam.transform.position.ToString());
		// A big shake started five frames into a little one stays within 0.25 of home on y for 62
		// frames and also ends at home.
		shake.startLittleShake();
		StandIn.RunFrames(5);
		shake.startShake();
		for (int i = 0; i < 62; i++) { StandIn.RunFrame(); Assert.InRange(cam.transform.position.y, 2f - 0.25f, 2f + 0.25f); }
		Assert.Equal(new Vector3(1f, 2f, -10f).ToString(), cam.transform.position.ToString());
	}

	[Fact]
	public void FlashPixelburstSpinFloatAndSnow()
	{
		Transform flashing = Build.Sprite("flash", 0f, 0f);
		Sprite original = flashing.GetComponent<SpriteRenderer>().sprite;
		FlashAlternateSprite flash = flashing.gameObject.AddComponent<FlashAlternateSprite>();
		// The flash shows AltSprite on the frame after ActivateEffect and restores the original
		// within seven more frames.
		flash.AltSprite = new Sprite(1f, 1f);
		// Built with Body, so its velocity moves it each frame.
		Transform burst = Build.Body("burst", 0f, 0f);
		burst.gameObject.AddComponent<pixelburst>();
		Spin spin = Build.Sprite("spin", 0f, 0f).gameObject.AddComponent<Spin>();
		YogaFloat yoga = Build.Sprite("yoga", 0f, 1f).gameObject.AddComponent<YogaFloat>();
		// The float runs between topy 1 and bottomy 0.5, starting at the top.
		yoga.topy = 1f;
		yoga.bottomy = 0.5f;
		SnowScript snow = Build.Sprite("flake", 4f, 3f).gameObject.AddComponent<SnowScript>();
		snow.snowbelow = Build.Sprite("snowbelow", 0f, 4f, 20f, 2f);
		StandIn.RunFrame();

		flash.ActivateEffect();
		StandIn.RunFrame();
		Assert.Equal(flash.AltSprite, flashing.GetComponent<SpriteRenderer>().sprite);
		StandIn.RunFrames(7);
		Assert.Equal(original, flashing.GetComponent<SpriteRenderer>().sprite);

		// The frames so far add up to 1 + 1 + 7 + 59 = 68, the count the burst, spin and float
		// checks below use.
		StandIn.RunFrames(59);
		// 68 frames: the burst's alpha is its remaining life over 4, and it drifts 3 a second.
		Assert.Equal((2f - 68f / 60f) / 4f, burst.renderer.material.color.a, 3);
		// Drifting left at 3 a second for 68/60 of a second gives 3.4, inside -3.6 to -3.
		Assert.InRange(burst.position.x, -3.6f, -3f);
		// -68 degrees after 68 frames: one degree a frame, turning the negative way.
		Assert.Equal(-68f, spin.transform.eulerAngles.z);
		// Down from 1 to 0.5 at 0.75 a second, then back up.
		Assert.InRange(yoga.transform.localPosition.y, 0.83f, 0.86f);
		// Before snow starts the flake has not moved on x.
		Assert.Equal(4f, snow.transform.localPosition.x);

		// The flake was built at y 3 and must be at 0 after these 60 snowing frames, a fall of 3 a
		// second.
		Globals.snowing = true;
		StandIn.RunFrames(60);
		Assert.Equal(0f, snow.transform.localPosition.y, 3);
		// The remaining-life formula gives the burst a life of 2 seconds; 128 frames is past that,
		// so its object has been destroyed.
		Assert.Null(GameObject.Find("burst"));
		// Up to 1 by frame 80, down to 0.5 by 120, and up again.
		Assert.InRange(yoga.transform.localPosition.y, 0.5f, 0.6f);
		// Past -4 a flake comes back above the ground below the snow, and falls on when snow stops.
		Assert.True(StandIn.RunUntil(() => snow.transform.localPosition.y > 4f, 120));
		// Once a flake passes -4 it comes back at y 6.
		Assert.Equal(6f, snow.transform.localPosition.y);
		Globals.snowing = false;
		StandIn.RunFrames(30);
		// Half a second at 3 a second takes it from 6 down to 4.5.
		Assert.Equal(4.5f, snow.transform.localPosition.y, 2);
		// With snowing off, a flake that wraps back to 6 stays there, which the 30 frames below
		// confirm.
		Assert.True(StandIn.RunUntil(() => snow.transform.localPosition.y == 6f, 300));
		float rest = snow.transform.localPosition.y;
		StandIn.RunFrames(30);
		Assert.Equal(rest, snow.transform.localPosition.y);
	}

	[Fact]
	public void PanelsSlideBounceAndEaseToTheirEnds()
	{
		Transform panel = Build.Sprite("panel", 0f, 1f);
		HUDMoveScript slide = panel.gameObject.AddComponent<HUDMoveScript>();
		slide.useOffsets = true;
		// With offsets on, endposOffset -3 slides the panel from y 1 down to -2.
		slide.endposOffset = -3f;
		Transform letter = Build.Sprite("letter", 0f, 10f);
		MoveAndBounce bounce = letter.gameObject.AddComponent<MoveAndBounce>();
		// The letter drops from y 10 to its end at 2 and bounces. The loop counts each turn from
		// falling to rising and stops at doneMoving or after 240 frames.
		bounce.movingDownEndPos = new Vector2(0f, 2f);
		Transform title = Build.Sprite("title", 0f, 0f);
		MoveAndEase ease = title.gameObject.AddComponent<MoveAndEase>();
		ease.movingRightEndPos = new Vector2(4f, 0f);
		ease.HideOnCompletion = true;
		StandIn.RunFrame();

		slide.MoveDown();
		bounce.MoveDown();
		ease.MoveRight();
		Assert.True(slide.IsMoving());
		int rises = 0;
		float last = letter.position.y;
		bool rising = false;
		for (int i = 0; i < 240 && !bounce.doneMoving; i++)
		{
			StandIn.RunFrame();
			if (letter.position.y > last && !rising) rises++;
			rising = letter.position.y > last;
			last = letter.position.y;
		}
		Assert.True(bounce.doneMoving);
		Assert.Equal(7, rises);
		Assert.Equal(2f, letter.position.y);
		// The panel's slide ends before the bounce does.
		Assert.False(slide.IsMoving());
		Assert.Equal(-2f, panel.localPosition.y);
		// The ease to x 4 runs longer, and HideOnCompletion turns its renderer off when it ends.
		Assert.True(StandIn.RunUntil(() => ease.doneMoving, 600));
		Assert.Equal(4f, title.position.x);
		Assert.False(title.renderer.enabled);

		// With their default velocities a panel under an offset parent slides left and right in its
		// parent's space, and a letter moves left, each to its end.
		panel.parent = Build.Sprite("hud", 10f, 0f);
		// Under a parent at x 10 the end positions are local to the parent, so the panel ends at
		// local -3 and then 2.
		panel.localPosition = new Vector3(0f, 0f, 0f);
		slide.useOffsets = false;
		slide.movingLeftEndPos = new Vector2(-3f, 0f);
		slide.movingRightEndPos = new Vector2(2f, 0f);
		slide.MoveLeft();
		Assert.True(StandIn.RunUntil(() => !slide.IsMoving(), 60));
		Assert.Equal(-3f, panel.localPosition.x);
		slide.MoveRight();
		// Six frames into the move right from -3 it has covered one unit, to -2.
		StandIn.RunFrames(6);
		Assert.Equal(-2f, panel.localPosition.x, 3);
		Assert.True(StandIn.RunUntil(() => !slide.IsMoving(), 60));
		Assert.Equal(2f, panel.localPosition.x);
		bounce.movingLeftEndPos = new Vector2(-1f, 0f);
		bounce.MoveLeft();
		StandIn.RunFrames(10);
		// The letter reaches x -1 within 10 frames.
		Assert.Equal(-1f, letter.position.x);
	}

	[Fact]
	public void UnlockBannerNamesTheCharacterAndHidesAfterThreeSeconds()
	{
		UnlockScript unlock = Scenes.Unlock();
		StandIn.RunFrame();
		// Show(3) names character 3 in two lines, shows sprite3 on the icon and places the banner
		// at y 4 at scale 0.1, which grows to 1 within 30 frames.
		unlock.Show(3);
		Assert.Equal("HACHIKO\nTHE AKITA", unlock.name.text);
		Assert.Equal(unlock.icon.GetComponent<SimpleSpriteClass>().sprite3, unlock.icon.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(4f, unlock.transform.localPosition.y);
		Assert.Equal(0.1f, unlock.transform.localScale.x);
		StandIn.RunFrames(30);
		Assert.Equal(1f, unlock.transform.localScale.x);
		// A second Show while one is shown keeps the name. The banner is still at y 4 179 frames
		// after this call and at -36 two frames later. The first call was 209 frames back, so the
		// three seconds count from this call.
		unlock.Show(9);
		Assert.Equal("HACHIKO\nTHE AKITA", unlock.name.text);
		StandIn.RunFrames(179);
		Assert.Equal(4f, unlock.transform.localPosition.y);
		StandIn.RunFrames(2);
		Assert.Equal(-36f, unlock.transform.localPosition.y);
	}

	[Fact]
	public void HowToGetWindowPopsTypesAndHides()
	{
		CharSelectScene s = Scenes.CharSelect();
		// The how-to-get window is the close button's parent.
		HowToGetScript howto = s.close.parent.GetComponent<HowToGetScript>();
		StandIn.RunFrame();
		// Showing puts the window at y 0 and starts the hint window's pop. The text stays empty
		// for the first frames and starts typing once the pop has finished, ending wrapped with a
		// break after RUN.
		howto.ShowHowToGetWindow("run 50 m in RUN mode");
		Assert.Equal(0f, howto.transform.localPosition.y);
		Assert.True(s.hintWindow.moving);
		StandIn.RunFrames(3);
		Assert.Equal(string.Empty, s.hint.text);
		Assert.True(StandIn.RunUntil(() => s.hint.text.Length > 0, 60));
		Assert.False(s.hintWindow.moving);
		Assert.True(StandIn.RunUntil(() => s.hint.text == "run 50 m in RUN \nmode ", 100));
		// Hiding moves the window up to 20, deactivates the hint window and sets its scale back to
		// 0.1, ready for the next pop.
		howto.HideHowToGetWindow();
		Assert.Equal(20f, howto.transform.localPosition.y);
		Assert.False(s.hintWindow.gameObject.activeSelf);
		Assert.Equal(0.1f, s.hintWindow.transform.localScale.x);
	}

	[Fact]
	public void TheFirstSingletonIsKeptAcrossLoadsAndACopyDestroysItself()
	{
		// The scene builds a keeper on every load, so the second load makes a copy. Instance must
		// still be the first keeper, and only one object named keeper may remain.
		StandIn.RegisterScene("a", () => new GameObject("keeper").AddComponent<MyUnitySingleton>());
		StandIn.LoadScene("a");
		StandIn.RunFrame();
		MyUnitySingleton first = MyUnitySingleton.Instance;
		Assert.NotNull(first);
		StandIn.LoadScene("a");
		StandIn.RunFrame();
		Assert.Same(first, MyUnitySingleton.Instance);
		Assert.Single(System.Array.FindAll(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "keeper"));
	}
}
