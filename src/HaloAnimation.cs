/*
 * Pulses a Light's range between its starting value and that value plus finalRange, at a rate set
 * by speed. With a starting range of 2 and finalRange 3, it swings between 2 and 5.
 */
using UnityEngine;

public class HaloAnimation : MonoBehaviour {

    Light halo;
    public float speed;
    public float finalRange;
    float initRange;

    void Start()
    {
        halo = GetComponent<Light>();
        initRange = halo.range;
    }

    void Update ()
    {
        halo.range = initRange + Mathf.PingPong(Time.time*speed, finalRange);
    }
}
