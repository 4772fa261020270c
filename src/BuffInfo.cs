using UnityEngine;
using TMPro;

//This script passes the variables so that buff/debuff duration, buff/debuff power and buff/debuff information can be loaded on the management script, instead of having the loader to handle all this

public class BuffInfo : MonoBehaviour{

    //The buff, note that even if it's a debuff it still will be binded to the correct references on the worst case scenario of the buffs reaching a player
    public int buff;

    //And then the power the buffed character has, be it regen, command point delay or damage buff and hit counter. This damage is either lower or higher than 0 so the reference will be to the correct buff, don't worry
    public int buffPower;

    //And probably the most important of the script, the loader
    public BattleLoader initScript;

    //Finally the duration on each buff, at first this wouldn't be a public variable but it was assigned by a field in the code, there's an error with parent changing index when the buff duration changes so this had to be changed (more info on the BattleLoader script)
    public int duration;


    //Finding loader on Awake
    private void Awake()
    {

        // An object tagged Loader, with a BattleLoader on it, must exist when Awake runs, or this
        // throws.
        initScript = GameObject.FindWithTag("Loader").GetComponent<BattleLoader>();

    }

    //Getting all variables and sending them to open buff window
    public void OpenBuffInfo()
    {
        //The duration is on the first child on the GameObject as TMP_Text
        duration = int.Parse(transform.GetChild(0).GetComponent<TMP_Text>().text);


        //And we start the information window
        initScript.OpenBuffInfo(buff, buffPower, duration);
    }
}
