using UnityEngine;

/// <summary>
/// Pops the x and y scale from where it is up past the rest size and back down to it. moving stays
/// true until the scale has settled at the rest size.
/// </summary>
public class GrowAndShrink : MonoBehaviour {

	public Vector2 restScale = new Vector2(1.0f, 1.0f);
	// How far past the rest size the pop goes: 0.25 peaks at 1.25 times the rest size.
	public float growAmount = 0.25f;
	// Scale units per second, in both directions.
	public float Speed = 5.0f;

	public bool moving;
	private bool growing;

	public void StartEffect() {
		moving = true;
		growing = true;
	}

	void Update () {
		if (!moving) return;

		Vector2 target = growing ? restScale * (1.0f + growAmount) : restScale;
		float step = Speed * Time.deltaTime;
		Vector3 scale = transform.localScale;
		scale.x = StepTowards(scale.x, target.x, step);
		scale.y = StepTowards(scale.y, target.y, step);
		transform.localScale = scale;

		if (scale.x == target.x && scale.y == target.y) {
			if (growing) {
				growing = false;
			}
			else {
				moving = false;
			}
		}
	}

	float StepTowards(float value, float target, float step) {
		if (value < target) return Mathf.Min(target, value + step);
		return Mathf.Max(target, value - step);
	}
}
