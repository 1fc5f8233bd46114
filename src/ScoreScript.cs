using UnityEngine;

/// <summary>
/// Rewrites the score every frame, rounding Globals.arcadescore to a whole number.
/// </summary>
public class ScoreScript : MonoBehaviour {
	public TextMesh score;

	void Start () {
		score.text = "0";
	}

	void Update () {
		score.text = Globals.arcadescore.ToString("0");
	}
}
