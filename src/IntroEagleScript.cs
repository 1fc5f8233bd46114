/*
 * Flies an intro eagle back and forth along x: wait 3 s, fly right at 3 units/s until x reaches
 * -6.5, wait 3 s, fly left until x reaches -16.5, then repeat. Update changes state and speed, and
 * FixedUpdate applies the speed to the Rigidbody2D.
 */
using UnityEngine;

public class IntroEagleScript : MonoBehaviour {
	
	enum introstate {
		waittoflyin,
		flyin,
		waittoflyout,
		flyout,
	};

	private	introstate	state;
	private	Vector2		eaglemovement;
	private	float		waittimer=3.0f;
	private	float		stopposflyinx = -6.5f;
	private	float		stopposflyoutx = -16.5f;

	void Start () {

		// state starts as waittoflyin, the first enum value, so this speed moves the eagle right
		// during the first wait; later waits hold it at 0.
		eaglemovement = new Vector2(3.0f,0.0f);
	
	}

	void Update () {
			
		if(state == introstate.waittoflyin) {
			waittimer -= Time.deltaTime;
			if(waittimer < 0.0f) {
				eaglemovement.x = 3.0f;
				state = introstate.flyin;
			}
		} else if(state == introstate.flyin) {
			if(transform.position.x >= stopposflyinx) {
				eaglemovement.x = 0.0f;
				state = introstate.waittoflyout;
				waittimer = 3.0f;
			}
		} else if(state == introstate.waittoflyout) {
			waittimer -= Time.deltaTime;
			if(waittimer < 0.0f) {
				eaglemovement.x = -3.0f;
				state = introstate.flyout;
			}
		} else if(state == introstate.flyout) {
			if(transform.position.x <= stopposflyoutx) {
				eaglemovement.x = 0.0f;
				state = introstate.waittoflyin;
				waittimer = 3.0f;
			}
		}

	}

	void FixedUpdate() {
		rigidbody2D.velocity = eaglemovement;
    }

}
