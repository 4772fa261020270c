using System;
using UnityEngine;

[System.Serializable]
public class Battlebacks
{

    [Header("[Battle Backgrounds Information]", order = 0)]
    public int battlebackId;
    public Sprite battleback;
    public string[] name = new string[2];

    //Qui rinizializzo tutti gli elementi con il primo try
    public Battlebacks(int newBattlebackId, string[] newName)
    {
        battlebackId = newBattlebackId;
        name = newName;
    }

}
