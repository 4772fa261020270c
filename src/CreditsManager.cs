/*
 * Plays the credits scene: it localizes texts, fades in from black, scrolls the credits, fades the
 * music in and then out, fades back to black and loads the next scene. The CreditsRoll coroutine
 * sets this order, since it waits on the music volume that StartMusic raises. The scene it loads
 * depends on the database's backToSelect flag, which is cleared when used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CreditsManager : MonoBehaviour {

	public float creditsSpeed = 0.5f;
	public bool backToBattleSelect;
	public GameObject blackScreenGO;
	public List<MainMenuLanguageStrings> translatables;
	GameDatabase dB;
	Transform credits;
	public Vector3 endPos;
	AudioSource music;

	void Awake(){
		dB = GameObject.FindWithTag ("Database").GetComponent<GameDatabase> ();
		credits = transform.GetChild (0).transform;
		music = Camera.main.GetComponent<AudioSource> ();

	}

	void Start(){
		// All four steps start in the same frame; they run side by side as coroutines, and only
		// CreditsRoll starts the final fade.
		SetLanguage (dB.systemOptions.language);
		StartCoroutine (FadeIn (1));
		StartCoroutine (CreditsRoll ());
		StartCoroutine (StartMusic ());
		// The flag is read only at the end of FadeOut, so taking it after the coroutines start is
		// enough.
		backToBattleSelect = dB.backToSelect;
	}

	/// <summary>
	/// Each entry copies its string for the language index into all of its text components.
	/// </summary>
	public void SetLanguage(int language){
		for(int s = 0; s < translatables.Count; s++){
			for (int c = 0; c < translatables [s].textComponent.Count; c++) {
				translatables [s].textComponent [c].text = translatables [s].locale [language];
			}
		}
	}

	IEnumerator CreditsRoll(){
		float r = 0f;

		while (r < 1f) {
			// With creditsSpeed 0.5, r reaches 1 after about 2 seconds, and Lerp clamps r so the
			// credits stop exactly at endPos.
			r += Time.deltaTime * creditsSpeed;
			credits.localPosition = Vector3.Lerp (Vector3.zero, endPos, r);
			yield return 0;
		}

		// The music's fade-in ends first, so the fade-out starts from full.
		while (music.volume < 1f) {
			yield return 0;
		}

		r = 0f;

		while (r < 1f) {
			// A rate of 0.25 fades the music out over about 4 seconds, the same time StartMusic
			// takes to fade it in.
			r += Time.deltaTime * 0.25f;
			music.volume = Mathf.Lerp (1, 0, r);
			yield return 0;
		}

		// The scene change happens at the end of FadeOut, after the screen is fully black.
		StartCoroutine (FadeOut (1.5f));
	}

	IEnumerator StartMusic(){
		float r = 0f;
		while (r < 1f) {
			r += Time.deltaTime * 0.25f;
			music.volume = Mathf.Lerp (0, 1, r);
			yield return 0;
		}
	}

	IEnumerator FadeIn(float time){
		Image blackScreen = blackScreenGO.GetComponent<Image> ();
		Color init = blackScreen.color;
		Color alphaColor = new Color (0, 0, 0, 0);

		music.enabled = true;

		float r = 0f;
		float rate = 1.0f / time;
		// The loop ends when the color reaches transparent, which Lerp's clamp ensures once r
		// reaches 1.
		while (blackScreen.color != alphaColor) {
			r += Time.deltaTime * rate;
			blackScreen.color = Color.Lerp (init, alphaColor, r);
			yield return 0;
		}

		blackScreenGO.active = false;
	}

	IEnumerator FadeOut(float time){
		blackScreenGO.active = true;
		Image blackScreen = blackScreenGO.GetComponent<Image> ();
		Color init = blackScreen.color;
		Color blackColor = new Color (0, 0, 0, 1);

		float r = 0f;
		float rate = 1.0f / time;
		while (blackScreen.color != blackColor) {
			r += Time.deltaTime * rate;
			blackScreen.color = Color.Lerp (init, blackColor, r);
			yield return 0;
		}

		//Check if we go back to select or go to main menu.

		if (backToBattleSelect) {
			dB.backToSelect = false;
			SceneManager.LoadScene ("BattleSelect");
		} else {
			SceneManager.LoadScene ("MainMenu");
		}

	}
}
