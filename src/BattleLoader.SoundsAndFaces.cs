using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Audio;
using HutongGames.PlayMaker;


//This script handles most of what happens in the Battle scene, from loading everything that should appear in the scene to dealing with reactions to the player's button presses. Events on the loader's playmaker graph is also what should work as a way for the player to communicate to the loader that something must happen or vice-versa.

public partial class BattleLoader : MonoBehaviour{

    //Just the tuto string struct
    [System.Serializable]
    public class TutoStrings{
        public string name;
        [TextArea]
        public string[] tutoStrings;
        public bool noArrow;
        public string coToActive;
    }

    //This function is used to cut the game music, it basically changes the volume to either 0 or -80 dB
    public void xMuteBGM(bool muted){

        // Passing false sets the music group to 0 dB and hides the first child of bgm. Passing
        // true drops it to -80 dB and shows that child, so the child is visible only while the
        // music is muted.
        if(muted == false){
            bgm.transform.GetChild(0).gameObject.SetActive(false);
            betweenScenes.BGMmixer.SetFloat("musicVolume", 0);
        }else{
            bgm.transform.GetChild(0).gameObject.SetActive(true);
            betweenScenes.BGMmixer.SetFloat("musicVolume", -80);
        }
    }

    //I'll just leave these function description for an example of what all of them have in common
    public void PlayDashSound(){
        //So basically I instantiate, setting its parent to the be a direct child of the Main Camera

        //I think that's actually not really necessary...
        //Anyway, I also set it to position 0, so that if the camera changes position, the SFX will always sound that it came from the camera

        AudioSource cdp = Instantiate(sE.se, Camera.main.transform, false);

        //I do this to the clip is what I need (this is the case of the dashSound for example)
        cdp.clip = dashSound;

        //And while I don't set the audioSource prefab insed sE to be on before it can appear on hierarchy
        //the clone has to be turned enabled
        //For some reason it also makes the sound play on time in the mobile platforms, when you had to wait ~2 seconds for the sound to start
        //(which was so annoying when playing the game to find the platform bugs)

        cdp.enabled = true;

        //I think that's about this can be a mobile exclusive, it doesn't work on the webgl builds as good
        //it just doens't make anything bad happen, but unlike what happens on the mobile, the sound plays late
        //so no big deal for the WebGL version

    }

    //The same as the above, but with the card flip sound
    public void PlayVoltearCarta(){

        // Each call clones the sE.se AudioSource under the main camera with local position zero,
        // so the sound follows the camera.
        AudioSource cdp = Instantiate(sE.se, Camera.main.transform, false);

        cdp.clip = volteoSound;

        // The clone is enabled only after the clip is set, so it starts with the right clip.
        cdp.enabled = true;

    }

    //This one is a bit different since when we discard a card, to change the sound effect every time and
    //give it more life, I random pitch as well
    public void PlayDiscardCard(){

        AudioSource cdp = Instantiate(sE.se, Camera.main.transform, false);

        cdp.clip = discardCardSound;

        // The pitch is picked anew for every discard, between 0.8 and 1.2, which is up to 20%
        // lower or higher.
        cdp.pitch = Random.Range(0.8f, 1.2f);

        cdp.enabled = true;
    }


    //This function is used to random pitch the sound of an attack or if it's consumables or burn it just uses the passed
    //sound as the effect instead

    //The randomPitch parameter is used when we are to play the sound more than once consequently
    public void PlayHitSound(AudioClip sound, bool randomPitch){

        AudioSource cdp = Instantiate(sE.se, Camera.main.transform, false);        

        cdp.clip = sound;

        // With false the clip plays at the prefab's own pitch. Burn and consumable sounds are
        // meant to keep that pitch.
        if(randomPitch == true){
            cdp.pitch = Random.Range(0.8f, 1.2f);

        }

        cdp.enabled = true;
 
    }


    //To make the visual effect of poison where the player's face changes, by changing the material's texture offset
    public void NormalFace(){
        // Only the first child tagged armorTag is changed. If no child has that tag, the face
        // stays as it is.
        for(int i = 0; i < playerAnimator.transform.childCount; i++){
            if(playerAnimator.transform.GetChild(i).tag == armorTag){
                // Reading materials gives this renderer its own material instances, so the offset
                // of (0, 0.2) on _BaseTex shifts only this model's face area.
                playerAnimator.transform.GetChild(i).GetComponent<Renderer>().materials[0].SetTextureOffset("_BaseTex", new Vector2(0,0.2f));
                break;
                //This wouldn't work if the face wasn't made on the first material
            }
        }
    }


    //Same as the above
    public void RecoverHappyFace(){
        for(int i = 0; i < playerAnimator.transform.childCount; i++){
            if(playerAnimator.transform.GetChild(i).tag == armorTag){
                // An offset of (0, 0) puts the texture back where it started, which undoes
                // NormalFace.
                playerAnimator.transform.GetChild(i).GetComponent<Renderer>().materials[0].SetTextureOffset("_BaseTex", new Vector2(0,0f));
                break;
            }
        }
    }

}
