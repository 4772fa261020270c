/*
 * Serializable inventory slot recording an object ID, position, quantity, type and new-item flag;
 * Inventory keeps a list of these.
 */
using System;
using UnityEngine;

[Serializable]
public class Equipment
{

    public enum ItemType
    {
        Weapon,
        Armor
    }

    [Header("[Item Settings]", order = 0)]
    public int objectID;
    public string name;
    public int itemPosition;
    public bool newItem;

    [Header("[Item Type - Unused CODE]", order = 1)]
    public ItemType itemType;

    /// <summary>
    /// Starts at 1, but the constructor replaces it with newQuantity.
    /// </summary>
    public int quantity = 1;

    //Qui rinizializzo tutti gli elementi con il primo try
    public Equipment(int newObjectID, int newItemPosition, int newQuantity, ItemType newItemType, bool newNewItem)
    {
        // Every field except name is set here, so name stays null.
        objectID = newObjectID;
        itemPosition = newItemPosition;
        quantity = newQuantity;
        itemType = newItemType;
        newItem = newNewItem;
    }

}
