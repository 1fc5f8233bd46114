using UnityEngine;

/// <summary>
/// The title scene "introscene" as its scene file holds it, with blank placeholder sprites.
/// </summary>
public class IntroScene
{
	public IntroSceneManager manager;
	public Transform overlay, runner, menu, title, endless, story, race, about;
	public Transform[] platforms = new Transform[3];
	public Transform[] letters = new Transform[15];

	/// <summary>The main camera, 10 units in front of the scene.</summary>
	public static Camera MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.localPosition = new Vector3(0f, 0f, -10f);
		return go.AddComponent<Camera>();
	}

	/// <summary>A blank sprite of the given size in world units.</summary>
	public static Transform Thing(string name, float x, float y, float width, float height)
	{
		GameObject go = new GameObject(name);
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(width, height);
		return go.transform;
	}

	/// <summary>A blank sprite that physics moves.</summary>
	public static Transform Mover(string name, float x, float y, float width, float height)
	{
		Transform t = Thing(name, x, y, width, height);
		t.gameObject.AddComponent<Rigidbody2D>();
		return t;
	}

	static Transform MenuButton(string name, Transform menu, float y)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = menu;
		go.transform.localPosition = new Vector3(0f, y, 0f);
		go.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		go.AddComponent<MeshRenderer>().size = new Vector3(20f, 5f, 0f);
		go.AddComponent<TextMesh>().text = name.ToUpper();
		go.AddComponent<BoxCollider>().size = new Vector3(20f, 5f, 1f);
		return go.transform;
	}

	public static IntroScene Build()
	{
		IntroScene s = new IntroScene();
		MainCamera();

		IntroSceneManager m = new GameObject("IntroSceneManager").AddComponent<IntroSceneManager>();
		s.manager = m;
		m.menublipdownsound = new AudioClip("menublipdown");
		m.menublipupsound = new AudioClip("menublipup");
		m.opaquelayer = s.overlay = Thing("opaquelayer", 0f, 0f, 40f, 20f);
		m.icefront1 = Mover("icefront1", -10f, -5.5f, 15f, 1f);
		m.icefront2 = Mover("icefront2", 5f, -5.5f, 15f, 1f);
		m.icefront3 = Mover("icefront3", 20f, -5.5f, 15f, 1f);
		Transform[] jumps = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			s.platforms[i] = Mover("platform" + (i + 1), 0f, -5f, 10f, 1f);
			jumps[i] = new GameObject("platform" + (i + 1) + "jumppoint").transform;
			jumps[i].parent = s.platforms[i];
			jumps[i].localPosition = new Vector3(4.5f, 0f, 0f);
		}
		m.platform1 = s.platforms[0]; m.platform2 = s.platforms[1]; m.platform3 = s.platforms[2];
		m.platform1jumppoint = jumps[0]; m.platform2jumppoint = jumps[1]; m.platform3jumppoint = jumps[2];
		m.icerear1 = Mover("icerear1", -10f, -2f, 10f, 2f);
		m.icerear2 = Mover("icerear2", 0f, -2f, 10f, 2f);
		m.icerear3 = Mover("icerear3", 10f, -2f, 10f, 2f);
		m.icerear4 = Mover("icerear4", 20f, -2f, 10f, 2f);

		m.dogsworth = s.runner = Mover("dogsworth", -4f, -4f, 1f, 1f);
		s.runner.gameObject.AddComponent<Animator>();
		s.runner.gameObject.AddComponent<IntroPlayerController>();
		m.washboat = Thing("washboat", 4f, -3f, 4f, 2f);
		m.washboat.gameObject.AddComponent<Animator>();

		for (int i = 0; i < 15; i++)
		{
			s.letters[i] = Thing("titleLetter" + i, -7f + i, 10f, 1f, 1f);
			s.letters[i].gameObject.AddComponent<MoveAndBounce>().movingDownEndPos = new Vector2(0f, 2.8f);
			s.letters[i].gameObject.AddComponent<GrowAndShrink>();
		}
		m.titleLetter = s.letters;

		m.menu = s.menu = Thing("menu", 0f, 12f, 6f, 5f);
		s.menu.gameObject.AddComponent<MoveAndBounce>().movingDownEndPos = new Vector2(0f, 0f);
		m.endlessbutton = s.endless = MenuButton("endless", s.menu, 1f);
		m.storybutton = s.story = MenuButton("story", s.menu, -0.5f);
		m.racebutton = s.race = MenuButton("race", s.menu, -2f);
		m.aboutbutton = s.about = MenuButton("about", s.menu, -3.5f);

		m.title = s.title = Thing("title", 0f, 4.2f, 60f, 10f);
		s.title.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		s.title.gameObject.AddComponent<BoxCollider>().size = new Vector3(60f, 10f, 1f);
		s.title.gameObject.AddComponent<MoveAndEase>().movingLeftEndPos = new Vector2(-4f, 4.2f);
		return s;
	}
}
