/*
 * Moves an object in world space toward a target along one axis and, when falling, bounces it with
 * halving heights until it settles. MoveDown drops it to movingDownEndPos. Each landing sets
 * movingUpEndPos to bounceAmount above the floor, halves bounceAmount and reverses, and reaching
 * an up target always switches to falling. doneMoving is set once the bounce height drops below
 * 0.01, while horizontal moves simply stop at their target.
 */
using UnityEngine;

public class MoveAndBounce : MonoBehaviour {
	
	//hides on completion to save cycles
	public Vector2 movingUpEndPos;
	public Vector2 movingDownEndPos;
	public Vector2 movingLeftEndPos;
	public Vector2 movingRightEndPos;
	
	private bool movingUp;
	private bool movingDown;
	private bool movingLeft;
	private bool movingRight;
	
	public bool doneMoving;
	public bool hideOnCompletion;
	
	public Vector2 movingUpVelocity = new Vector2(0.0f, 10.0f);
	public Vector2 movingDownVelocity = new Vector2(0.0f, -10.0f);
	public Vector2 movingLeftVelocity = new Vector2(-10.0f, 0.0f);
	public Vector2 movingRightVelocity = new Vector2(10.0f, 0.0f);
	
	public float bounceAmount = 2.0f;
	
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
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
		if (movingUp) {
			float y = transform.position.y + movingUpVelocity.y * Time.deltaTime;
			y = Mathf.Min(movingUpEndPos.y, y);
			
			Vector3 newpos = new Vector3(transform.position.x, y, transform.position.z);
			transform.position = newpos;
			if (newpos.y == movingUpEndPos.y) {
				if (hideOnCompletion) renderer.enabled = false;
				movingUp = false;
				// Turning every arrival at the top into a fall is what keeps the bounce cycle
				// going.
				movingDown = true;
			}
		}
		else if (movingDown) {
			float y = transform.position.y + movingDownVelocity.y * Time.deltaTime;
			y = Mathf.Max(movingDownEndPos.y, y);
			
			Vector3 newpos = new Vector3(transform.position.x, y, transform.position.z);
			transform.position = newpos;
			if (newpos.y == movingDownEndPos.y) {
				if (hideOnCompletion) renderer.enabled = false;
				movingDown = false;
				// With the default 2.0, the rebound heights are 2, 1, 0.5 and so on down to
				// 0.03125, which is seven rises. At the next landing the amount goes from 0.015625
				// to about 0.0078, below 0.01, so doneMoving is set and no rise follows.
				// bounceAmount is consumed and not restored, so a later drop starts from whatever
				// is left. At zero or less, a landing just stops without setting doneMoving.
				if (bounceAmount > 0.0f) {
					movingUpEndPos.y = movingDownEndPos.y + bounceAmount;
					bounceAmount = bounceAmount * 0.5f;
					if (bounceAmount < 0.01f) {
						 doneMoving = true;
					}
					else {
						movingUp = true;
					}
				}
			}
		}
		else if (movingLeft) {
			float x = transform.position.x + movingLeftVelocity.x * Time.deltaTime;
			x = Mathf.Max(movingLeftEndPos.x, x);
			
			Vector3 newpos = new Vector3(x, transform.position.y, transform.position.z);
			transform.position = newpos;
			if (newpos.x == movingLeftEndPos.x) {
				if (hideOnCompletion) renderer.enabled = false;
				movingLeft = false;
			}
		}
		else if (movingRight) {
			float x = transform.position.x + movingRightVelocity.x * Time.deltaTime;
			x = Mathf.Min(movingRightEndPos.x, x);
			
			Vector3 newpos = new Vector3(x, transform.position.y, transform.position.z);
			transform.position = newpos;
			if (newpos.x == movingRightEndPos.x) {
				 if (hideOnCompletion) renderer.enabled = false;
				movingRight = false;
			}
		}
	}
}
