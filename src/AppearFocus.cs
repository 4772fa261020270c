/*
 * Each time the object is enabled, fades the attached Image from transparent white to opaque
 * white.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class AppearFocus : MonoBehaviour 
{
    private Image crit;
    private Color alpha = new Color(1f, 1f, 1f, 0);
    private Color full = new Color(1f, 1f, 1f, 1f);

    void Awake()
    {
        crit = GetComponent<Image>();
    }

    void OnEnable()
    {
        crit.color = alpha;
        StartCoroutine(Appear());
    }

    IEnumerator Appear()
    {
        float i = 0f;
        // Color.Lerp clamps i at 1, so the color becomes exactly full and the loop ends after
        // about 0.2 seconds.
        while (crit.color != full)
        {
            i += (Time.deltaTime * 5f);
            crit.color = Color.Lerp(alpha, full, i);
            yield return null;
        }
    }
}
