/*
 * Drives a debug card that cycles through the five equipped skills of game character 1 and, when
 * clicked, sets that skill on every battle card. It finds the battle loader through a PlayMaker
 * global variable. Clicks and cycling are only taken while the loader allows clicks and no card
 * animation is running; the greenLight flag is cleared for the length of each animation. Changing
 * the skill plays a flip animation, which swaps the sprite halfway through.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using HutongGames.PlayMaker;
using UnityEngine.UI;

public class DebugCheats : MonoBehaviour {

	public BattleLoader initScript;
	public int speed = 1;
	public int currentSkill;
	Image cardImage;
	/// <summary>
	/// Set in Start; every animation first resets to this scale, so a new animation never starts
	/// from a scale left over by an earlier one.
	/// </summary>
	Vector3 initScale = new Vector3(0,0,0);
	bool greenLight = true;

	void Start () {
		initScript = (BattleLoader)FsmVariables.GlobalVariables.FindFsmObject ("BattleLoader").Value;
		cardImage = GetComponent<Image> ();
		cardImage.sprite = initScript.databaseScript.skills [initScript.databaseScript.gameCharacters [1].equippedSkills [currentSkill].equippedSkill].skillImage;
		initScale = transform.localScale;

	}

	public void CardClick(){
		if (initScript.canClick && greenLight) {
			StartCoroutine (CardClick (0.15f));
			// The skill is applied at once, while the pop animation is still running.
			DoCheat ();
		}
	}

	public void UpdateSkill(){
		StartCoroutine (FlipCard (0.1f));
	}

	/// <summary>
	/// Cycles currentSkill through 0 to 4 and wraps at both ends; for example, stepping right from
	/// 4 gives 0 and stepping left from 0 gives 4.
	/// </summary>
	public void Change(bool right){
		if (initScript.canClick && greenLight) {
			if (right) {
				if (currentSkill == 4) {
					currentSkill = 0;
				} else {
					currentSkill += 1;
				}
			} else {
				if (currentSkill == 0) {
					currentSkill = 4;
				} else {
					currentSkill -= 1;
				}
			}
			UpdateSkill ();
		}
	}
		
	/// <summary>
	/// Writes the skill slot index, not a skill id, into each card's CardManager.
	/// </summary>
	public void DoCheat(){
		for (int c = 0; c < initScript.cartas.Count (); c++) {
			initScript.cartas [c].GetComponent<CardManager> ().skill = currentSkill;
		}
	}

	public IEnumerator FlipCard(float time){
		greenLight = false;
		transform.localScale = initScale;

		Vector3 initialScale = transform.localScale;
		// At half time the card is squeezed to a third of its width and stretched 10% taller, so
		// it looks turned edge-on when the sprite is swapped.
		Vector3 endScale = new Vector3 (transform.localScale.x / 3, transform.localScale.y * 1.1f, transform.localScale.z);

		float r = 0f;
		float rate = 1.0f / time;
		while (r < 1) {
			r += Time.deltaTime * rate;
			// Lerp runs from the current scale toward the target with a growing r, so the motion
			// eases out and reaches the target when r is 1.
			transform.localScale = Vector3.Lerp (transform.localScale, endScale, r);
			yield return 0;
		}

		transform.localScale = endScale;
		cardImage.sprite = initScript.databaseScript.skills [initScript.databaseScript.gameCharacters [1].equippedSkills [currentSkill].equippedSkill].skillImage;

		r = 0f;
		rate = 1.0f / time;
		while (r < 1) {
			r += Time.deltaTime * rate;
			transform.localScale = Vector3.Lerp (transform.localScale, initialScale, r);
			yield return 0;
		}

		transform.localScale = initScale;
		greenLight = true;
	}

	/// <summary>
	/// Scales the card up by 1.5 and back, 0.15 seconds each way when called from the click
	/// handler, and holds off further input until it finishes.
	/// </summary>
	public IEnumerator CardClick(float time){
		greenLight = false;
		transform.localScale = initScale;
		Vector3 initialScale = transform.localScale;
		Vector3 endScale = new Vector3 (transform.localScale.x * 1.5f, transform.localScale.y * 1.5f, transform.localScale.z);

		float r = 0f;
		float rate = 1.0f / time;
		while (r < 1) {
			r += Time.deltaTime * rate;
			transform.localScale = Vector3.Lerp (transform.localScale, endScale, r);
			yield return 0;
		}

		r = 0f;
		rate = 1.0f / time;
		while (r < 1) {
			r += Time.deltaTime * rate;
			transform.localScale = Vector3.Lerp (transform.localScale, initialScale, r);
			yield return 0;
		}

		transform.localScale = initScale;
		greenLight = true;
	}
}
