/*
 * Drives item pickups, icebergs and enemy dogs frame by frame and checks their effects on the
 * shared Globals and on the runner. Playing builds the camera, floor and runner, then puts the
 * game in the playing state scrolling left at 16. Item adds an item and runs one frame before
 * InitItem is called. InitItem's first number picks the item's kind, and each pickup is triggered
 * by placing the item on the runner and running two frames. Dogs stand on a berg sprite, and
 * SetDogState switches their animation, hitbox, shadow and position together.
 */
using UnityEngine;
using Xunit;

public class PickupTests : Fresh
{
	Camera cam;
	PlayerController player;

	/// <summary>A running game: camera, runner on a still floor, the scroll at 16 to the left.</summary>
	void Playing()
	{
		cam = Build.Camera();
		cam.gameObject.AddComponent<SScamera>();
		Scenes.Floor();
		player = Scenes.Runner();
		Globals.GameState = Globals.gamestate.playing;
		Globals.scrollspeed = new Vector2(16f, 1f);
		Globals.scrolldirection = new Vector2(-1f, 0f);
		StandIn.RunFrame();
	}

	itembounce Item(itembounce.itemtype type)
	{
		itembounce item = Scenes.Item("item", type, 5f);
		StandIn.RunFrame();
		return item;
	}

	[Fact]
	public void PickupsRewardTheRunnerOnlyWhilePlayingAndActive()
	{
		Playing();
		itembounce star = Item(itembounce.itemtype.coin);
		// Kind 0 is the invincibility star: five seconds, 200 points and the INVINCIBLE text. The
		// used item is hidden and parked at x -20.
		star.InitItem(0, player.transform.localPosition);
		StandIn.RunFrames(2);
		Assert.True(Globals.invincible);
		Assert.Equal(5f, Globals.invincibletimer);
		Assert.Equal(200f, Globals.arcadescore);
		Assert.Equal("INVINCIBLE", player.poweruptext.text);
		Assert.False(star.isActive);
		Assert.False(star.renderer.enabled);
		Assert.Equal(-20f, star.transform.localPosition.x);

		// From 30.8 a speed pickup lifts the scroll speed to 31, and a second one leaves it at 31.
		// Each still scores 200, taking the score from 200 to 600.
		Globals.scrollspeed = new Vector2(30.8f, 1f);
		star.InitItem(1, player.transform.localPosition);
		StandIn.RunFrames(2);
		Assert.Equal(31f, Globals.scrollspeed.x);
		Assert.Equal("SPEED", player.poweruptext.text);
		star.InitItem(1, player.transform.localPosition);
		StandIn.RunFrames(2);
		Assert.Equal(31f, Globals.scrollspeed.x);
		Assert.Equal(600f, Globals.arcadescore);

		// Kind 2 is a coin: one coin counted and 100 points, so 600 becomes 700.
		star.InitItem(2, player.transform.localPosition);
		StandIn.RunFrames(2);
		Assert.Equal(1, Globals.coinscollected);
		Assert.Equal(700f, Globals.arcadescore);

		// Not while another state runs, and not while inactive.
		Globals.GameState = Globals.gamestate.deadslowing;
		star.InitItem(2, player.transform.localPosition);
		StandIn.RunFrames(2);
		Globals.GameState = Globals.gamestate.playing;
		// ResetCoin(0) leaves the coin inactive, so even sitting on the runner it is not collected
		// and the count stays 1.
		star.InitItem(2, new Vector3(5f, -2f, 0f));
		star.ResetCoin(0);
		star.transform.localPosition = player.transform.localPosition;
		StandIn.RunFrames(2);
		Assert.Equal(1, Globals.coinscollected);
	}

