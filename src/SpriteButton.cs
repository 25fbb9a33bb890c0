/*
 * Turns a sprite into a button driven by Unity's mouse events: each enabled Update shows the
 * clicked sprite at scale 1 while pressed, the hover sprite at hoverScale while the pointer is
 * over it, and the normal sprite at scale 1 otherwise. Releasing while still over it, when
 * enabled, sends "SpriteButtonClicked" with this GameObject to sendMessageObject.
 */
using UnityEngine;

public class SpriteButton : MonoBehaviour {

    public Sprite normal;
    public Sprite hover;
    public Sprite clicked;
    public GameObject sendMessageObject;

    Vector3 scale;

    SpriteRenderer spriteRenderer;

    bool over = false;
    bool pressed = false;
    bool isClicked = false;

    public bool enabled = true;

    public float hoverScale = 1.0f;

    void Start(){
        spriteRenderer = this.GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = normal;
    }

    void OnMouseEnter(){    
        over = true;
    }

    void OnMouseExit(){
        over = false;
    }
        
    void OnMouseDown(){
        pressed = true;
    }


    void OnMouseUp(){
        if(over && enabled)
            sendMessageObject.SendMessage("SpriteButtonClicked", gameObject);
        pressed = false;
    }

    void Update(){
        if(enabled){
        if(pressed){
            // A missing clicked or hover sprite leaves the last sprite in place, while the scale
            // still changes.
            if(clicked)
                spriteRenderer.sprite = clicked;
            scale.x = scale.y = scale.z = 1f;
        } else if(over){
            if(hover)
                spriteRenderer.sprite = hover;
                scale.x = scale.y = scale.z = hoverScale;
        } else {
            spriteRenderer.sprite = normal;
            scale.x = scale.y = scale.z = 1;
        }
        spriteRenderer.transform.localScale = scale;
        }
    }
}
