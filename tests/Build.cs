using UnityEngine;

/// <summary>
/// Builds objects the way a scene file holds them: blank sprites with sizes, text with a mesh
/// renderer, buttons with box colliders, and the main camera.
/// </summary>
public static class Build
{
	public static Camera Camera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.localPosition = new Vector3(0f, 0f, -10f);
		return go.AddComponent<Camera>();
	}

	public static Transform Sprite(string name, float x, float y, float width = 1f, float height = 1f)
	{
		GameObject go = new GameObject(name);
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(width, height);
		return go.transform;
	}

	/// <summary>A sprite that physics moves.</summary>
	public static Transform Body(string name, float x, float y, float width = 1f, float height = 1f)
	{
		Transform t = Sprite(name, x, y, width, height);
		t.gameObject.AddComponent<Rigidbody2D>();
		return t;
	}

	public static TextMesh Text(string name, float x, float y)
	{
		GameObject go = new GameObject(name);
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<TextMesh>();
	}

	public static Transform Button(string name, float x, float y, float width = 2f, float height = 1f)
	{
		Transform t = Sprite(name, x, y, width, height);
		t.gameObject.AddComponent<BoxCollider>().size = new Vector3(width, height, 1f);
		return t;
	}

	public static Vector2 ScreenPoint(Transform t)
	{
		return UnityEngine.Camera.main.WorldToScreenPoint(t.position);
	}

	/// <summary>Press and release at the object's screen point.</summary>
	public static void Tap(Transform t)
	{
		Vector2 p = ScreenPoint(t);
		Gesture.TouchDown(p);
		Gesture.TouchUp(p);
	}
}
