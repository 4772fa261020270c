/*
 * Serializable skill definition covering order, image, damage, element, cooldown, effect powers,
 * duration, a list of AffectedStates, animation settings, a projectile prefab, and two-slot text
 * arrays for the name and descriptions; GameDatabase keeps these in its skills list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Skills
{

    //Internal Settings##########################################################
    [Header("[Skill Settings]", order = 0)]
    [SerializeField]
    public int skillID;
    public int skillOrder;
    public Sprite skillImage;
    public bool isSpecialSkill;

    [Header("[Skill Damage-Effects]", order = 1)]
    public int damage;
    public int elementProperty;
    public int cooldown;
    public int effectPower;
    public int effectPowerX;
    public int duration;
    [SerializeField]
    public List<AffectedStates> affectedStates;

    [Header("[Skill Type-Feature]", order = 2)]
    public int animationGraphicId;
    public bool ranged;
    public int characterAnim;
    public bool buffsBeforeHit;
    public GameObject projectile;
    //##################################################################################################

    [Header("[Display Skill Information]", order = 3)]
    public string[] name = new string[2];
    public string[] description = new string[2];
    public string[] battleDescription = new string[2];

    //Qui rinizializzo tutti gli elementi con il primo try
    public Skills(int newSkillID, string[] newName, List<AffectedStates> newAffectedStates)
    {
        // Only ID, name and affectedStates are set; the affectedStates list is stored by
        // reference, and both description arrays keep their two null slots.
        skillID = newSkillID;
        name = newName;
        affectedStates = newAffectedStates;
    }

}
