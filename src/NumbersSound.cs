/*
 * Plays the heal clip by cloning the SoundEffect component's AudioSource template under the main
 * camera, setting the clip and enabling the clone.
 */
using UnityEngine;

public class NumbersSound : MonoBehaviour {

	#region Variables
	public AudioClip healSound;

	SoundEffect sE;
	#endregion Variables

	private void Awake () {
		sE = Camera.main.GetComponent<SoundEffect>();
	}

	public void PlayHealDoT() {
		AudioSource auSou = Instantiate(sE.se, Camera.main.transform, false);
		auSou.clip = healSound;
		auSou.enabled = true;
	}
}
