/*
 * Serializable weapon entry with an equippable flag, stock, price, stat bonuses, and two-slot name
 * and description arrays; GameDatabase keeps these in its weapons list.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Weapons
{

    [Header("[Weapon Settings]", order = 0)]
    public int weaponID;
    public bool equippable;
    public int quantity;
    public Sprite weaponImage;
    public int price;

    [Header("[Armor Settings]", order = 1)]
    public int physicalAttack;
    public int physicalArmor;
    public int hp;
    //##################################################################################################
    [Header("[Display Information - Only for We]", order = 2)]
    public string[] name = new string[2];
    public string[] description = new string[2];


    //Qui rinizializzo tutti gli elementi con il primo try
    public Weapons(int newWeaponID, string[] newName)
    {
        // Only ID and name are set; equippable starts false, and description keeps two null slots.
        weaponID = newWeaponID;
        name = newName;
    }

}
