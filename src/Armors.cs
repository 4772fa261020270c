/*
 * Serializable armor entry with stock, price, stat bonuses, and name and description arrays;
 * GameDatabase keeps these in its armors list.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Armors
{

    [Header("[Armor Settings]", order = 0)]
    public int armorID;
    public int quantity;
    public Sprite armorImage;
    public int price;

    [Header("[Armor Settings]", order = 1)]
    public int physicalArmor;
    public int hp;
    public int physicalAttack;
    //##################################################################################################
    [Header("[Display Information - Only for We]", order = 2)]
    public string[] name = new string[2];
    public string[] description = new string[2];

    //Qui rinizializzo tutti gli elementi con il primo try
    public Armors(int newArmorID, string[] newName)
    {
        // Passing newName replaces the two-slot default name array, while description keeps its
        // two null slots.
        armorID = newArmorID;
        name = newName;
    }

}
