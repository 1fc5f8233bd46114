/*
 * Drives the boat sprite during an arcade race and alternates its talking animation and speech
 * bubble. In arcade mode the boat's x follows the fraction of distance run, reaching x -5 and
 * flagging the level over once that fraction passes 1. In the leaving state it carries itself and
 * the player right at 8 units/s, plays the end sound once past x 7 and queues the story scene past
 * x 20. In any mode, while playing, a timer toggles the speech between hidden and shown.
 */
using UnityEngine;

public class WashingtonBoat : MonoBehaviour {
    public Transform player;
    
    public Transform talkbubble;
    public TextMesh talktext;
    private bool showtext;

    public AudioClip levelendsound;

    float waittimer = 3.0f;

    private Animator animator;
    bool endlevelplayed;

	float initialx = 3.4f;
	float finalx = -5.0f;
    // Use this for initialization
    void Start () {
        // The editor position replaces the field default, so the drive starts wherever the boat is
        // placed.
        initialx = transform.localPosition.x;
        animator = GetComponent<Animator>();
    }
    
    // Update is called once per frame
    void Update () {
        if(Globals.GameMode == Globals.gamemode.arcade){
            if(Globals.GameState == Globals.gamestate.playing){
                float percent = Globals.distanceran / Globals.arcadetotaldistance;
                if(percent > 1.0f){
                    transform.localPosition = new Vector3(finalx, transform.localPosition.y, transform.localPosition.z);
                    Globals.GameState = Globals.gamestate.levelover;
                }else{
                    // 8.4 is the gap between the default 3.4 and finalx -5; at 50% distance the
                    // boat moves 4.2 left, so from a start of 3.4 it reaches -0.8.
                    float distancetodrive = 8.4f * percent;
                    float newx = initialx - distancetodrive;
                    transform.localPosition = new Vector3(newx, transform.localPosition.y, transform.localPosition.z);
                }
            }else if(Globals.GameState == Globals.gamestate.levelover){
                //do nothing
            }else if(Globals.GameState == Globals.gamestate.leveloverleaving){
                float newx = transform.localPosition.x + (Time.deltaTime * 8.0f);
                transform.localPosition = new Vector3(newx, transform.localPosition.y, transform.localPosition.z);
                newx = player.localPosition.x + (Time.deltaTime * 8.0f);
                player.localPosition = new Vector3(newx, player.localPosition.y, player.localPosition.z);
                if(transform.localPosition.x > 7.0f && !endlevelplayed){
                    if(Globals.audioOn){
                        AudioSource.PlayClipAtPoint(levelendsound, transform.position);
                    }
                    endlevelplayed = true;
                }
                if(transform.localPosition.x > 20.0f){
                    Globals.LevelToLoad = "storyscene";
                    Globals.GameState = Globals.gamestate.prefadeout;
                }
            }
        }
        
        // Level-over and leaving states skip the talk timer, so whatever bubble is showing stays
        // as it is.
        if(Globals.GameState != Globals.gamestate.playing){
            return;
        }
        if(waittimer > 0.0f){
            waittimer -= Time.deltaTime;
            if(waittimer <= 0.0f){
                // showtext starts false, so the first expiry after 3 s hides the bubble and waits
                // 3–5 s; the next expiry shows text, which re-arms 3 s, and the cycle repeats.
                if(showtext){
                    ShowText();
                }else{
                    HideText();
                    waittimer = Random.Range(3.0f, 5.0f);
                }
                showtext = !showtext;
            }
        }
    }
    
    void HideText(){
        animator.Play("boat", 0, 0.0f);
        GetComponent<HUDtalk>().HideTalkBubbleTextWindow();
    }
    
    void ShowText(){
        animator.Play("boattalking", 0, 0.0f);
        // Each 1-wide band of the 0–15 roll picks one line, for example 7.3 falls under 8; a roll
        // of exactly 15 reaches the last branch.
        float ran = Random.Range(0, 15.0f);
        string text;
        if(ran < 1.0f){
            text = "Great Scott! Hurry!";
        }else if(ran < 2.0f){
            text = "A patriotic sturgeon!";
        }else if(ran < 3.0f){
            text = "Liberty and justice!";
        }else if(ran < 4.0f){
            text = "For America!";
        }else if(ran < 5.0f){
            text = "Victory will soon be ours!";
        }else if(ran < 6.0f){
            text = "I MUST have the wig!";
        }else if(ran < 7.0f){
            text = "Independence will be ours!";
        }else if(ran < 8.0f){
            text = "Faster, my friend!";
        }else if(ran < 9.0f){
            text = "I'm counting on you!";
        }else if(ran < 10.0f){
            text = "Careful with the wig!";
        }else if(ran < 11.0f){
            text = "Without the wig, I'm nothing!";
        }else if(ran < 12.0f){
            text = "Soar with the eagle!";
        }else if(ran < 13.0f){
            text = "This land is ours!";
        }else if(ran < 14.0f){
            text = "The wig is the key!";
        }else{
            text = "Our moment is nearly at hand!";
        }
        
        talktext.text = text;
        waittimer = 3.0f;
        GetComponent<HUDtalk>().ShowTalkBubbleTextWindow(text);
    }
}
