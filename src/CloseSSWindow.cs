/*
 * Button handler that forwards its special skill index to the battle loader and hides itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CloseSSWindow : MonoBehaviour {
	public BattleLoader initScript;
	public int specialSkill;

	public void SpecialSkillClick(){
		initScript.SpecialSkillClick (specialSkill);
		gameObject.active = false;
	}

}
