/*
 * Drives a card's highlight frame. Every frame it pulses the scale between the rest scale and 5%
 * larger, and two coroutines fade it. Selected grows the frame to double width and height while
 * fading it out, then hides it. Appear fades it back up to initialColor. The two share allowLerp
 * as a token: each sets its own value on start and loops only while the value is still its own, so
 * starting one cuts the other short.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine.UI;

public class CardHighlight : MonoBehaviour
{
    BattleLoader initScript;
    Image highlight;
    public Color32 alphaColor = new Color32(0, 0, 0, 0);
    public Color32 initialColor;
    Vector3 initialScale = new Vector3(0, 0, 0);
    Vector3 endScale = new Vector3(0, 0, 0);
    Vector3 blinkScale = new Vector3(0, 0, 0);
    int allowLerp;
    public float time;
    public float moveSpeed = 1.5f;
    public float comboSpeed = 1;

    private void Awake()
    {
        initScript = (BattleLoader)FsmVariables.GlobalVariables.FindFsmObject("BattleLoader").Value;
        highlight = GetComponent<Image>();
        // alphaColor keeps initialColor's hue with zero alpha, so the fades change only
        // transparency.
        alphaColor = new Color32(initialColor.r, initialColor.g, initialColor.b, 0);
        initialScale = transform.localScale;
        endScale = new Vector3(transform.localScale.x*2, transform.localScale.y*2, transform.localScale.z);
        blinkScale = new Vector3(transform.localScale.x * 1.05f, transform.localScale.y * 1.05f, transform.localScale.z);
    }

    private void OnDisable()
    {
        // Clears both colours to transparent black and comboSpeed to 1, so a later Appear fades to
        // nothing until initialColor is set again.
        initialColor = new Color32(0, 0, 0, 0);
        highlight.color = new Color32(0, 0, 0, 0);
        alphaColor = new Color32(initialColor.r, initialColor.g, initialColor.b, 0);
        comboSpeed = 1;
    }

    private void Update()
    {
        time += Time.deltaTime; //Tiempo de la jugada
        // PingPong runs 0 to 1 and back; with moveSpeed 1.5 and comboSpeed 1, one way takes about
        // 0.67 s.
        transform.localScale = Vector3.Lerp(initialScale, blinkScale, Mathf.PingPong(time * moveSpeed*comboSpeed, 1)); //Efecto de escala de la señal
    }

    public IEnumerator Selected(float time) //Se llama al seleccionarse la carta
    {
        allowLerp = 0;
        transform.localScale = initialScale;
        float i = 0;
        float rate = 1 / time;

        while (i < 1 && allowLerp == 0)
        {
            i += Time.deltaTime * rate;
            // Lerping from the current value with a rising i eases out and lands on the target
            // once i reaches 1.
            transform.localScale = Vector3.Lerp(transform.localScale, endScale, i);
            highlight.color = Color.Lerp(highlight.color, alphaColor, i);
            yield return 0;
        }
        // An Appear started meanwhile keeps the highlight on.
        if (allowLerp != 0) yield break;

        gameObject.active = false;
        // Rest scale and colour are restored while hidden, so the next activation starts from
        // them.
        transform.localScale = initialScale;
        highlight.color = initialColor;
    }

    public IEnumerator Appear(float time) //Se llama al iniciarse el combo y al empezar una nueva jugada
    {
        allowLerp = 1;

        highlight.color = alphaColor;
        float i = 0;
        float rate = 1 / time;

        while (i<1 && allowLerp ==1)
        {
            i += Time.deltaTime * rate;
            // Like Selected, this eases from the current colour and stops early if Selected takes
            // over the token.
            highlight.color = Color.Lerp(highlight.color, initialColor, i);
            yield return 0;
        }
        yield break;
    }
}
