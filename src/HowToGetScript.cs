/*
 * Runs the how-to-get window with the same zoom-then-type states as the talk bubble, passing the
 * text through Globals.stringWithBreaks with 18. Showing it puts the object at local y 0 and
 * starts the GrowAndShrink effect, and Update types one character every 0.02 seconds once that
 * effect stops moving. Hiding it moves the object to y 20 and deactivates the container.
 */
using UnityEngine;

public class HowToGetScript : MonoBehaviour {
	
	enum talkstate{
		hidden,
		zoomingin,
		typing,
		normal
	};
	talkstate state;
	
	public GameObject HUDdialogwindowcontainer;
	public TextMesh HUDdialogtext;
	string talktext;
	int charnum;
	float pausetimer;
	
	
	void Start () {
		HUDdialogtext.text = string.Empty;
	}
	
	void Update () {
		if(pausetimer > 0){
			pausetimer -= Time.deltaTime;
			if(pausetimer > 0) return;
		}
		
		if(state == talkstate.hidden){
			
		}
		
		else if(state == talkstate.zoomingin){
			if(!HUDdialogwindowcontainer.GetComponent<GrowAndShrink>().moving){
				state = talkstate.typing;
			}
		}
		
		else if(state == talkstate.typing){
			if(HUDdialogtext.text == talktext){
				state = talkstate.normal;
			}
			else{
				HUDdialogtext.text = talktext.Substring(0,charnum);
				charnum++;
				// Each character waits 0.02 s, so a 50-character text takes about one second to
				// type.
				pausetimer = 0.02f;
			}
		}
		
		else if(state == talkstate.normal){
			
		}
	}
	
	
	
	public void ShowHowToGetWindow(string currenttext){
		HUDdialogtext.text = string.Empty;
		talktext = Globals.stringWithBreaks(currenttext,18);
		charnum = 0;
		transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
		HUDdialogwindowcontainer.SetActive(true);
		GrowAndShrink grow = HUDdialogwindowcontainer.GetComponent<GrowAndShrink>();
		if(grow != null){
			grow.StartEffect();
		}
		
		state = talkstate.zoomingin;
	}
	
	
	public void HideHowToGetWindow(){
		transform.localPosition = new Vector3(transform.localPosition.x, 20f, transform.localPosition.z);
		HUDdialogwindowcontainer.SetActive(false);
		// Resets the scale to 0.1 so the container starts small the next time it is activated.
		HUDdialogwindowcontainer.transform.localScale = new Vector3(0.1f,0.1f,1f);
	}
}
