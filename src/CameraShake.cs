/*
 * Plays one short rotation shake on this transform each time the component is enabled, in four
 * legs that swing to one side, back, further to the other side and back, then disables itself so
 * that the next enable replays it.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
    Transform cam;

    private void Awake()
    {
        cam = transform;
    }
    private void OnEnable()
    {
        StartCoroutine(Shake());
    }

    IEnumerator Shake() {
        Vector3 initEuler = cam.localEulerAngles;
        // The swing tilts x by up to 2 either way at random and z by 2; y is untouched.
        Vector3 shake = new Vector3(Random.Range(-2f, 2f),0,2f);
        float i = 0;


        while (i < 1) {
            // At rate 50 this leg takes about 1/50 s; Lerp clamps i at 1, so each leg lands
            // exactly on its end rotation.
            i += Time.deltaTime * 50;
            cam.localEulerAngles = Vector3.Lerp(initEuler, initEuler + shake, i);
            yield return 0;
        }
        i = 0;

        while (i < 1)
        {
            i += Time.deltaTime * 30;
            cam.localEulerAngles = Vector3.Lerp(initEuler + shake, initEuler, i);
            yield return 0;
        }
        i = 0;

        while (i < 1)
        {
            i += Time.deltaTime * 20;
            cam.localEulerAngles = Vector3.Lerp(initEuler, initEuler - shake * 1.2f, i);
            yield return 0;
        }
        i = 0;

        while (i < 1)
        {
            i += Time.deltaTime * 20;
            cam.localEulerAngles = Vector3.Lerp(initEuler - shake * 1.2f, initEuler, i);
            yield return 0;
        }

        // The last leg ends on initEuler, so the rotation is restored before the component turns
        // itself off.
        this.enabled = false;
    }
}