	[Fact]
	public void AStarMakesTheRunnerInvincibleSoADogNoLongerKills()
	{
		Playing();
		Transform berg = Build.Sprite("berg", -5f, -4f, 12f, 2f);
		EnemyDogScript dog = Scenes.Dog(1, berg, null);
		// Scroll speed 0 keeps the berg and the dog in place beside the runner.
		Globals.scrollspeed = new Vector2(0f, 1f);
		StandIn.RunFrame();
		// The dog is off while the star is taken, so it cannot hit first; it then becomes a beagle
		// next to the invincible runner.
		dog.SetDogState(Globals.enemydogtype.none);
		itembounce star = Item(itembounce.itemtype.flag);
		star.InitItem(0, player.transform.localPosition);
		StandIn.RunFrames(2);
		dog.SetDogState(Globals.enemydogtype.beagle);
		StandIn.RunFrames(2);
		Assert.True(player.isAlive);

		// With invincibility cleared by hand, switching the dog off and on again makes the beagle
		// hit anew, and the runner goes down.
		Globals.invincible = false;
		dog.SetDogState(Globals.enemydogtype.none);
		StandIn.RunFrames(2);
		dog.SetDogState(Globals.enemydogtype.beagle);
		StandIn.RunFrames(2);
		Assert.False(player.isAlive);
		Assert.Equal("down", player.GetComponent<Animator>().playingState);
	}

	[Fact]
	public void ItemsHopRetirePastMinus20AndCoinsComeBackByChance()
	{
		Playing();
		itembounce flag = Item(itembounce.itemtype.flag);
		// Started at y -2.7, the flag hops. Over 90 frames (1.5 s) its lowest point stays within
		// -3.2 to -2.75, and its peak reaches about y 0.
		flag.InitItem(0, new Vector3(8f, -2.7f, 0f));
		float low = 0f, high = -10f;
		for (int i = 0; i < 90; i++) { StandIn.RunFrame(); low = Mathf.Min(low, flag.transform.localPosition.y); high = Mathf.Max(high, flag.transform.localPosition.y); }
		Assert.InRange(low, -3.2f, -2.75f);
		Assert.InRange(high, -0.5f, 0.5f);
		// It also moves left at least half as fast as the scroll: 8 - 1.5 × 8 + 0.5 puts x below
		// -3.5.
		Assert.True(flag.transform.localPosition.x < 8f - 90 / 60f * 8f + 0.5f);

		itembounce coin = Item(itembounce.itemtype.coin);
		// A coin started at -19 crosses -20 within 20 frames and retires. Its y stays at -1, so
		// coins do not hop.
		coin.InitItem(2, new Vector3(-19f, -1f, 0f));
		StandIn.RunFrames(20);
		Assert.Equal(-1f, coin.transform.localPosition.y);
		Assert.False(coin.isActive);
		// ResetCoin's number decides whether a retired coin comes back: 100 restores the renderer
		// and collider, 0 leaves it out.
		coin.ResetCoin(100);
		Assert.True(coin.isActive && coin.renderer.enabled && coin.collider2D.enabled);
		coin.ResetCoin(0);
		Assert.False(coin.isActive);

		// A container moves and retypes its item but leaves it as it was.
		itemcontainer box = new GameObject("container").AddComponent<itemcontainer>();
		box.item = coin.gameObject;
		StandIn.RunFrame();
		// Kind 1 retypes the coin to speed and moves it to x 3, but the container still reports
		// inactive because ResetCoin(0) left the coin inactive.
		box.InitItem(1, new Vector3(3f, -1f, 0f));
		Assert.Equal(itembounce.itemtype.speed, coin.type);
		Assert.Equal(3f, coin.transform.localPosition.x);
		Assert.False(box.isActive());
	}

