using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//One of my favorite scripts in Nainica, when it's pressed it shrinks a little bit and when released it comes back to its original size (beware of what calls this function or you'll probably lose control over the play state (unlocked and locked states)

public class ButtonAnim : MonoBehaviour{

    private Transform button;
    private Image bImage;
    private Shadow shadow;
    private Vector3 initScale = new Vector3(0,0,0);
    private Vector3 pressScale = new Vector3(0,0,0);

    public bool locked;

    public AudioClip press;
    public AudioClip release;
    private SoundEffect sE;

    private void Awake(){
        button = transform;

        // This is only a starting value. PressButton reads the scale again on a press that finds
        // the button released.
        initScale = button.localScale;

        bImage = GetComponent<Image>();

        shadow = GetComponent<Shadow>();

        sE = Camera.main.GetComponent<SoundEffect>();
    }

    public void PressButton(){
        // A locked button plays no sound and does not change scale or shadow.
        if(locked == false){

            if(press != null){
                AudioSource se2 = Instantiate(sE.se, Camera.main.transform, false);

                se2.clip = press;

                se2.enabled = true;
            }

        // The current scale is taken as the base unless the button is still pressed, so a second
        // press before the release keeps 0.95 and the release returns to 1.
        if (button.localScale != initScale - pressScale) initScale = button.localScale;
        
        //Press Scale is 5%
        pressScale = initScale * 0.05f;


        // For example, a scale of 1 becomes 0.95.
        button.localScale = initScale - pressScale;

        if(shadow){
            shadow.enabled = false;
            
        }

        }
    }

    public void ReleaseButton(){
        if(locked == false){
                if(release != null){
                AudioSource se2 = Instantiate(sE.se, Camera.main.transform, false);

                se2.clip = release;

                se2.enabled = true;
            }
            button.localScale = initScale;

            if(shadow){
                shadow.enabled = true;
                
            }
        }
    }

    public void PressAndRelease(){
        // The button is held pressed for 0.1 seconds before it is released.
        StartCoroutine(PressWaitAndRelease(0.1f));
    }

    //And this is a function used on GUI (not a fan anymore) where I can define the amount of time tha between the press and release of a button (which had so been useful)
    IEnumerator PressWaitAndRelease(float delay){
        PressButton();
        // With a delay of 0, the release happens in the same frame as the press.
        if(delay != 0){
            yield return new WaitForSeconds(delay);
        }

        ReleaseButton();
    }
}
