/*
 * Runs a dialog box that zooms open and then types its text one character at a time.
 * ShowTalkBubbleTextWindow activates the container, starts its GrowAndShrink effect and sets the
 * zooming state. Update waits until that effect's moving flag is false, then reveals one more
 * character every 0.02 seconds.
 */
using UnityEngine;

public class HUDtalk : MonoBehaviour {
	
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
			// While the pause is still running, the frame does nothing, so pausetimer sets the
			// typing speed.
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
				// charnum runs from 0 to the full length: for "abc" the text goes "", "a", "ab",
				// "abc", and then the equality check ends typing.
				HUDdialogtext.text = talktext.Substring(0,charnum);
				charnum++;
				pausetimer = 0.02f;
			}
		}
		
		else if(state == talkstate.normal){
			
		}
	}
	
	
	
	public void ShowTalkBubbleTextWindow(string currenttext){
		HUDdialogtext.text = string.Empty;
		talktext = Globals.stringWithBreaks(currenttext, 17);
		charnum = 0;
		
		HUDdialogwindowcontainer.SetActive(true);
		GrowAndShrink grow = HUDdialogwindowcontainer.GetComponent<GrowAndShrink>();
		if(grow != null){
			grow.StartEffect();
		}
		
		state = talkstate.zoomingin;
	}
	
	/// <summary>
	/// Restarts typing with new text without zooming, keeping the box at its current size.
	/// </summary>
	public void AdvanceTalkBubbleTextWindow(string currenttext){
		talktext = Globals.stringWithBreaks(currenttext,17);
		charnum = 0;
		state = talkstate.typing;
	}
	
	
	public void HideTalkBubbleTextWindow(){
		HUDdialogwindowcontainer.SetActive(false);
		HUDdialogwindowcontainer.transform.localScale = new Vector3(0.1f,0.1f,1f);
	}
}