	[Fact]
	public void IcebergStatesAndTheDalmatianBoat()
	{
		IcebergScript berg = Scenes.Berg(1, 0f);
		StandIn.RunFrame();
		// Widths by state: state 1 gives 10, state 3 (the dalmatian boat) gives 4, and state 5
		// gives 14.
		berg.SetState(1);
		Assert.Equal(10f, berg.icebergwidth());
		// State 3 hides the berg, shows the dalmatian and sets isDalamation and alerteagle; state
		// 5 undoes all of these.
		berg.SetState(3);
		Assert.False(berg.renderer.enabled);
		Assert.True(berg.dalmation.renderer.enabled);
		Assert.True(berg.isDalamation && berg.alerteagle);
		Assert.Equal(4f, berg.icebergwidth());
		berg.SetState(5);
		Assert.True(berg.renderer.enabled);
		Assert.False(berg.dalmation.renderer.enabled || berg.isDalamation);
		Assert.Equal(14f, berg.icebergwidth());
		// PickRandomState must never choose sprite4 in 40 draws; RunTests expects sprite4 only for
		// the long sheet near the boat.
		for (int i = 0; i < 40; i++)
		{
			berg.PickRandomState();
			Assert.NotEqual(berg.sprite4, berg.GetComponent<SpriteRenderer>().sprite);
		}
	}

	[Fact]
	public void EachDogTypeTakesItsPlaceHitboxAndShadow()
	{
		Transform berg = Build.Sprite("berg", 6f, -4f, 12f, 2f);
		EnemyDogScript dog = Scenes.Dog(1, berg, null);
		StandIn.RunFrame();
		BoxCollider2D box = dog.GetComponent<BoxCollider2D>();
		// State none hides the dog, its hitbox and its shadow.
		dog.SetDogState(Globals.enemydogtype.none);
		Assert.False(dog.renderer.enabled || box.enabled || dog.shadow.renderer.enabled);
		// Offsets from the berg at x 6: the double doberman stands at 9 with a 0.75 hitbox and a
		// shadow scaled 4. The beagle stays at 6 with 0.3 and 1, the cannon dog moves to 6.5, and
		// the high-jump bulldog to 7.
		dog.SetDogState(Globals.enemydogtype.doubledoberman);
		Assert.Equal(0.75f, box.size.x);
		Assert.Equal(4f, dog.shadow.localScale.x);
		Assert.Equal(9f, dog.transform.localPosition.x);
		Assert.Equal("dobermandouble", dog.GetComponent<Animator>().playingState);
		dog.SetDogState(Globals.enemydogtype.beagle);
		Assert.Equal(0.3f, box.size.x);
		Assert.Equal(1f, dog.shadow.localScale.x);
		// Positions are compared through ToString, so the formatted values must match rather than
		// the exact floats.
		Assert.Equal(new Vector3(6f, -2.1f, 0f).ToString(), dog.transform.localPosition.ToString());
		Assert.True(dog.renderer.enabled && box.enabled && dog.shadow.renderer.enabled);
		dog.SetDogState(Globals.enemydogtype.cannondog);
		Assert.Equal(new Vector3(6.5f, -2.4f, 0f).ToString(), dog.transform.localPosition.ToString());
		dog.SetDogState(Globals.enemydogtype.bulldoghighjump);
		Assert.Equal(new Vector3(7f, -2.3f, 0f).ToString(), dog.transform.localPosition.ToString());
	}

