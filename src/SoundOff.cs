/*
 * Holds the mute and sound sprites and has no behavior of its own.
 */
using UnityEngine;

public class SoundOff : MonoBehaviour {

	public Sprite muteSound, sound;
}
