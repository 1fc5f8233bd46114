/*
 * Swaps the SpriteRenderer's sprite by index. ChangeSpriteState maps 0 to 15 onto the sprite0 to
 * sprite15 slots. An index outside that range, or a slot left null, leaves the current sprite
 * unchanged. Other code chooses the index; this class only looks it up.
 */
using UnityEngine;

public class SimpleSpriteClass : MonoBehaviour {

    private SpriteRenderer thisSpriteRenderer;

    private Texture2D texture0;
    private Texture2D texture1;
    private Texture2D texture2;
    private Texture2D texture3;
    private Texture2D texture4;

    // Use this for initialization
    void Start()
    {
        // Cached here, though ChangeSpriteState fetches the component again on each call.
        thisSpriteRenderer = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// These public slots are assigned outside the code. Their numbers match the indexes
    /// ChangeSpriteState accepts, and any of them may be left empty.
    /// </summary>
    public Sprite sprite0;
    public Sprite sprite1;
    public Sprite sprite2;
    public Sprite sprite3;
    public Sprite sprite4;
    public Sprite sprite5;
    public Sprite sprite6;
    public Sprite sprite7;
    public Sprite sprite8;
    public Sprite sprite9;
    public Sprite sprite10;
    public Sprite sprite11;
    public Sprite sprite12;
    public Sprite sprite13;
    public Sprite sprite14;
    public Sprite sprite15;

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Picks the slot through a chain of equality checks. Negative numbers and values above 15
    /// match no branch and change nothing.
    /// </summary>
    public void ChangeSpriteState(int state)
    {
        // Fetched on every call, so the method works even if it runs before Start.
        thisSpriteRenderer = GetComponent<SpriteRenderer>();
        if(state == 0)
        {
            // A null slot is skipped, so the sprite already shown stays.
            if(sprite0 != null)
            {
                thisSpriteRenderer.sprite = sprite0;
            }
        }
        else if(state == 1)
        {
            if(sprite1 != null)
            {
                thisSpriteRenderer.sprite = sprite1;
            }
        }
        else if(state == 2)
        {
            if(sprite2 != null)
            {
                thisSpriteRenderer.sprite = sprite2;
            }
        }
        else if (state == 3)
        {
            if (sprite3 != null)
            {
                thisSpriteRenderer.sprite = sprite3;
            }
        }
        else if (state == 4)
        {
            if (sprite4 != null)
            {
                thisSpriteRenderer.sprite = sprite4;
            }
        }
        else if (state == 5)
        {
            if (sprite5 != null)
            {
                thisSpriteRenderer.sprite = sprite5;
            }
        }
        else if (state == 6)
        {
            if (sprite6 != null)
            {
                thisSpriteRenderer.sprite = sprite6;
            }
        }
        else if (state == 7)
        {
            if (sprite7 != null)
            {
                thisSpriteRenderer.sprite = sprite7;
            }
        }
        else if (state == 8)
        {
            if (sprite8 != null)
            {
                thisSpriteRenderer.sprite = sprite8;
            }
        }
        else if (state == 9)
        {
            if (sprite9 != null)
            {
                thisSpriteRenderer.sprite = sprite9;
            }
        }
        else if (state == 10)
        {
            if (sprite10 != null)
            {
                thisSpriteRenderer.sprite = sprite10;
            }
        }
        else if (state == 11)
        {
            if (sprite11 != null)
            {
                thisSpriteRenderer.sprite = sprite11;
            }
        }
        else if (state == 12)
        {
            if (sprite12 != null)
            {
                thisSpriteRenderer.sprite = sprite12;
            }
        }
        else if (state == 13)
        {
            if (sprite13!= null)
            {
                thisSpriteRenderer.sprite = sprite13;
            }
        }
        else if (state == 14)
        {
            if (sprite14 != null)
            {
                thisSpriteRenderer.sprite = sprite14;
            }
        }
        else if (state == 15)
        {
            if (sprite15 != null)
            {
                thisSpriteRenderer.sprite = sprite15;
            }
        }
    }
}
