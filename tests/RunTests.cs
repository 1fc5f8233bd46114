using UnityEngine;
using Xunit;

public class RunTests : Fresh
{
	[Fact]
	public void EndlessStartButtonStartsTheRunAndATapJumps()
	{
		RunScene s = Scenes.Run(false);
		StandIn.RunFrames(30);
		Assert.Equal(Globals.gamestate.prestart, Globals.GameState);
		Assert.False(s.startButton.collider.enabled);

		Assert.True(StandIn.RunUntil(() => s.startButton.collider.enabled, 90));
		Assert.Equal(0f, s.overlay.renderer.material.color.a);
		Vector2 start = Build.ScreenPoint(s.startButton);
		Gesture.TouchDown(start);
		Gesture.TouchUp(start);
		StandIn.RunFrame();
		Assert.Equal(Globals.gamestate.playing, Globals.GameState);
		Assert.Equal(Globals.minspeed, Globals.scrollspeed.x);
		Assert.Equal("run", s.playerAnimator.playingState);

		Gesture.TouchDown(new Vector2(1100f, 600f));
		Assert.Equal("soar", s.playerAnimator.playingState);
		Gesture.TouchUp(new Vector2(1100f, 600f));
		StandIn.RunFrames(5);
		Assert.True(s.player.transform.localPosition.y > -2f);
	}

	[Fact]
	public void RaceStartsTwoFasterThanTheMinimum()
	{
		RunScene s = Scenes.Run(true);
		Scenes.Start(s);
		Assert.Equal(Globals.gamestate.playing, Globals.GameState);
		Assert.Equal(Globals.minspeed + 2f, Globals.scrollspeed.x);
		Assert.Equal("run", s.playerAnimator.playingState);
	}
}
