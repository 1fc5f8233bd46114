// Engine stand-in, not a physics engine: boxes, a raycast along the view axis, a point test and
// bodies that move by their velocity (the trigger and movement steps live in StandIn).
namespace UnityEngine
{
	public class Collider : Behaviour
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		/// <summary>The box in the world: size times scale, around the position.</summary>
		internal Bounds worldBox
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), 0f));
			}
		}

		internal bool Holds(Vector2 p)
		{
			Bounds b = worldBox;
			return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest enabled BoxCollider on an active object whose box holds the ray's x and y.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject go in StandIn.objects)
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !box.enabled || !go.activeInHierarchy) continue;
				Vector3 half = Vector3.Scale(box.size, go.transform.lossyScale) * 0.5f;
				Vector3 c = go.transform.position;
				if (System.Math.Abs(ray.origin.x - c.x) > System.Math.Abs(half.x) || System.Math.Abs(ray.origin.y - c.y) > System.Math.Abs(half.y)) continue;
				float along = System.Math.Max(0f, c.z - System.Math.Abs(half.z) - ray.origin.z);
				if (c.z + System.Math.Abs(half.z) < ray.origin.z || along > distance || along >= best) continue;
				best = along;
				hit.collider = box;
			}
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		public static Collider2D OverlapPoint(Vector2 point)
		{
			foreach (GameObject go in StandIn.objects)
			{
				BoxCollider2D box = go.GetComponent<BoxCollider2D>();
				if (box != null && box.enabled && go.activeInHierarchy && box.Holds(point)) return box;
			}
			return null;
		}
	}
}
