/*
 * Fades the attached UI image from its current colour to alphaColor over about one second, then
 * deactivates its object and sends START to the battle manager FSM. InitializeBattleSelectStrings
 * holds a name, a list of locale strings and a list of text components.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;

public class InitializeBattle : MonoBehaviour 
{
    BattleLoader initScript;

    Image image;

    public Color alphaColor;
    public Color blackColor;

    void Start()
    {
        initScript = (BattleLoader)FsmVariables.GlobalVariables.FindFsmObject("BattleLoader").Value;
        image = GetComponent<Image>();

        StartCoroutine(FadeIn(1.0f));
    }

    IEnumerator FadeIn(float time)
    {
        Color init = image.color;

        float i = 0.0f;
        float rate = 1 / time;

        // Color.Lerp clamps i at 1, so the colour reaches alphaColor exactly and the loop ends.
        while (image.color != alphaColor)
        {
            i += Time.deltaTime * rate;

            image.color = Color.Lerp(init, alphaColor, i);

            yield return 0;
        }

        gameObject.active = false;
        initScript.battleManagerFSM.Fsm.Event("START");
    }
}

[System.Serializable]
public class InitializeBattleSelectStrings
{
    public string name;

    public List<string> locale;

    public List<TMP_Text> textComponent;
}
