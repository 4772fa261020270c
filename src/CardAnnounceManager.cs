/*
 * Animates an announcement card built from two images, the critical image on child 0 and the card
 * image on child 1. On enable both fade in while the object pops from zero to 1.2 scale, then
 * settles to 1. CardAnnounced runs the exit: both images fade out while the object grows toward
 * 1.5 scale. It then deactivates itself, and also its parent once no sibling under that parent is
 * still active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CardAnnounceManager : MonoBehaviour
{
    Image cardImage;
    Vector3 endScale = Vector3.zero;
    Image criticalImage;
    Color32 fullColor, alpha;
    Transform thisT;

    private void Awake()
    {
        thisT = transform;
        cardImage = transform.GetChild(1).GetComponent<Image>();
        fullColor = new Color32(255, 255, 255, 255);
        alpha = new Color32(255, 255, 255, 0);
        criticalImage = transform.GetChild(0).GetComponent<Image>();
        endScale = new Vector3(1.5f, 1.5f, 1.5f);
    }
    void OnEnable()
    {
        StartCoroutine(AnnounceAppear(0.1f));
    }

    public IEnumerator CardAnnounced(float time)
    {
        Vector3 initScale = thisT.localScale;
        float i = 0;
        float rate = 1 / time;

        // Exact equality ends the loop because Color.Lerp clamps i to 1, so the colour lands on
        // alpha once i passes 1; with time 0.1 this takes about 0.1 s.
        while (cardImage.color != alpha)
        {
            i += Time.deltaTime * rate;
            cardImage.color = Color.Lerp(fullColor, alpha, i);
            criticalImage.color = Color.Lerp(fullColor, alpha, i);
            thisT.localScale = Vector3.Lerp(initScale, endScale, i);
            yield return 0;
        }
        // Deactivating first keeps this object out of the sibling count below.
        gameObject.active = false;

        int activeGO = 0;
        for (int a=0; a<thisT.parent.childCount; a++) {
            if (thisT.parent.transform.GetChild(a).gameObject.active) {
                activeGO++;
            }
        }
        // The parent is hidden only when this was the last active announcement under it.
        if (activeGO == 0) {
            thisT.parent.gameObject.active = false;
        }
    }

    public IEnumerator AnnounceAppear(float time)
    {
        Vector3 initScale = Vector3.zero;
        Vector3 popScale = Vector3.one * 1.2f;
        Vector3 normalScale = Vector3.one;
        float i = 0;
        float rate = 1/time;

        // Both stages use the same rate, so with time 0.1 the pop and the settle each take about
        // 0.1 s.
        while (thisT.localScale != popScale)
        {
            i += Time.deltaTime * rate;
            cardImage.color = Color.Lerp(alpha, fullColor, i);
            criticalImage.color = Color.Lerp(alpha, fullColor, i);
            thisT.localScale = Vector3.Lerp(initScale, popScale, i);
            yield return 0;
        }

        i = 0;

        while (thisT.localScale != normalScale)
        {
            i += Time.deltaTime * rate;
            thisT.localScale = Vector3.Lerp(popScale, normalScale, i);
            yield return 0;
        }
    }
}
