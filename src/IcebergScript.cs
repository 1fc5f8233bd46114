/*
 * Picks how one obstacle looks, either as one of its own sprites or as the separate dalmation
 * object. ChangeSpriteState switches which of the two renders. icebergwidth then reports the width
 * of whichever one is visible.
 */
using UnityEngine;

public class IcebergScript : MonoBehaviour {
	
	private SpriteRenderer thisSpriteRenderer;
	private Animator animator;
	
	public Sprite sprite0;
	public Sprite sprite1;
	public Sprite sprite2;
	public Sprite sprite3;
	public Sprite sprite4;
	public Sprite sprite5;
	
	public Transform dalmation;
	public bool isDalamation;
	public bool alerteagle;
	
	private int state;
	 private float iceypos = -3.5f;
	 private float dalamationypos = -2.8f;
	
	void Start () {
		thisSpriteRenderer = (SpriteRenderer) GetComponent(typeof(SpriteRenderer));
		animator = (Animator) GetComponent(typeof(Animator));
	}
	
	void Update () {
		
	}
	
	public void PickRandomState(){
		// Random.Range with int bounds excludes the upper bound, so this gives 0 to 3; states 4
		// and 5 come only through SetState.
		state = Random.Range(0,4);
		ChangeSpriteState(state);
	}
	
	public void SetState(int s){
		state = s;
		ChangeSpriteState(state);
	}
	
	/// <summary>
	/// The parameter hides the state field, so this method reads only its argument. It first shows
	/// this sprite and hides the dalmation. If the chosen sprite is null, the previous sprite
	/// stays.
	/// </summary>
	public void ChangeSpriteState(int state){
		thisSpriteRenderer.enabled = true;
		dalmation.renderer.enabled = false;
		isDalamation = false;
		if(state == 0){
			if(sprite0 != null){
				thisSpriteRenderer.sprite = sprite0;
			}
		}
		
		else if(state == 1){
			if(sprite1 != null){
				thisSpriteRenderer.sprite = sprite1;
			}		
		}

		else if(state == 2){
			if(sprite2 != null){
				thisSpriteRenderer.sprite = sprite2;
			}
		}
		
		else if(state == 3){
			// State 3 swaps in the dalmation and sets alerteagle, which nothing here clears again.
			thisSpriteRenderer.enabled = false;
			dalmation.renderer.enabled = true;
			isDalamation = true;
			alerteagle = true;
		}
		
		else if(state == 4){
			if(sprite4 != null){
				thisSpriteRenderer.sprite = sprite4;
			}		
		}
		
		else if(state == 5){
			if(sprite5 != null){
				thisSpriteRenderer.sprite = sprite5;
			}		
		}
	}
	
	public float icebergwidth(){
		// This reads the state field, so it matches the last PickRandomState or SetState call.
		if(state == 3){
			return dalmation.renderer.bounds.size.x;
		}
		return renderer.bounds.size.x;
	}
}
