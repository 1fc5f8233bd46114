/*
 * Eases an object in world space toward a target along one axis, taking each frame a step
 * proportional to the remaining distance. A Move call selects the direction. Update then advances,
 * clamps to the end position and, on arrival, clears the direction, sets doneMoving and optionally
 * hides the renderer.
 */
using UnityEngine;

public class MoveAndEase : MonoBehaviour {

	//hides on completion to save cycles
	public Vector2 movingUpEndPos;
	public Vector2 movingDownEndPos;
	public Vector2 movingLeftEndPos;
	public Vector2 movingRightEndPos;
	
	private bool movingUp;
	private bool movingDown;
	private bool movingLeft;
	private bool movingRight;
	
	public bool HideOnCompletion;
	/// <summary>
	/// doneMoving is only ever set true here, so it stays true across later moves.
	/// </summary>
	public bool doneMoving;
	
	public Vector2 movingUpVelocity = new Vector2(0.0f, 10.0f);
	public Vector2 movingDownVelocity = new Vector2(0.0f, -10.0f);
	public Vector2 movingLeftVelocity = new Vector2(10.0f, 0.0f);
	public Vector2 movingRightVelocity = new Vector2(-10.0f, 0.0f);
	
	/// <summary>
	/// Speed is the fraction of the remaining distance covered per second, so a larger value gives
	/// a faster, sharper ease.
	/// </summary>
	public float Speed = 1.0f;
	
	public void MoveUp() {
		movingUp = true;
		movingDown = false;
		movingLeft = false;
		movingRight = false;
	}
	public void MoveDown() {
		movingUp = false;
		movingDown = true;
		movingLeft = false;
		movingRight = false;
	}
	public void MoveLeft() {
		movingUp = false;
		movingDown = false;
		movingLeft = true;
		movingRight = false;
	}
	public void MoveRight() {
		movingUp = false;
		movingDown = false;
		movingLeft = false;
		movingRight = true;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (movingUp) {
			float y = transform.position.y;
			// The step is distance times Speed times deltaTime; a target of 10 from y 0, with
			// Speed 1 and a 0.02 s frame, moves 0.2. The floor of 0.01 per frame stops the
			// shrinking step from stalling before arrival, so at y 9.995 the step becomes 0.01 and
			// the clamp lands on 10 exactly.
			float inc = (movingUpEndPos.y - transform.position.y)*Speed*Time.deltaTime;
			inc = Mathf.Max(inc, 0.01f);
			y += inc;
			
			// If the target already lies below the object, the forced upward step is clamped
			// straight back to the target, so the move ends on the first frame.
			y = Mathf.Min(movingUpEndPos.y, y);
			
			Vector3 newpos = new Vector3(transform.position.x, y, transform.position.z);
			transform.position = newpos;
			if (newpos.y == movingUpEndPos.y) {
				if (HideOnCompletion) renderer.enabled = false;
				movingUp = false;
				doneMoving = true;
			}
		}
		else if (movingDown) {
			float y = transform.position.y;
			float inc = (movingDownEndPos.y - transform.position.y)*Speed*Time.deltaTime;
			// Downward and leftward moves mirror this with a ceiling of -0.01, so every step is at
			// least 0.01 toward the target.
			inc = Mathf.Min(inc, -0.01f);
			y += inc;
			
			
			y = Mathf.Max(movingDownEndPos.y, y);
			
			Vector3 newpos = new Vector3(transform.position.x, y, transform.position.z);
			transform.position = newpos;
			if (newpos.y == movingDownEndPos.y) {
				if (HideOnCompletion) renderer.enabled = false;
				movingDown = false;
				doneMoving = true;
			}
		}
		else if (movingLeft) {
			float x = transform.position.x;
			float incx = (movingLeftEndPos.x - transform.position.x)*Speed*Time.deltaTime;
			incx = Mathf.Min(incx, -0.01f);
			x += incx;
			
			x = Mathf.Max(movingLeftEndPos.x, x);
			
			Vector3 newpos = new Vector3(x, transform.position.y, transform.position.z);
			transform.position = newpos;
			if (newpos.x <= movingLeftEndPos.x) {
				if (HideOnCompletion) renderer.enabled = false;
				movingLeft = false;
				doneMoving = true;
			}
		}
		else if (movingRight) {
			
			float x = transform.position.x;
			float incx = (movingRightEndPos.x - transform.position.x)*Speed*Time.deltaTime;
			incx = Mathf.Max(incx, 0.01f);
			x += incx;
			
			x = Mathf.Min(movingRightEndPos.x, x);
			
			Vector3 newpos = new Vector3(x, transform.position.y, transform.position.z);
			transform.position = newpos;
			if (newpos.x == movingRightEndPos.x) {
				if (HideOnCompletion) renderer.enabled = false;
				
				movingRight = false;
				doneMoving = true;
			}
		}
	}
}
