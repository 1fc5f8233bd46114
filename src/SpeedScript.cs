using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Colors ten speed marks from Globals.scrollspeed.x, one mark per 0.5 of speed above the minimum.
/// Each band of ten marks is painted over the previous color: red over white, then pink over red,
/// then purple over pink.
/// </summary>
public class SpeedScript : MonoBehaviour {
	
	public Transform[] SpeedMarks = new Transform[10];
	private SpriteRenderer[] SpeedMarksSprRend = new SpriteRenderer[10];
	
	
	private List<string> simcholesteroltext = new List<string>();
	Color whitecolor = new Color(255,255,255,1);
	Color redcolor = new Color(255,0,0,1);
	Color orangecolor = new Color(255,106,0,1);
	Color pinkcolor = new Color(255,0,110,1);
	Color purplecolor = new Color(178,0,255,1);
	
	void Start () {
		// Replaces the 0 to 255 values above with 0 to 1 components, which is the range Color
		// uses.
		whitecolor = new Color(255f/255f, 255f/255f, 255f/255f, 1f);
		redcolor = new Color(255f/255f, 0f/255f, 0f/255f, 1f);
		orangecolor = new Color(255f/255f, 106f/255f, 0f/255f, 1f);
		pinkcolor = new Color(255f/255f, 0f/255f, 255f/255f, 1f);
		purplecolor = new Color(140f/255f, 0f/255f, 255f/255f, 1f);
		
		// Loops over the ten-entry renderer array, so SpeedMarks needs at least ten entries.
		for(int i = 0; i < SpeedMarksSprRend.Length; i++){
			SpeedMarksSprRend[i] = (SpriteRenderer) SpeedMarks[i].GetComponent(typeof(SpriteRenderer));
		}
	}
	
	void Update () {
		
		
		//each one is worth 0.5 of speed;
		float doublevalue = Globals.scrollspeed.x * 2;
		int floored = Mathf.FloorToInt(doublevalue);
		
		
				
		// If floored is at or above minspeedabsolute*2 + 31, no branch runs and the marks keep
		// their last colors.
		if(floored < Globals.minspeedabsolute*2){
			//no goal, no color
			for(int i = 0; i < SpeedMarksSprRend.Length; i++){
				ColorMark(i, whitecolor);
			}
			
			
		}
		else if(floored < (Globals.minspeedabsolute * 2) + 11){
			// Example with minspeedabsolute 3 and scroll speed 5.2: floored is 10, floor is 4, so
			// four marks are red and six are white.
			int floor = floored - (Globals.minspeedabsolute*2);
			
			for(int i = 0; i < SpeedMarksSprRend.Length; i++){
				if(floor > 0){
					floor--;
					ColorMark(i, redcolor);
				}
				else{
					ColorMark(i, whitecolor);
				}
			}

		}
		else if(floored < (Globals.minspeedabsolute * 2) + 21){
			// At exactly minspeedabsolute*2 + 10 the previous band still applies, with all ten
			// marks red. One step higher lands here with floor 1, giving one pink mark.
			int floor = floored - (Globals.minspeedabsolute*2 + 10);
			
			for(int i = 0; i < SpeedMarksSprRend.Length; i++){
				if(floor > 0){
					floor--;
					ColorMark(i, pinkcolor);
				}
				else{
					ColorMark(i, redcolor);
				}
			}

		}
		else if(floored < (Globals.minspeedabsolute * 2) + 31){
			int floor = floored - (Globals.minspeedabsolute*2 + 20);
			
			for(int i = 0; i < SpeedMarksSprRend.Length; i++){
				if(floor > 0){
					floor--;
					ColorMark(i, purplecolor);
				}
				else{
					ColorMark(i, pinkcolor);
				}
			}
			
		}

	}
	
	void ColorMark(int num, Color somecolor){
		SpeedMarksSprRend[num].color = somecolor;
	}
}
