/*
 * Serializable entry holding a skillId with a turn list, an HP value, a rating and flags; Enemies
 * holds a list of them.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EnemySkills
{

    //##################################################################################################
    [Header("[Settings By Editor]", order = 0)]
    public int enemySkillId;
    public int skillId;
    public bool byTurn;
    public bool byHp;
    public int[] turn;
    public int hp;
    public int rating;
    public bool oneTimeOnly;

    //##################################################################################################

    //Qui rinizializzo tutti gli elementi con il primo try
    public EnemySkills(int newEnemySkillId, int[] newTurn)
    {
        // Only the ID and turn array are set; flags and numbers start at false and zero.
        enemySkillId = newEnemySkillId;
        turn = newTurn;
    }

}
