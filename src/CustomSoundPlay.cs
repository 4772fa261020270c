/*
 * Plays a clip by cloning the camera's SoundEffect audio source under the camera. It can play on
 * enable and can pick a random pitch between low and high.
 */
using UnityEngine;

public class CustomSoundPlay : MonoBehaviour {

	public AudioClip sound;
	SoundEffect sE;
	public bool auto;
	public bool randomPitch;
	public float low;
	public float high;

	/// <summary>
	/// Awake runs before OnEnable, so sE is already set when auto plays a sound here.
	/// </summary>
	void OnEnable(){
		if (auto) {
			PlaySound ();
		}
	}

	void Awake () {
		sE = Camera.main.GetComponent<SoundEffect>();
	}

	public void PlaySound(){
		AudioSource customSound = Instantiate(sE.se, Camera.main.transform, false);
		customSound.clip = sound;

		if(randomPitch){
			customSound.pitch = Random.Range(low,high);
		}
			
		customSound.enabled = true;	
	}

}
