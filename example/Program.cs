using UnityEngine;

/// <summary>
/// Plays the engine's part for the title screen: builds "introscene", runs frames until the menu is
/// up, presses and releases ENDLESS, runs on until the level changes and prints what the game did.
/// </summary>
public static class Program
{
	public static void Main()
	{
		IntroScene scene = null;
		StandIn.RegisterScene("introscene", () => scene = IntroScene.Build());
		StandIn.LoadScene("introscene");

		Animator runner = scene.runner.GetComponent<Animator>();
		int jumps = 0;
		string runnerState = null;
		MoveAndBounce menu = scene.menu.GetComponent<MoveAndBounce>();
		for (int frame = 0; frame < 600 && !(menu.doneMoving && scene.title.GetComponent<MoveAndEase>().doneMoving); frame++)
		{
			StandIn.RunFrame();
			if (runner.playingState == "soar" && runnerState != "soar") jumps++;
			runnerState = runner.playingState;
		}
		System.Console.WriteLine("overlay after the fade: alpha " + scene.overlay.renderer.material.color.a + ", y " + scene.overlay.localPosition.y);
		int settled = 0;
		foreach (Transform letter in scene.letters) if (letter.GetComponent<MoveAndBounce>().doneMoving) settled++;
		System.Console.WriteLine("title letters settled: " + settled + " of 15; menu settled at y " + scene.menu.position.y + "; title at x " + scene.title.position.x);
		System.Console.WriteLine("runner jumps so far: " + jumps);

		Vector2 endless = Camera.main.WorldToScreenPoint(scene.endless.position);
		Gesture.TouchDown(endless);
		Gesture.TouchUp(endless);
		StandIn.RunUntil(() => Application.loadedLevelName != "introscene", 300);

		System.Console.WriteLine("GameMode: " + Globals.GameMode);
		System.Console.WriteLine("GameLevelToLoad: " + Globals.GameLevelToLoad);
		System.Console.WriteLine("LevelToLoad: " + Globals.LevelToLoad);
		System.Console.WriteLine("level loaded: " + Application.loadedLevelName);
	}
}
