using UnityEngine;

/// <summary>
/// Pops up an unlock banner with a character icon and name, then hides it after three seconds.
/// </summary>
public class UnlockScript : MonoBehaviour {
	public Transform icon;
	public TextMesh name;
	
	float showtimer;
	
	void Start () {
		
	}
	
	void Update () {
		// The timer counts down only while positive, so Hide runs once per Show.
		if(showtimer > 0){
			showtimer -= Time.deltaTime;
			if(showtimer <= 0){
				Hide();
			}
		}
	}
	
	public void Show(int num){
		transform.localPosition = new Vector3(transform.localPosition.x, 4f, transform.localPosition.z);
		// Calling Show again while the banner is visible restarts the full three seconds.
		showtimer = 3f;
		// Shrinks the banner before the GrowAndShrink effect starts.
		transform.localScale = new Vector3(0.1f, 0.1f, transform.localScale.z);
		GetComponent<GrowAndShrink>().StartEffect();
		icon.GetComponent<SimpleSpriteClass>().ChangeSpriteState(num);
		
		// Numbers outside 0 to 5 keep whatever name was shown last.
		if(num == 0){
			name.text = "WAFFLES";
		}
		else if(num == 1){
			name.text = "BITEY" + "\n" + "FRANKLIN";
		}
		else if(num == 2){
			name.text = "MAXIMUS";
		}
		else if(num == 3){
			name.text = "HACHIKO" + "\n" + "THE AKITA";
		}
		else if(num == 4){
			name.text = "BUTTERCUP";
		}
		else if(num == 5){
			name.text = "SPANKY";
		}
	}
	
	public void Hide(){
		// Moves the banner to y -36 rather than deactivating it, so Update keeps running.
		transform.localPosition = new Vector3(transform.localPosition.x, -36f, transform.localPosition.z);
	}
}
