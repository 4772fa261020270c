/*
 * Serializable battle group listing enemy IDs with per-slot current HP, a size, a common HP value,
 * time ranks, a list of Rewards, background music and a two-slot name; GameDatabase keeps these in
 * its troops list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Troops
{

    //###############################################################
    [Header("[Settings By Editor]", order = 0)]
    public int troopId;
    public int size;
    public int oldSize;
    public int[] enemyID;
    public int[] currentHP;
    public int commonHP;
    public bool isTutorial;
    [SerializeField]
    public List<int> timeRank;
    [SerializeField]
    public List<Rewards> rewards;
    public AudioClip bgm;
    //#################################################################################

    [Header("[Display Troop Information]", order = 1)]
    public string[] name = new string[2];

    //Qui rinizializzo tutti gli elementi con il primo try
    public Troops(int newTroopId, string[] newName)
    {
        // Only ID and name are set; the arrays and lists stay null.
        troopId = newTroopId;
        name = newName;
    }

}
