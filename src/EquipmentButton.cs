/*
 * Drives one entry in the weapon or armor lists. It fills the shared gear stats window with an
 * item's name, picture, description and stat rows, and it swaps that item with the gear equipped
 * by the character at index 1. Awake finds shared objects by tag. Start then takes the list
 * component from the grandparent transform, so only one of pS and aS is set, matching the weapon
 * flag. OpenGearStats clears the item's new flag in the inventory and colours each stat against
 * the equipped gear. ChangeWeapon and ChangeArmor rewrite the inventory and equipment, refresh the
 * lists, gear and stats, save the current slot and close the window.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentButton: MonoBehaviour
{
    WeaponAndArmor equipScript;
    BetweenScenes bs;
    GameDatabase db;
    InitializeBattleSelect iBS;
    EquipWindow eW;

    /// <summary>
    /// Chooses in Start which list component is looked up, and so whether ChangeWeapon (which needs
    /// pS) or ChangeArmor (which needs aS) can run.
    /// </summary>
    public bool weapon;
    /// <summary>
    /// Index into db.weapons or db.armors; it is also appended to the weapon or armor tag on equip.
    /// </summary>
    public int itemId;
    /// <summary>
    /// Position in db.inventory.equipment that an equip swap overwrites with the previously
    /// equipped item.
    /// </summary>
    public int itemSlot;
    /// <summary>
    /// Cleared by ChangeWeapon and ChangeArmor; OpenGearStats clears the inventory entry's flag
    /// instead.
    /// </summary>
    public bool newItem;
    public ChangeWeaponList pS;
    public ChangeArmorsList aS;

    /// <summary>
    /// A stat above the equipped item's value shows in green and one below it in red; an equal
    /// value stays white.
    /// </summary>
    Color redColor = new Color(1.0f, 0.1f, 0.1f, 1.0f);
    Color greenColor = new Color(0.25f, 1.0f, 0.25f, 1.0f);

    /// <summary>
    /// Each tagged object must exist when Awake runs, or the GetComponent call on the null result
    /// throws.
    /// </summary>
    void Awake()
    {
        equipScript = GameObject.FindWithTag("EquipRoot").GetComponent<WeaponAndArmor>();
        bs = GameObject.FindWithTag("Database").GetComponent<BetweenScenes>();
        // The GameDatabase sits on the same object as BetweenScenes.
        db = bs.GetComponent<GameDatabase>();
        iBS = Camera.main.GetComponent<InitializeBattleSelect>();
        eW = GameObject.FindWithTag("EquipWindow").GetComponent<EquipWindow>();

    }

    void Start()
    {
        // The list component is looked up two levels up, so the button has to stay a grandchild of
        // that list object.
        if (weapon)
        pS = transform.parent.transform.parent.GetComponent<ChangeWeaponList>();
        else aS = transform.parent.transform.parent.GetComponent<ChangeArmorsList>();
    }

    /// <summary>
    /// The weapon argument, not the field of the same name, picks which branch fills the window.
    /// </summary>
    public void OpenGearStats(bool weapon)
    {
        var statsWindow = iBS.gearStatsWindow.GetComponent<StatsPrefab>();

        // For a non-empty window, children 4 and 5 are shown and 8 is hidden; for an empty one it
        // is the reverse. Child 6 is hidden either way.
        if (statsWindow.empty)
        { 
            iBS.gearStatsWindow.transform.GetChild(4).gameObject.active = false;
            iBS.gearStatsWindow.transform.GetChild(5).gameObject.active = false;
            iBS.gearStatsWindow.transform.GetChild(6).gameObject.active = false;
            iBS.gearStatsWindow.transform.GetChild(8).gameObject.active = true;
        }
        else
        {
            iBS.gearStatsWindow.transform.GetChild(4).gameObject.active = true;
            iBS.gearStatsWindow.transform.GetChild(5).gameObject.active = true;
            iBS.gearStatsWindow.transform.GetChild(6).gameObject.active = false;
            iBS.gearStatsWindow.transform.GetChild(8).gameObject.active = false;
        }

        // The window is activated before the appear coroutine starts. The coroutine runs on this
        // button, so it stops if the button is disabled or destroyed.
        iBS.gearStatsWindow.active = true;
        StartCoroutine(StaticFunctions.AppearWindow(iBS.gearStatsWindow));

        // Hands the window a reference to this button, then passes the click blocker and the
        // window to BlockClick.
        iBS.gearStatsWindow.GetComponent<StatsPrefab>().eB = this;
        StaticFunctions.BlockClick(iBS.clickBlock, iBS.gearStatsWindow);

        if (weapon)
        {
            // Only the first inventory weapon with a matching ID loses its new flag. Later
            // duplicates keep theirs.
            for (int i = 0; i < db.inventory.equipment.Count; i++)
            {
                if (db.inventory.equipment[i].objectID == db.weapons[itemId].weaponID && db.inventory.equipment[i].itemType == Equipment.ItemType.Weapon)
                {
                    db.inventory.equipment[i].newItem = false;
                    break;
                }
            }
              

            // Child 2 holds the name, 0 the picture, 1 the type label and 7 the description. The
            // name and description arrays are indexed by the language setting.
            iBS.gearStatsWindow.transform.GetChild(2).GetComponent<TMP_Text>().text = db.weapons[itemId].name[db.systemOptions.language];
            iBS.gearStatsWindow.transform.GetChild(0).GetComponent<Image>().sprite = db.weapons[itemId].weaponImage;
            // Language 1 gets the English label; any other value gets the Spanish one.
            if (db.systemOptions.language == 1)
            { iBS.gearStatsWindow.transform.GetChild(1).GetComponent<TMP_Text>().text = "Weapon"; }
            else { iBS.gearStatsWindow.transform.GetChild(1).GetComponent<TMP_Text>().text = "Arma"; }
            iBS.gearStatsWindow.transform.GetChild(7).GetComponent<TMP_Text>().text = db.weapons[itemId].description[db.systemOptions.language];

            // A stat row is added only for a nonzero stat (attack and armor must be positive,
            // while HP may be negative). Each row is a new prefab instance under child 3.
            if (db.weapons[itemId].physicalAttack > 0)
            {
                var attackTransform = Instantiate(iBS.gearStatsWindow.GetComponent<StatsPrefab>().statsPrefab, iBS.gearStatsWindow.transform.GetChild(3).transform, false);
                attackTransform.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = iBS.statsSprites[0];
                if (db.systemOptions.language == 1) { attackTransform.transform.GetChild(1).GetComponent<TMP_Text>().text = "Attack"; }
                else { attackTransform.transform.GetChild(1).GetComponent<TMP_Text>().text = "Ataque"; }
                var attackColor = Color.white;
                // Compared with the weapon equipped by character 1. For example, a value of 12
                // against an equipped 8 gives green, against 15 gives red, and against 12 stays
                // white.
                if (db.weapons[itemId].physicalAttack != db.weapons[db.gameCharacters[1].equippedWeapon].physicalAttack)
                {
                    if (db.weapons[itemId].physicalAttack > db.weapons[db.gameCharacters[1].equippedWeapon].physicalAttack) attackColor = greenColor;
                    else attackColor = redColor;
                }
                attackTransform.transform.GetChild(2).GetComponent<TMP_Text>().color = attackColor;
                attackTransform.transform.GetChild(2).GetComponent<TMP_Text>().text = db.weapons[itemId].physicalAttack.ToString();
                
            }
            if (db.weapons[itemId].physicalArmor > 0)
            {
                var armorTransform = Instantiate(iBS.gearStatsWindow.GetComponent<StatsPrefab>().statsPrefab, iBS.gearStatsWindow.transform.GetChild(3).transform, false);
                armorTransform.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = iBS.statsSprites[2];
                armorTransform.transform.GetChild(1).GetComponent<TMP_Text>().text = "Physical Protection";
                var armorColor = Color.white;
                if (db.weapons[itemId].physicalArmor != db.weapons[db.gameCharacters[1].equippedWeapon].physicalArmor)
                {
                    if (db.weapons[itemId].physicalArmor > db.weapons[db.gameCharacters[1].equippedWeapon].physicalArmor) armorColor = greenColor;
                    else armorColor = redColor;
                }
                armorTransform.transform.GetChild(2).GetComponent<TMP_Text>().color = armorColor;
                armorTransform.transform.GetChild(2).GetComponent<TMP_Text>().text = db.weapons[itemId].physicalArmor.ToString();
            }
            if (db.weapons[itemId].hp != 0)
            {
                var hpTransform = Instantiate(iBS.gearStatsWindow.GetComponent<StatsPrefab>().statsPrefab, iBS.gearStatsWindow.transform.GetChild(3).transform, false);
                hpTransform.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = iBS.statsSprites[4];
                hpTransform.transform.GetChild(1).GetComponent<TMP_Text>().text = "HP";
                var hpColor = Color.white;
                if (db.weapons[itemId].hp != db.weapons[db.gameCharacters[1].equippedWeapon].hp)
                {
                    if (db.weapons[itemId].hp > db.weapons[db.gameCharacters[1].equippedWeapon].hp) hpColor = greenColor;
                    else hpColor = redColor;
                }
                hpTransform.transform.GetChild(2).GetComponent<TMP_Text>().color = hpColor;
                hpTransform.transform.GetChild(2).GetComponent<TMP_Text>().text = db.weapons[itemId].hp.ToString();
            }
 
        }
        else
        {
            // Same first-match clearing as for weapons, matched on armorID and the Armor item
            // type.
            for (int i = 0; i < db.inventory.equipment.Count; i++)
            {
                if (db.inventory.equipment[i].objectID == db.armors[itemId].armorID && db.inventory.equipment[i].itemType == Equipment.ItemType.Armor)
                {
                    db.inventory.equipment[i].newItem = false;
                    break;
                }
            }

            iBS.gearStatsWindow.transform.GetChild(2).GetComponent<TMP_Text>().text = db.armors[itemId].name[db.systemOptions.language];
            iBS.gearStatsWindow.transform.GetChild(0).GetComponent<Image>().sprite = db.armors[itemId].armorImage;
            if (db.systemOptions.language == 1)
            { iBS.gearStatsWindow.transform.GetChild(1).GetComponent<TMP_Text>().text = "Armor"; }
            else { iBS.gearStatsWindow.transform.GetChild(1).GetComponent<TMP_Text>().text = "Armadura"; }
            iBS.gearStatsWindow.transform.GetChild(7).GetComponent<TMP_Text>().text = db.armors[itemId].description[db.systemOptions.language];

            if (db.armors[itemId].physicalArmor > 0)
            {
                var armorTransform = Instantiate(iBS.gearStatsWindow.GetComponent<StatsPrefab>().statsPrefab, iBS.gearStatsWindow.transform.GetChild(3).transform, false);
                armorTransform.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = iBS.statsSprites[2];
                if (db.systemOptions.language == 1) { armorTransform.transform.GetChild(1).GetComponent<TMP_Text>().text = "Protection"; }
                else { armorTransform.transform.GetChild(1).GetComponent<TMP_Text>().text = "Protección"; }
                var armorColor = Color.white;
                // Compared with character 1's equipped armor in the same way as the weapon stats.
                if (db.armors[itemId].physicalArmor != db.armors[db.gameCharacters[1].equippedArmor].physicalArmor)
                {
                    if (db.armors[itemId].physicalArmor > db.armors[db.gameCharacters[1].equippedArmor].physicalArmor) armorColor = greenColor;
                    else armorColor = redColor;
                }
                armorTransform.transform.GetChild(2).GetComponent<TMP_Text>().color = armorColor;
                armorTransform.transform.GetChild(2).GetComponent<TMP_Text>().text = db.armors[itemId].physicalArmor.ToString();
            }
            if (db.armors[itemId].hp != 0)
            {
                var hpTransform = Instantiate(iBS.gearStatsWindow.GetComponent<StatsPrefab>().statsPrefab, iBS.gearStatsWindow.transform.GetChild(3).transform, false);
                hpTransform.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = iBS.statsSprites[4];
                hpTransform.transform.GetChild(1).GetComponent<TMP_Text>().text = "HP";
                var hpColor = Color.white;
                if (db.armors[itemId].hp != db.armors[db.gameCharacters[1].equippedArmor].hp)
                {
                    if (db.armors[itemId].hp > db.armors[db.gameCharacters[1].equippedArmor].hp) hpColor = greenColor;
                    else hpColor = redColor;
                }
                hpTransform.transform.GetChild(2).GetComponent<TMP_Text>().color = hpColor;
                hpTransform.transform.GetChild(2).GetComponent<TMP_Text>().text = db.armors[itemId].hp.ToString();
            }

            // The attack row on armor gets no comparison colour.
            if (db.armors[itemId].physicalAttack > 0)
            {
                var attackTransform = Instantiate(iBS.gearStatsWindow.GetComponent<StatsPrefab>().statsPrefab, iBS.gearStatsWindow.transform.GetChild(3).transform, false);
                attackTransform.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = iBS.statsSprites[0];
                attackTransform.transform.GetChild(1).GetComponent<TMP_Text>().text = "Physical Attack";
                attackTransform.transform.GetChild(2).GetComponent<TMP_Text>().text = db.armors[itemId].physicalAttack.ToString();
            }

        }

        // Runs after the new flag is cleared, so the check sees the updated inventory.
        iBS.CheckNewStuff();
    }

    /// <summary>
    /// Swaps the clicked weapon with the equipped one. For example, with weapon 3 equipped and
    /// weapon 7 clicked in slot 5, character 1 ends with weapon 7 and slot 5 holds weapon 3. Needs
    /// pS, which Start sets only when weapon is true.
    /// </summary>
    public void ChangeWeapon()
    {
        int lastWeaponId = pS.db.gameCharacters[1].equippedWeapon;
        pS.db.gameCharacters[1].equippedWeapon = itemId;

        // RemoveAt followed by Insert at the same index keeps the list length and every other
        // entry's position.
        pS.db.inventory.equipment.RemoveAt(itemSlot);
        pS.db.inventory.equipment.Insert(itemSlot, new Equipment(lastWeaponId, itemSlot, 1, Equipment.ItemType.Weapon, false));
        // The new entry takes the old weapon's name in the current language.
        pS.db.inventory.equipment[itemSlot].name = pS.db.weapons[lastWeaponId].name[pS.db.systemOptions.language];

        // The tag is the prefix plus the id, for example Sword7.
        equipScript.bS.weaponTag = "Sword" + itemId;

        // Refreshes run after the data change, and the save to the current slot comes last so the
        // saved data includes the swap before the window closes.
        pS.UpdateWeapons();
        equipScript.ReloadGear();
        newItem = false;
        pS.iBS.CheckNewWeapon();
        pS.iBS.CheckNewStuff();
        eW.UpdateStats();
        bs.Save(bs.slot);

        equipScript.CloseWeaponsWindow();
    }

    /// <summary>
    /// Armor counterpart of ChangeWeapon, working through aS, which Start sets only when weapon is
    /// false. For example, with armor 2 equipped and armor 4 clicked in slot 0, armor 4 is equipped
    /// and armor 2 sits in slot 0.
    /// </summary>
    public void ChangeArmor()
    {
        int lastArmorId = aS.db.gameCharacters[1].equippedArmor;
        aS.db.gameCharacters[1].equippedArmor = itemId;

        aS.db.inventory.equipment.RemoveAt(itemSlot);
        aS.db.inventory.equipment.Insert(itemSlot, new Equipment(lastArmorId, itemSlot, 1, Equipment.ItemType.Armor, false));
        aS.db.inventory.equipment[itemSlot].name = aS.db.armors[lastArmorId].name[aS.db.systemOptions.language];

        // For example, Armor4.
        equipScript.bS.armorTag = "Armor" + itemId;

        aS.UpdateArmors();
        equipScript.ReloadGear();
        newItem = false;
        aS.iBS.CheckNewArmor();
        aS.iBS.CheckNewStuff();
        eW.UpdateStats();
        bs.Save(bs.slot);

        equipScript.CloseArmorsWindow();
    }
}