	[Fact]
	public void BeaglesGiveCuesDobermansRunAndBulldogsJumpAndLand()
	{
		Globals.scrollspeed = new Vector2(16f, 1f);
		Globals.scrolldirection = new Vector2(-1f, 0f);
		// Three dogs on separate bergs, scrolling left at 16, each run their own routine.
		EnemyDogScript beagle = Scenes.Dog(1, Build.Sprite("berg1", 6f, -4f), null);
		EnemyDogScript runner = Scenes.Dog(2, Build.Sprite("berg2", 9f, -4f), null);
		EnemyDogScript bulldog = Scenes.Dog(3, Build.Sprite("berg3", 2f, -4f), null);
		StandIn.RunFrame();
		beagle.SetDogState(Globals.enemydogtype.beagle);
		runner.SetDogState(Globals.enemydogtype.runningdoberman);
		bulldog.SetDogState(Globals.enemydogtype.bulldoglowjump);
		// The running doberman starts its run at about x 9.8 to 10, then moves at 0.68 of the
		// scroll speed, that is -10.88.
		Assert.True(StandIn.RunUntil(() => runner.GetComponent<Animator>().playingState == "dobermanrun", 60));
		Assert.InRange(runner.transform.localPosition.x, 9.8f, 10f);
		StandIn.RunFrames(2);
		Assert.Equal(-16f * 0.68f, runner.rigidbody2D.velocity.x, 3);
		Assert.True(StandIn.RunUntil(() => beagle.GetComponent<Animator>().playingState == "beaglepoint", 60));
		// The low-jump bulldog plays the jump clip, rises above -1.8 and lands back at exactly
		// -2.3. The beagle points, then howls once it is at x -2 or less.
		Assert.True(StandIn.RunUntil(() => bulldog.GetComponent<Animator>().playingState == "bulldogjump", 60));
		Assert.Equal("jump", StandIn.lastClipPlayed.name);
		Assert.True(StandIn.RunUntil(() => bulldog.transform.localPosition.y > -1.8f, 20));
		Assert.True(StandIn.RunUntil(() => bulldog.GetComponent<Animator>().playingState == "bulldog", 60));
		Assert.Equal(-2.3f, bulldog.transform.localPosition.y);
		Assert.True(StandIn.RunUntil(() => beagle.GetComponent<Animator>().playingState == "beaglehowl", 60));
		Assert.True(beagle.transform.localPosition.x <= -2f);
	}

	[Fact]
	public void TheCannonDogFiresOnceShakesTheCameraAndItsBallEndsTheRun()
	{
		Playing();
		// The ball is made a prefab, so the dog fires clones named cannonball(Clone).
		GameObject ball = Build.Body("cannonball", 0f, 0f, 0.5f, 0.5f).gameObject;
		ball.AddComponent<BoxCollider2D>();
		ball.AddComponent<CannonBallScript>();
		StandIn.MakePrefab(ball);
		EnemyDogScript dog = Scenes.Dog(1, Build.Sprite("berg", 8f, -6f), ball);
		// The dog's own hitbox is off, so only the ball can end the run.
		dog.GetComponent<BoxCollider2D>().enabled = false;
		StandIn.RunFrame();
		dog.SetDogState(Globals.enemydogtype.cannondog);
		Assert.True(StandIn.RunUntil(() => dog.GetComponent<Animator>().playingState == "cannondogshoot", 60));
		Assert.Equal("cannon", StandIn.lastClipPlayed.name);
		GameObject fired = GameObject.Find("cannonball(Clone)");
		Assert.NotNull(fired);
		Assert.Equal(2f, fired.transform.position.x);
		// Three frames after the shot the camera is away from its rest position (0, 0, -10),
		// meaning it is shaking.
		StandIn.RunFrames(3);
		Assert.NotEqual(new Vector3(0f, 0f, -10f).ToString(), cam.transform.position.ToString());

		// ShootOver returns the dog to its cannondog animation, and the ball fired earlier then
		// reaches the runner.
		dog.ShootOver();
		Assert.Equal("cannondog", dog.GetComponent<Animator>().playingState);
		Assert.True(StandIn.RunUntil(() => !player.isAlive, 60));
		// Only one clone exists, so the dog fired once.
		Assert.Single(System.Array.FindAll(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "cannonball(Clone)"));
		// The hit shakes the camera again, for a second, around where it stood.
		StandIn.RunFrames(61);
		// The camera is back exactly at rest after that shake, and the ball is destroyed within
		// 120 more frames.
		Assert.Equal(new Vector3(0f, 0f, -10f).ToString(), cam.transform.position.ToString());
		Assert.True(StandIn.RunUntil(() => fired == null, 120));
		Assert.Null(GameObject.Find("cannonball(Clone)"));
	}
}
