/*
 * Bobs the object from its starting local position down to y = -360 and back, in a loop that
 * restarts each time the object is enabled.
 */
using System.Collections;
using UnityEngine;

public class ArrowIdle : MonoBehaviour
{
    private Vector3 initPos, endPos;

    void Awake()
    {
        initPos = transform.localPosition;
        // Only y changes; x and z keep their starting values.
        endPos = new Vector3(transform.localPosition.x, -360.0f, transform.localPosition.z);
    }

    void OnEnable()
    {
        StartCoroutine(CursorIdle());
    }

    IEnumerator CursorIdle()
    {
        float i = 0.0f;
        while (transform.localPosition != endPos)
        {
            // At 2.75 per second each leg takes about 0.36 s; Lerp clamps at 1, so the position
            // lands exactly on the target and the loop ends.
            i += Time.deltaTime * 2.75f;
            transform.localPosition = Vector3.Lerp(initPos, endPos, i);
            yield return 0;
        }
        i = 0.0f;
        while (transform.localPosition != initPos)
        {
            i += Time.deltaTime * 2.75f;
            transform.localPosition = Vector3.Lerp(endPos, initPos, i);
            yield return 0;
        }
        // A fresh coroutine starts the next cycle.
        StartCoroutine(CursorIdle());
    }
}
