/*
 * Slides a HUD element in local space toward one of four configured end positions at a fixed
 * velocity, one direction at a time. A MoveUp, MoveDown, MoveLeft or MoveRight call sets one
 * direction flag and clears the others. Update then steps the position each frame and clears the
 * flag once the clamped coordinate lands exactly on the target, and IsMoving reports whether a
 * flag is still set. With useOffsets, the targets are computed from the local position recorded at
 * Start instead of the inspector values.
 */
using UnityEngine;

public class HUDMoveScript : MonoBehaviour {

	public Vector2 movingUpEndPos;
	public Vector2 movingDownEndPos;
	public Vector2 movingLeftEndPos;
	public Vector2 movingRightEndPos;
	
	private bool movingUp;
	private bool movingDown;
	private bool movingLeft;
	private bool movingRight;
	
	
	public float endposOffset;
	public bool useOffsets;
	
	public Vector2 movingUpVelocity = new Vector2(0.0f, 10.0f);
	public Vector2 movingDownVelocity = new Vector2(0.0f, -10.0f);
	public Vector2 movingLeftVelocity = new Vector2(-10.0f, 0.0f);
	public Vector2 movingRightVelocity = new Vector2(10.0f, 0.0f);
	
	private Vector3 startpos = new Vector3(0.0f, 0.0f, 0.0f);
	
	// Use this for initialization
	void Start () {
		// Offsets are measured from this starting position, not from wherever the element
		// currently is.
		startpos = transform.localPosition;
	}
	
	public bool IsMoving() {
		return movingUp || movingDown || movingLeft || movingRight;
	}
	public void MoveUp() {
		// Up and down both use start y plus endposOffset, so the offset's sign decides which side
		// of start the target lies on; the Vector3 is narrowed into the Vector2 field.
		if (useOffsets) movingUpEndPos = new Vector3(startpos.x, startpos.y + endposOffset, startpos.z);
		movingUp = true;
		movingDown = false;
		movingLeft = false;
		movingRight = false;
	}
	public void MoveDown() {
		if (useOffsets) movingDownEndPos = new Vector3(startpos.x, startpos.y + endposOffset, startpos.z);
		movingUp = false;
		movingDown = true;
		movingLeft = false;
		movingRight = false;
	}
	public void MoveLeft() {
		if (useOffsets) movingLeftEndPos = new Vector3(startpos.x + endposOffset, startpos.y, startpos.z);
		movingUp = false;
		movingDown = false;
		movingLeft = true;
		movingRight = false;
	}
	public void MoveRight() {
		if (useOffsets) movingRightEndPos = new Vector3(startpos.x + endposOffset, startpos.y, startpos.z);
		movingUp = false;
		movingDown = false;
		movingLeft = false;
		movingRight = true;
	}
	
	// Update is called once per frame
	void Update () {
	
		if (movingUp) {
			float y = transform.localPosition.y + movingUpVelocity.y * Time.deltaTime;
			// Clamping makes the last step land exactly on the target, so the equality check below
			// ends the move. For example, with velocity 10, a 0.02 s frame, y at 4.9 and a target
			// of 5, min(5, 5.1) = 5. A velocity pointing away from the target never reaches it.
			y = Mathf.Min(movingUpEndPos.y, y);
			
			Vector3 newpos = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
			transform.localPosition = newpos;
			if (newpos.y == movingUpEndPos.y) {
				movingUp = false;
			}
		}
		else if (movingDown) {
			float y = transform.localPosition.y + movingDownVelocity.y * Time.deltaTime;
			y = Mathf.Max(movingDownEndPos.y, y);
			
			Vector3 newpos = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
			transform.localPosition = newpos;
			if (newpos.y == movingDownEndPos.y) {
				movingDown = false;
			}
		}
		else if (movingLeft) {
			float x = transform.localPosition.x + movingLeftVelocity.x * Time.deltaTime;
			x = Mathf.Max(movingLeftEndPos.x, x);
			
			Vector3 newpos = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
			transform.localPosition = newpos;
			if (newpos.x == movingLeftEndPos.x) {
				movingLeft = false;
			}
		}
		else if (movingRight) {
			float x = transform.localPosition.x + movingRightVelocity.x * Time.deltaTime;
			x = Mathf.Min(movingRightEndPos.x, x);
			
			Vector3 newpos = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
			transform.localPosition = newpos;
			if (newpos.x == movingRightEndPos.x) {
				movingRight = false;
			}
		}
	}
}
