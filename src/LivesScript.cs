using UnityEngine;

/// <summary>
/// Shows one life icon per remaining life beyond the current one, each drawn as the chosen
/// character.
/// </summary>
public class LivesScript : MonoBehaviour {
	
	public Transform[] Lives = new Transform[9];
	
	void Start () {
		for(int i = 0; i < Lives.Length; i++){
			Lives[i].GetComponent<SimpleSpriteClass>().ChangeSpriteState(Globals.characternum);
			// With arcadelives 3, icons 0 and 1 show and the rest hide.
			if(i < Globals.arcadelives-1){
				Lives[i].renderer.enabled = true;
			}
			else{
				Lives[i].renderer.enabled = false;
			}
		}
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// Repeats the visibility pass after Globals.arcadelives changes.
	/// </summary>
	public void GetExtraLife(){
		for(int i = 0; i < Lives.Length; i++){
			if(i < Globals.arcadelives-1){
				Lives[i].renderer.enabled = true;
			}
			else{
				Lives[i].renderer.enabled = false;
			}
		}
	}
}
