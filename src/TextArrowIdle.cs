/*
 * Bobs this object's local position between initPos and lastPos while it is enabled, starting a
 * fresh loop on each enable.
 */
using UnityEngine;
using System.Collections;

public class TextArrowIdle : MonoBehaviour {
    Transform aT;
    public Vector3 initPos = new Vector3(637f, 45, 0f);
    public Vector3 lastPos = new Vector3(637, 60, 0f);

    void Awake()
    {
        aT = transform;
    }

    void OnEnable()
    {
        StartCoroutine(Idle());
    }

    IEnumerator Idle()
    {
        float i = 0f;
        while (i < 1f)
        {
            // Each half takes about a third of a second, 20 frames at 60 fps; Lerp clamps
            // overshoot.
            i += Time.deltaTime * 3f;
            aT.localPosition = Vector3.Lerp(initPos, lastPos, i);
            yield return 0;
        }
        i = 0f;
        while (i < 1f)
        {
            i += Time.deltaTime * 3f;
            aT.localPosition = Vector3.Lerp(lastPos, initPos, i);
            yield return 0;
        }

        StartCoroutine(Idle());
    }
}
