using UnityEngine;

public class IntroPlayerController : MonoBehaviour {

	private Vector2 movementVector = new Vector2(0, 0);
	// movementVector.x is how fast we are currently horizontally moving, in terms of total distance traveled per second
	// movementVector.y is how fast we are currently vertically moving, in terms of total distance traveled per second
	
	private float gravity = -60.0f; // gravity in terms of total distance traveled per seconds
	private float bottomClamp = -4.0f; // used to keep dogsworth from going underground
	private bool jump;
	private int currentjumps;
	Animator animator; 	
	
	public bool isGrounded = true; // used to determine if we are grounded or not
	
	void Start () {
		animator = GetComponent<Animator>();
		animator.Play("run", 0, 0.0f);
	}
	
	void Update() {

    }
	
	/// <summary>
	/// Gravity is integrated by hand; the rigidbody only receives the resulting velocity each step.
	/// </summary>
	void FixedUpdate() {
		
		if(isGrounded) {
			// if we're grounded, we don't need to handle falling logic
			// note, we shouldn't ever be able to go below the ground
			// since the ground is always at the bottom clamp
			
		} else {
			// if we're not grounded, we're falling / jumping
			
			movementVector.y += gravity * Time.deltaTime; // we speed up from gravity, gravity pulls us down
			// Predicts next step's height so landing snaps to bottomClamp instead of sinking below
			// it for a frame.
			float nexty = (movementVector.y * Time.deltaTime) + transform.localPosition.y;

			// we're not grounded, we're falling
			if(transform.localPosition.y < bottomClamp || nexty < bottomClamp) {
				transform.localPosition = new Vector3(transform.localPosition.x, bottomClamp, transform.localPosition.z);
				isGrounded = true; // this will stop the falling motion
				animator.Play("run", 0, 0.0f);
				currentjumps = 0; // we can jump again now that we're on the ground
				movementVector.y = 0;
				// ignore the downward motion
			}
		}
		
		rigidbody2D.velocity = movementVector;
		
	}

	/// <summary>
	/// Each call starts a fresh 20 units/s upward jump even mid-air; at -60 gravity it peaks after
	/// about 0.33 s, roughly 3.3 units up.
	/// </summary>
	public void Jump() {
		isGrounded = false;
		currentjumps++;
		movementVector.y = 20.0f;
		// This clamp never changes the value because 20 is always above -25.
		movementVector.y = Mathf.Max(movementVector.y, -25.0f);
		animator.Play("soar", 0, 0.0f);
	}
	
}
