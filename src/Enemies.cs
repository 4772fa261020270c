/*
 * Serializable enemy definition grouping display assets, animation speed entries, reach distances
 * and battle stats, with lists of States and EnemySkills; GameDatabase keeps these in its enemies
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Enemies
{

    [Header("[Settings By Editor]", order = 0)]
    [SerializeField]
    public int enemyID;
    public string name;
    public Sprite enemyImage;
    public GameObject enemyDisplay;
    [SerializeField]
    public List<AnimationSpeed> animSpeed;
    public float reachDistanceToPlayer;
    public float playerReachDistance;
    public Vector2 dmgNumbersXY;
    //##################################################################################################
    [Header("[Battle Settings]", order = 1)]
    public int physicalArmor;
    public int maxHP;
    public int elementProperty;
    [SerializeField]
    public List<States> statesEfficiency;
    [SerializeField]
    public List<EnemySkills> enemySkills;


    //Qui rinizializzo tutti gli elementi con il primo try
    public Enemies(int newEnemyID, string newName, List<States> newStatesEfficiency, List<AnimationSpeed> newAnimSpeed)
    {
        // Only ID, name, statesEfficiency and animSpeed are set here; enemySkills is left null and
        // the numeric stats at zero.
        enemyID = newEnemyID;
        name = newName;
        statesEfficiency = newStatesEfficiency;
        animSpeed = newAnimSpeed;
    }

}
