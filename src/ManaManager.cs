/*
 * Pulses the mana display. NoMana grows the icon toward growScale and tints the sibling text
 * toward noManaColor, then returns both to the values Start recorded, each half taking about time
 * seconds. Start also fetches a BattleLoader from a PlayMaker global variable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
using TMPro;

public class ManaManager : MonoBehaviour {

	private BattleLoader initScript;
	private Image manaImage;
	private TMP_Text manaText;
	public Color initialImageColor, initialTextColor, noManaColor;
	public Vector3 initialScale, growScale;

	private void Start(){
		initScript = (BattleLoader)FsmVariables.GlobalVariables.FindFsmObject("BattleLoader").Value;
		manaImage = GetComponent<Image>();
		manaText = transform.parent.GetChild(0).GetComponent<TMP_Text>();
		initialImageColor = manaImage.color;
		initialTextColor = manaText.color;
		initialScale = transform.localScale;
	}

	public IEnumerator NoMana(float time){
		float i = 0;
		float rate = 1/time;
		while(i < 1){
		 	i += Time.deltaTime * rate;
			// Each frame lerps from the current value rather than from the start, so the motion
			// eases out; the assignments after each loop snap to the exact target.
			transform.localScale = Vector3.Lerp(transform.localScale, growScale, i);
			manaText.color = Color.Lerp(manaText.color, noManaColor, i);
			yield return null;
		}
		transform.localScale = growScale;
		manaText.color = noManaColor;

		i = 0;
		rate = 1/time;
		while(i < 1){
		 	i += Time.deltaTime * rate;
			transform.localScale = Vector3.Lerp(transform.localScale, initialScale, i);
			manaText.color = Color.Lerp(manaText.color, initialTextColor, i);
			yield return null;
		}
		transform.localScale = initialScale;
		manaText.color = initialTextColor;
	}
}
