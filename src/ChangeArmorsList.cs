/*
 * Rebuilds a list of armor buttons each time the object is enabled or UpdateArmors is called. Each
 * armor in the inventory becomes one prefab copy with its image and its name in the chosen
 * language. Its button gets the armor's id, inventory slot and new flag. With no armor in the
 * inventory, one entry for character 1's equipped armor is shown, the gear stats window is marked
 * empty, and three sibling elements are hidden. Otherwise those elements are shown and
 * InitializeBattleSelect checks for new armor.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChangeArmorsList : MonoBehaviour
{
    public GameDatabase db;
    public GameObject armorPrefab;
    public InitializeBattleSelect iBS;


    void Awake()
    {
        db = GameObject.FindWithTag("Database").GetComponent<GameDatabase>();
        iBS = Camera.main.GetComponent<InitializeBattleSelect>();
    }

    void OnEnable()
    {
        UpdateArmors();
    }

    public void UpdateArmors()
    {
        for (int a = 0; a < transform.childCount; a++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays stable during this
            // loop.
            Destroy(transform.GetChild(a).gameObject);
        }
        int count = 0;

        for (int a = 0; a < db.inventory.equipment.Count; a++)
        {

            if (db.inventory.equipment[a].itemType == Equipment.ItemType.Armor)
            {
                GameObject go = Instantiate(armorPrefab, transform);
                go.transform.GetChild(0).GetComponent<Image>().sprite = db.armors[db.inventory.equipment[a].objectID].armorImage;
                go.transform.GetChild(1).GetComponent<TMP_Text>().text = db.armors[db.inventory.equipment[a].objectID].name[db.systemOptions.language];
                go.transform.GetChild(1).GetComponent<EquipmentButton>().itemId = db.inventory.equipment[a].objectID;
                // itemSlot is the index in the whole equipment list, which also holds non-armor
                // items.
                go.transform.GetChild(1).GetComponent<EquipmentButton>().itemSlot = a;
                go.transform.GetChild(1).GetComponent<EquipmentButton>().newItem = db.inventory.equipment[a].newItem;
                count++;
            }
        }
        if (count == 0)
        {
            GameObject go = Instantiate(armorPrefab, transform);
            go.transform.GetChild(0).GetComponent<Image>().sprite = db.armors[db.gameCharacters[1].equippedArmor].armorImage;
            go.transform.GetChild(1).GetComponent<TMP_Text>().text = db.armors[db.gameCharacters[1].equippedArmor].name[db.systemOptions.language];
            go.transform.GetChild(1).GetComponent<EquipmentButton>().itemId = db.armors[db.gameCharacters[1].equippedArmor].armorID;
            // This fallback entry is the only one given a reference back to this list.
            go.transform.GetChild(1).GetComponent<EquipmentButton>().aS = this;
            iBS.gearStatsWindow.GetComponent<StatsPrefab>().empty = true;
            go.transform.GetChild(1).GetComponent<EquipmentButton>().OpenGearStats(false);
            // Siblings 0, 2 and 3 are hidden here and shown again in the else branch.
            transform.parent.GetChild(0).GetComponent<Image>().enabled = false;
            transform.parent.GetChild(3).GetComponent<TMP_Text>().enabled = false;
            transform.parent.GetChild(2).gameObject.active = false;
        }
        else
        {
            iBS.CheckNewArmor();
            iBS.gearStatsWindow.GetComponent<StatsPrefab>().empty = false;
            transform.parent.GetChild(0).GetComponent<Image>().enabled = true;
            transform.parent.GetChild(3).GetComponent<TMP_Text>().enabled = true;
            transform.parent.GetChild(2).gameObject.active = true;
        }
    }
}
