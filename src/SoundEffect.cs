/*
 * Holds a single AudioSource reference and has no behavior of its own.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour {

    public AudioSource se;
}
