/*
 * Handles a click on an unequipped skill entry: it opens that entry's menu through the
 * battle-select controller, or cancels the skill being used when beingUsed is set.
 */
using UnityEngine;

using TMPro;

public class SkillEditorClick : MonoBehaviour
{

    InitializeBattleSelect iBS;
    public bool beingUsed;

    SkillEditorDrag dScript;

    void Awake()
    {
        iBS = Camera.main.GetComponent<InitializeBattleSelect>();
        dScript = transform.parent.GetComponent<SkillEditorDrag>();
    }

    public void UnequippedSkillClick()
    {
        if(!beingUsed)
        {
            // The menu gets a 1-based index taken from this entry's sibling position.
            iBS.ShowUnequippedCardMenu(transform.GetSiblingIndex() + 1);
            transform.GetChild(0).gameObject.active = false;
        }
        else
        {
            iBS.CancelUseSkill(false);
        }
    }
}
