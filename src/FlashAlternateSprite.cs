/*
 * Swaps a SpriteRenderer's sprite to AltSprite for FlashHoldTime seconds after ActivateEffect is
 * called, then restores the sprite captured at Start. Update runs a three-state machine: start
 * idles, flash swaps the sprite, and hold counts down and restores.
 */
using UnityEngine;

public class FlashAlternateSprite : MonoBehaviour {

	private SpriteRenderer thisSpriteRenderer;
	public Sprite AltSprite;
	private Sprite OriginalSprite;
	private effectstate state;
	
	public float FlashHoldTime = 0.1f;
	private float FlashHoldTimeOrig = 0.1f;
	
	// Use this for initialization
	void Start () {
		thisSpriteRenderer = GetComponent<SpriteRenderer>();
		OriginalSprite = GetComponent<SpriteRenderer>().sprite;
		
		// The inspector value is copied here so each countdown can put FlashHoldTime back once it
		// ends.
		FlashHoldTimeOrig = FlashHoldTime;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (state == effectstate.start) {
			
		}
		else if (state == effectstate.flash) { //kick off effect
			thisSpriteRenderer.sprite = AltSprite;
							
			state = effectstate.hold;
		}
		else if (state == effectstate.hold) {
			
			
			FlashHoldTime -= Time.deltaTime;
			if (FlashHoldTime <= 0.0f) {
				state = effectstate.start;
				
				thisSpriteRenderer.sprite = OriginalSprite;
				FlashHoldTime = FlashHoldTimeOrig;
			}
		}
	}
	
	public void ActivateEffect () {
		// A call during hold returns to flash, which re-applies AltSprite but keeps the hold time
		// already counted down.
		state = effectstate.flash;
	}
	
	enum effectstate {
		start,
		flash,
		hold
	}
}
