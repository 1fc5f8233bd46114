using UnityEngine;

/// <summary>
/// Builds objects the way a scene file holds them: blank sprites with sizes and the main camera
/// as the example's title scene builds them, text with a mesh renderer, buttons with box colliders.
/// </summary>
public static class Build
{
	public static Camera Camera()
	{
		return IntroScene.MainCamera();
	}

	public static Transform Sprite(string name, float x, float y, float width = 1f, float height = 1f)
	{
		return IntroScene.Thing(name, x, y, width, height);
	}

	/// <summary>A sprite that physics moves.</summary>
	public static Transform Body(string name, float x, float y, float width = 1f, float height = 1f)
	{
		return IntroScene.Mover(name, x, y, width, height);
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
