/*
 * Drives an item stats popup that equips an owned weapon or armor, or buys one from a shop, then
 * closes itself. Awake caches the stat container, database, scene state, gold label and
 * battle-select controller that every action uses. Both actions end in CloseGearWindows, which
 * also decides whether the click blocker stays up.
 */
using UnityEngine;
using LitJson;

public class StatsPrefab : MonoBehaviour {
    public GameObject statsPrefab;
    public EquipmentButton eB;
    public BuyOption bO;

    Transform statsRoot;
    GameDatabase db;
    BetweenScenes bS;
    TMPro.TMP_Text goldText;
    InitializeBattleSelect iBS;
    public bool empty;

    void Awake()
    {
        // Stat entries live under the fourth child of this popup.
        statsRoot = transform.GetChild(3).transform;
        db = GameObject.FindWithTag("Database").GetComponent<GameDatabase>();
        bS = db.GetComponent<BetweenScenes>();
        goldText = GameObject.FindWithTag("Gold").transform.GetChild(0).GetComponent<TMPro.TMP_Text>();
        iBS = Camera.main.GetComponent<InitializeBattleSelect>();
    }
    /// <summary>
    /// Close the Menu
    /// </summary>
    public void CloseGearWindows()
    {
        gameObject.active = false;

        // Destroy is deferred to the end of the frame, so childCount stays fixed and every entry
        // is reached.
        for (int i = 0; i < statsRoot.childCount; i++)
        {
            Destroy(statsRoot.GetChild(i).gameObject);
        }

        // When set, both change windows are hidden, which lets the final else release the click
        // blocker.
        if (empty)
        {
            iBS.changeWeapon.active = false;
            iBS.changeArmor.active = false;
        }
        if (iBS.changeWeapon.active)
        {
            StaticFunctions.ForceBlockClick(iBS.clickBlock, iBS.changeWeapon, 0);
        }
        else if (iBS.changeArmor.active)
        {
            StaticFunctions.ForceBlockClick(iBS.clickBlock, iBS.changeArmor, 0);
        }
        else
            iBS.clickBlock.active = false;
    }
    /// <summary>
    /// Equip the Character
    /// </summary>
    public void EquipItem()
    {
        if (eB.weapon)
        {
            iBS.PlayWeaponEffect();
            eB.ChangeWeapon();
        }
        else
        {
            iBS.PlayArmorEffect();
            eB.ChangeArmor();
        }

        CloseGearWindows();
    }
    /// <summary>
    /// Buy the Item
    /// </summary>
    public void BuyItem()
    {
        // Equal gold is enough; on a failed check no gold or stock changes.
        if (db.gold >= bO.price)
        {
            iBS.PlayMoneyEffect();
            db.gold -= bO.price;
            if (bO.weapon)
            {
                // The second argument is the list count before adding, equal to the index the new
                // entry takes.
                db.inventory.equipment.Add(new Equipment(bO.itemId, db.inventory.equipment.Count, 1, Equipment.ItemType.Weapon, true));
                // Removing shopSlot shifts later stock down, so the shop is reloaded to rebuild
                // its slots.
                bS.weaponsToSell.RemoveAt(bO.shopSlot);
                bO.wS.LoadWeaponShop();
            }
            else
            {
                db.inventory.equipment.Add(new Equipment(bO.itemId, db.inventory.equipment.Count, 1, Equipment.ItemType.Armor, true));
                bS.armorsToSell.RemoveAt(bO.shopSlot);
                bO.aS.LoadArmorShop();
            }

            // Runs after Add, so the last entry is the item just bought; it takes this popup's
            // object name.
            db.inventory.equipment[db.inventory.equipment.Count - 1].name = transform.name;
            iBS.ChangeGold(int.Parse(goldText.text), db.gold, goldText);
            iBS.CheckNewStuff();
            bS.Save(bS.slot);
            CloseGearWindows();
        }
        else
        {
            iBS.PlayCancelEffect();
            StartCoroutine(StaticFunctions.AppearWindowExtra(iBS.header.transform.GetChild(2).gameObject));
        }
    }
}
