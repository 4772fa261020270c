using System;
using System.Collections.Generic;
using UnityEngine;

//Questa è la classe che definisce ogni game oggetto che sarà inserito nel database del gioco
//Ogniuno di uqesti sarà poi prelevabile dall finestra di interazione del gioco in cerca di informazioni

[System.Serializable] //per vederla in editor attivo uso seri
public class GameCharacters
{

    //##################################################################################################
    [Header("[LV\\XP EXP Tables]", order = 0)]
    [SerializeField]
    public List<int> expLvl;
    [SerializeField]
    public List<LearnedSkills> learnedTopSkills;
    [SerializeField]
    public List<LearnedSkills> learnedSpecSkills;
    [SerializeField]
    public List<EquippedSkills> equippedSkills;
    [SerializeField]
    public List<CharacterAnimations> animations;

    public int charId;

    /// <summary>
    /// Fixed sizes of 5 and 2 slots; keep them in step with the code that reads them.
    /// </summary>
    public int[] topSkillsOffset = new int[5];

    public int[] specSkillsOffset = new int[2];

    public RuntimeAnimatorController animatorController;
    //##################################################################################################

    [Header("[Display Unit Information]", order = 1)]
    public string name;
    public int level;
    public int exp;
    public Sprite[] faceImage;
    public GameObject model;

    [Header("[Battle Information - Save Game]", order = 2)]
    public int physicalAttack;
    public int physicalArmor;
    public int baseHp;
    public int gearHp;
    /// <summary>
    /// An integer code, the same as elementProperty on Skills and Enemies.
    /// </summary>
    public int elementProperty;
    public int equippedWeapon;
    public int equippedArmor;
    
    //Qui rinizializzo tutti gli elementi con il primo try

    public GameCharacters(int newCharId, string newName, int newLevel, List<EquippedSkills> newEquippedSkills, List<CharacterAnimations> newAnimations, List<LearnedSkills> newLearnedTopSkills, List<LearnedSkills> newLearnedSpecSkills)
    {
        charId = newCharId;
        name = newName;
        level = newLevel;
        equippedSkills = newEquippedSkills;
        animations = newAnimations;
        learnedTopSkills = newLearnedTopSkills;
        learnedSpecSkills = newLearnedSpecSkills;
    }

}
