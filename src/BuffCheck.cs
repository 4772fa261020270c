using UnityEngine;

//This script checks that if there are no buffs no box is shown (though this is still a prototype where box is not really necessary), and is used in the battles from all game versions

public class BuffCheck : MonoBehaviour{

    private Transform buffT;
    private GameObject buffGO;

    private Transform debuffT;
    private GameObject debuffGO;

    private void Awake(){

        //We set the buff and debuff for the player on awake, buff being on the left and debuff on the right
        buffT = transform.GetChild(0).transform;
        // The object needs at least two children: index 0 holds the buffs and index 1 holds the
        // debuffs.
        debuffT = transform.GetChild(1).transform;

        //We get the game object is the box (in the case of the game it's actually circle though)
        buffGO = buffT.gameObject;
        // Each marker is the container itself. Turning it off does not change its childCount, so
        // it turns back on as soon as a child is added.
        debuffGO = debuffT.gameObject;


    }

    //So on Update, on a perfect world we would use OnChildRemoved (or something) to set those booleans, and on startup set them accordingly. But in Nainica there's no addition or removal based on how many effects we have
    private void Update(){
        //We turn on an off depending on if there are children on the transform or not
        if(buffT.childCount == 0){
            // This is checked every frame, so a marker follows its child count without anyone
            // telling it.
            buffGO.SetActive(false);
        }else{
            buffGO.SetActive(true);
        }

        if(debuffT.childCount == 0){
            debuffGO.SetActive(false);
        }else{
            debuffGO.SetActive(true);
        }


    }
}
