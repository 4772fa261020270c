/*
 * Serializable equipped-skill slot with an ID, name, flags and skill value; each GameCharacters
 * entry keeps a list.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EquippedSkills
{

    //##################################################################################################
    [Header("[Settings By Editor]", order = 0)]
    [SerializeField]
    public int equippedSkillID;
    public string name;
    public bool isSecondarySkill;
    public bool lockedSkill;
    public int equippedSkill;

    //##################################################################################################

    //Qui rinizializzo tutti gli elementi con il primo try
    public EquippedSkills(int newEquippedSkillID, string newName)
    {
        // Only ID and name are set; equippedSkill starts at 0 and both flags at false.
        equippedSkillID = newEquippedSkillID;
        name = newName;
    }

}
