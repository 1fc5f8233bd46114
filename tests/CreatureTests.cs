/*
 * Drives the run's creatures through whole frames and checks what they do. Vultures cross only
 * after a start call and stop after their pass. An eagle hovers, catches a jumping runner and
 * carries it. A sturgeon catches a runner that falls with no ice under it. Each test first sets up
 * a playing run through Playing or Caught, adds a creature script to a flyer built by Scenes, then
 * steps frames with StandIn until a condition holds or a frame limit runs out.
 */
using UnityEngine;
using Xunit;

public class CreatureTests : Fresh
{
	/// <summary>
	/// Set by Playing; every test reaches Playing, directly or through Caught, before it uses this.
	/// </summary>
	PlayerController player;

	/// <summary>A run that is playing: camera, runner at x -5, the scroll at 16 to the left.</summary>
	void Playing(bool floor)
	{
		Build.Camera().gameObject.AddComponent<SScamera>();
		// Leaving the floor out gives the runner nothing to stand on, which the sturgeon tests
		// need so that it falls.
		if (floor) Scenes.Floor();
		player = Scenes.Runner();
		// The scroll is a speed paired with a unit direction: 16 to the left is the starting
		// point, and single tests then raise the x speed.
		Globals.GameState = Globals.gamestate.playing;
		Globals.scrollspeed = new Vector2(16f, 1f);
		Globals.scrolldirection = new Vector2(-1f, 0f);
	}

	[Fact]
	public void VulturesCrossWhenStartedHitTheRunnerAndStopAfterTheirPass()
	{
		Playing(true);
		// The vulture is parked at x 17; the 30 frames at scroll 40 check that it stays there
		// until StartVultures is called.
		VultureScript vulture = Scenes.Flyer("vulture", 17f, -2f).AddComponent<VultureScript>();
		StandIn.RunFrames(2);
		Globals.scrollspeed = new Vector2(40f, 1f);
		StandIn.RunFrames(30);
		Assert.Equal(17f, vulture.transform.position.x);
		vulture.StartVultures();
		// The vulture must start moving within 310 frames. At scroll 40, 65% is 26, which the cap
		// cuts to 20, and the sign is negative because it heads left.
		Assert.True(StandIn.RunUntil(() => vulture.rigidbody2D.velocity.x != 0f, 310));
		// 65% of the scroll speed, at most 20.
		Assert.Equal(-20f, vulture.rigidbody2D.velocity.x);
		// The pass must kill the runner within 120 frames.
		Assert.True(StandIn.RunUntil(() => !player.isAlive, 120));
		vulture.StopVultures();
		// After StopVultures it must come back to exactly x 17. The 480 further frames show that
		// it rests there and starts no new pass.
		Assert.True(StandIn.RunUntil(() => vulture.transform.position.x == 17f, 120));
		StandIn.RunFrames(480);
		Assert.Equal(17f, vulture.transform.position.x);
		Assert.Equal(0f, vulture.rigidbody2D.velocity.x);
	}

	[Fact]
	public void TheEagleCanBeCaughtOnlyWhileHoveringAndCarriesTheRunner()
	{
		Playing(true);
		GameObject bird = Scenes.Flyer("eagle", -16.5f, 0.5f);
		// The box starts off; the test then expects it on only while the eagle hovers.
		bird.GetComponent<BoxCollider2D>().enabled = false;
		EagleScript eagle = bird.AddComponent<EagleScript>();
		// The bird is linked to the runner's Eagle field before it is sent out.
		player.Eagle = bird;
		StandIn.RunFrames(2);
		eagle.SendOutEagle();
		StandIn.RunFrames(2);
		Assert.Equal(9f, bird.rigidbody2D.velocity.x);
		// Its box is live only while it hovers.
		BoxCollider2D box = bird.GetComponent<BoxCollider2D>();
		Assert.False(box.enabled);
		// A velocity of 0 marks the hover, which must end between x -5.85 and -5.5, near the
		// runner at -5, with its box live.
		Assert.True(StandIn.RunUntil(() => bird.rigidbody2D.velocity.x == 0f, 120));
		Assert.InRange(bird.transform.position.x, -5.85f, -5.5f);
		Assert.True(box.enabled);

		// A jump while the eagle hovers is the catch: the carry animation plays, the score goes
		// from 0 to 250, and two frames later the runner is held at y 3.5.
		player.Jump();
		Assert.True(StandIn.RunUntil(() => bird.GetComponent<Animator>().playingState == "eaglecarry", 30));
		Assert.Equal(250f, Globals.arcadescore);
		StandIn.RunFrames(2);
		Assert.Equal(3.5f, player.transform.localPosition.y);
		Assert.True(StandIn.RunUntil(() => eagle.IsEagleFlyOut(), 300));
		Assert.False(box.enabled);
		// Let go with a small nudge up, it falls back to the ice.
		Assert.True(StandIn.RunUntil(() => player.transform.localPosition.y == -2f, 120));
	}

