/*
 * Loops a decorative turn of two cards for as long as the object is enabled. After the delay both
 * spin a full turn about y, showing a random skill image at the far side and the original sprite
 * on the way back. Each quarter turn takes 1/speed seconds. The shadow offsets slide across during
 * the first and third quarters, and one-second holds sit at the half turn and before each repeat.
 * Each round ends by starting the next round as a new coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CardRotations : MonoBehaviour
{
    Transform t1, t2;
    Vector3 initRot = Vector3.zero;
    public float speed;
    Shadow s1;
    Shadow s2;
    Sprite initSprite;
    GameDatabase dB;
    int skill1, skill2;


    private void Awake()
    {
        t1 = transform.GetChild(0);
        t2 = transform.GetChild(1);
        s1 = t1.GetChild(0).GetComponent<Shadow>();
        s2 = t2.GetChild(0).GetComponent<Shadow>();

        initRot = new Vector3(0, 0, 0);
        // The integer Random.Range excludes its upper bound, so skills 2 to 10 are picked.
        skill1 = Random.Range(2, 11);
        skill2 = Random.Range(2, 11);
        initSprite = s1.GetComponent<Image>().sprite;
    }

    private void Start()
    {
        // dB is first used after the first quarter turn, well after Start has run.
        dB = GameObject.FindWithTag("Database").GetComponent<GameDatabase>();

    } 

    void OnEnable ()
    {
        StartCoroutine(CardsRotation(1f));
    }

    IEnumerator CardsRotation(float delay)
    {

        if (delay != 0)
        {
            yield return new WaitForSeconds(delay);
        }

        float i = 0;

        while (i < 1)
        {
            i += Time.deltaTime * speed;

            t1.localEulerAngles = new Vector3(initRot.x, Mathf.Lerp(0, 90, i), initRot.z);
            t2.localEulerAngles = new Vector3(initRot.x, Mathf.Lerp(0, 90, i), initRot.z);
            // The shadow offset slides from -8 to 8 as the card turns, while its y offset stays at
            // -4.
            s1.effectDistance = new Vector2(Mathf.Lerp(-8, 8, i), -4);
            s2.effectDistance = new Vector2(Mathf.Lerp(-8, 8, i), -4);


            yield return 0;
        }

        // Images swap at 90, when the cards are edge-on, so the change is hidden.
        s1.GetComponent<Image>().sprite = dB.skills[skill1].skillImage;
        s2.GetComponent<Image>().sprite = dB.skills[skill2].skillImage;
        i = 0;

        while (i < 1)
        {
            i += Time.deltaTime * speed;

            t1.localEulerAngles = new Vector3(initRot.x, Mathf.Lerp(90, 180, i), initRot.z);
            t2.localEulerAngles = new Vector3(initRot.x, Mathf.Lerp(90, 180, i), initRot.z);

            yield return 0;
        }

        yield return new WaitForSeconds(1f);
        i = 0;

        while (i < 1)
        {
            i += Time.deltaTime * speed;

            t1.localEulerAngles = new Vector3(initRot.x, Mathf.Lerp(180, 270, i), initRot.z);
            t2.localEulerAngles = new Vector3(initRot.x, Mathf.Lerp(180, 270, i), initRot.z);
            s1.effectDistance = new Vector2(Mathf.Lerp(8, -8, i), -4);
            s2.effectDistance = new Vector2(Mathf.Lerp(8, -8, i), -4);

            yield return 0;
        }

        // At 270 the cards are edge-on again and take back the sprite read in Awake.
        s1.GetComponent<Image>().sprite = initSprite;
        s2.GetComponent<Image>().sprite = initSprite;
        i = 0;

        while (i < 1)
        {
            i += Time.deltaTime * speed;

            t1.localEulerAngles = new Vector3(initRot.x, Mathf.Lerp(270, 360, i), initRot.z);
            t2.localEulerAngles = new Vector3(initRot.x, Mathf.Lerp(270, 360, i), initRot.z);

            yield return 0;
        }

        t1.localEulerAngles = initRot;
        t2.localEulerAngles = initRot;
        // New skills are drawn for the next round.
        skill1 = Random.Range(2, 11);
        skill2 = Random.Range(2, 11);
        yield return new WaitForSeconds(1f);
        // Delay 0 starts the next round right after this one-second wait.
        StartCoroutine(CardsRotation(0));
        yield break;
    } 
}
