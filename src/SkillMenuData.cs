/*
 * Holds one skill menu entry's ids and flags; an info click asks the battle-select controller on
 * the main camera to show that skill's info.
 */
using UnityEngine;

public class SkillMenuData : MonoBehaviour {

    InitializeBattleSelect iBS;
    public int skillId;
    public int learnedSkillId; //ID DE LA SKILL DE LA QUE VIENE
    public bool equippedSkill;
    public bool offensiveSkill;
    public int skillSlot;

    void Awake()
    {
        iBS = Camera.main.GetComponent<InitializeBattleSelect>();
    }
    
    public void InfoClick()
    {
        iBS.OpenInfo(equippedSkill, skillId, offensiveSkill);
    }
}