	[Fact]
	public void AJumpDropsOffTheEagleAndARaceCarryCostsTwoSpeed()
	{
		// Race mode at scroll 20: Eagled takes 2 off the speed (18). The jump gives it back (20),
		// sends the eagle out at once and plays soar.
		Playing(true);
		Globals.GameMode = Globals.gamemode.race;
		Globals.scrollspeed = new Vector2(20f, 1f);
		GameObject bird = Scenes.Flyer("eagle", -5f, 0.5f);
		EagleScript eagle = bird.AddComponent<EagleScript>();
		player.Eagle = bird;
		StandIn.RunFrames(2);
		player.Eagled();
		Assert.Equal(18f, Globals.scrollspeed.x);
		player.Jump();
		Assert.True(eagle.IsEagleFlyOut());
		Assert.Equal(20f, Globals.scrollspeed.x);
		Assert.Equal("soar", player.GetComponent<Animator>().playingState);
	}

	/// <summary>The runner falls with no ice under it, onto the sturgeon sent out beneath it.</summary>
	SturgeonScript Caught()
	{
		// No floor, so the runner falls toward the sturgeon placed just under it at x -5.2, y -3.
		Playing(false);
		GameObject fish = Scenes.Flyer("sturgeon", -5.2f, -3f);
		SturgeonScript sturgeon = fish.AddComponent<SturgeonScript>();
		player.Sturgeon = fish;
		StandIn.RunFrame();
		sturgeon.SendOutSturgeon();
		// The catch shows as arcadescore leaving 0, so Caught returns only once the score has been
		// added, within 30 frames.
		Assert.True(StandIn.RunUntil(() => Globals.arcadescore > 0f, 30));
		return sturgeon;
	}

	[Fact]
	public void TheSturgeonCatchesAFallingRunnerCarriesItAndRises()
	{
		SturgeonScript sturgeon = Caught();
		GameObject fish = sturgeon.gameObject;
		// While carried, the runner sits at y -2.7 with its ice shadow hidden, and the sturgeon is
		// not yet gone.
		Assert.Equal("sit", player.GetComponent<Animator>().playingState);
		Assert.Equal(-2.7f, player.transform.localPosition.y);
		Assert.Equal(250f, Globals.arcadescore);
		Assert.False(player.iceshadow.renderer.enabled);
		Assert.False(sturgeon.SturgeonGone());

		// The ride ends with the rise; the animation then calls DoneSwimmingOut.
		Assert.True(StandIn.RunUntil(() => fish.GetComponent<Animator>().playingState == "sturgeonrise", 320));
		Assert.Equal(-2.7f, player.transform.localPosition.y);
		// DoneSwimmingOut is called here by hand. It puts the fish back at x -19 with its plain
		// animation, after which the runner swims and is no longer alive.
		sturgeon.DoneSwimmingOut();
		Assert.Equal(-19f, fish.transform.localPosition.x);
		Assert.Equal("sturgeon", fish.GetComponent<Animator>().playingState);
		Assert.True(sturgeon.SturgeonGone());
		Assert.True(StandIn.RunUntil(() => player.GetComponent<Animator>().playingState == "swim", 60));
		Assert.False(player.isAlive);
	}

	[Fact]
	public void AJumpLeavesTheSturgeonWhichSwimsOn()
	{
		SturgeonScript sturgeon = Caught();
		GameObject fish = sturgeon.gameObject;
		StandIn.RunFrames(10);
		// The fish holds still while it carries. A jump frees the runner (soar), and two frames
		// later the fish swims on at 3, while the runner rises above -2.7 with its shadow shown
		// again.
		Assert.Equal(0f, fish.rigidbody2D.velocity.x);
		player.Jump();
		Assert.Equal("soar", player.GetComponent<Animator>().playingState);
		StandIn.RunFrames(2);
		Assert.Equal(3f, fish.rigidbody2D.velocity.x);
		Assert.True(player.transform.localPosition.y > -2.7f);
		Assert.True(player.iceshadow.renderer.enabled);
	}
}
