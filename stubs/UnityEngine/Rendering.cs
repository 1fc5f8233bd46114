// Engine stand-in, not the engine: rendering facts only (no renderer), the camera's screen
// mapping, the animator's record of its state and the audio records.
namespace UnityEngine
{
	public class Material
	{
		public Color color = Color.white;
	}

	/// <summary>A blank placeholder with a size in world units, which the host gives.</summary>
	public class Sprite : Object
	{
		internal readonly Vector2 size;

		public Sprite(float width, float height) { size = new Vector2(width, height); }
	}

	public class Texture2D : Object
	{
	}

	public class Renderer : Component
	{
		Material ownMaterial;

		public bool enabled = true;

		public Material material
		{
			get { return ownMaterial ?? (ownMaterial = new Material()); }
			set { ownMaterial = value; }
		}

		internal virtual Vector3 unscaledSize { get { return new Vector3(); } }

		/// <summary>Centred on the position, the size scaled by the world scale.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(unscaledSize, transform.lossyScale);
				return new Bounds(transform.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
			}
		}

		/// <summary>Enabled on an active object, with bounds that overlap the main camera's view.</summary>
		public bool isVisible
		{
			get
			{
				Camera cam = Camera.main;
				if (!enabled || !gameObject.activeInHierarchy || cam == null) return false;
				Bounds b = bounds;
				Bounds view = cam.view;
				return b.min.x < view.max.x && b.max.x > view.min.x && b.min.y < view.max.y && b.max.y > view.min.y;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		internal override Vector3 unscaledSize { get { return sprite == null ? new Vector3() : new Vector3(sprite.size.x, sprite.size.y, 0f); } }
	}

	public class MeshRenderer : Renderer
	{
		/// <summary>The unscaled size of the mesh, given by the host.</summary>
		public Vector3 size;

		internal override Vector3 unscaledSize { get { return size; } }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public int pixelWidth { get; set; } = 1280;
		public int pixelHeight { get; set; } = 720;

		/// <summary>The first active, enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in StandIn.objects)
				{
					Camera cam = go.GetComponent<Camera>();
					if (go.tag == "MainCamera" && go.activeInHierarchy && cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		float halfWidth { get { return orthographicSize * pixelWidth / pixelHeight; } }

		internal Bounds view
		{
			get { return new Bounds(transform.position, new Vector3(halfWidth * 2f, orthographicSize * 2f, 0f)); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * 2f * halfWidth, c.y + (p.y / pixelHeight - 0.5f) * 2f * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (2f * halfWidth) + 0.5f) * pixelWidth, ((w.y - c.y) / (2f * orthographicSize) + 0.5f) * pixelHeight, w.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 w = ScreenToWorldPoint(new Vector3(p.x, p.y, 0f));
			return new Ray(w, Vector3.forward);
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>The state last given to Play, for hosts and tests; no clip runs.</summary>
		public string playingState { get; private set; }

		public void Play(string stateName, int layer, float normalizedTime) { playingState = stateName; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }

		/// <summary>Plays nothing; records the clip in StandIn.lastClipPlayed.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { StandIn.lastClipPlayed = clip; }
	}
}
