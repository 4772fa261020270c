/*
 * Serializable record of a learned skill with its own ID, orgSkillID and a new-skill flag;
 * GameCharacters keeps separate lists for learnedTopSkills and learnedSpecSkills.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LearnedSkills
{

    //##################################################################################################
    [Header("[Settings By Editor]", order = 0)]
    [SerializeField]
    public int learnedSkillID;
    public int orgSkillID;
    public bool newSkill;

    //##################################################################################################

    //Qui rinizializzo tutti gli elementi con il primo try
    public LearnedSkills(int newLearnedSkillID, int newOrgSkillID, bool newNewSkill)
    {
        // Every field is set from the arguments, so no defaults remain.
        learnedSkillID = newLearnedSkillID;
        orgSkillID = newOrgSkillID;
        newSkill = newNewSkill;
    }

}
