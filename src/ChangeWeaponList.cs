/*
 * Rebuilds the weapon picker from the inventory each time the object is enabled, with one button
 * per weapon entry. Each button gets its weapon's image, localized name, database id, inventory
 * slot and new-item flag. If the inventory holds no weapons, a single button for the equipped
 * weapon of game character 1 is shown instead, its stats are opened at once, and three sibling
 * elements under the parent are hidden.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ChangeWeaponList : MonoBehaviour {

	public GameDatabase db;
	public GameObject weaponPrefab;
	public InitializeBattleSelect iBS;
	 
	void Awake(){
		db = GameObject.FindWithTag ("Database").GetComponent<GameDatabase> ();
		iBS = Camera.main.GetComponent<InitializeBattleSelect> ();
	}

	void OnEnable() {
		UpdateWeapons ();
	}

	/// <summary>
	/// Clears the old buttons and builds the new ones; OnEnable calls it, and so can any other code
	/// that needs the list redrawn.
	/// </summary>
	public void UpdateWeapons(){
		// Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
		// runs and every old button is removed.
		for (int w = 0; w < transform.childCount; w++) {
			Destroy (transform.GetChild (w).gameObject);
		}

		//Instance the weapons.
		int weaponcount = 0;
		for (int w = 0; w < db.inventory.equipment.Count; w++) {
			// Only weapon entries get a button.
			if (db.inventory.equipment [w].itemType == Equipment.ItemType.Weapon) {
				GameObject weapon = Instantiate (weaponPrefab, transform);
				weapon.transform.GetChild (0).GetComponent<Image> ().sprite = db.weapons [db.inventory.equipment [w].objectID].weaponImage;
				weapon.transform.GetChild (1).GetComponent<TMP_Text> ().text = db.weapons [db.inventory.equipment [w].objectID].name [db.systemOptions.language];
				weapon.transform.GetChild (1).GetComponent<EquipmentButton> ().itemId = db.inventory.equipment [w].objectID;
				// The inventory index w is kept as the slot, so a button can find its own entry
				// even when non-weapon entries come between weapons.
				weapon.transform.GetChild (1).GetComponent<EquipmentButton> ().itemSlot = w;
				weapon.transform.GetChild (1).GetComponent<EquipmentButton> ().newItem = db.inventory.equipment[w].newItem;
				weaponcount++;
			}
		}

		// No weapon buttons were made, so this shows the equipped weapon instead and marks the
		// stats window as empty.
		if (weaponcount == 0) {
			GameObject weapon = Instantiate (weaponPrefab, transform);
			weapon.transform.GetChild (0).GetComponent<Image> ().sprite = db.weapons [db.gameCharacters [1].equippedWeapon].weaponImage;
			weapon.transform.GetChild (1).GetComponent<TMP_Text> ().text = db.weapons [db.gameCharacters [1].equippedWeapon].name [db.systemOptions.language];
			weapon.transform.GetChild (1).GetComponent<EquipmentButton> ().itemId = db.weapons [db.gameCharacters [1].equippedWeapon].weaponID;
			weapon.transform.GetChild (1).GetComponent<EquipmentButton> ().pS = this;
			iBS.gearStatsWindow.GetComponent<StatsPrefab> ().empty = true;
			weapon.transform.GetChild (1).GetComponent<EquipmentButton> ().OpenGearStats (true);
			transform.parent.GetChild (0).GetComponent<Image> ().enabled = false;
			transform.parent.GetChild (3).GetComponent<TMP_Text> ().enabled = false;
			transform.parent.GetChild (2).gameObject.active = false;
		} else {
			// Runs only when at least one weapon button exists; it turns the parent's image, label
			// and third child back on after an earlier empty pass hid them.
			iBS.CheckNewWeapon ();
			iBS.gearStatsWindow.GetComponent<StatsPrefab> ().empty = false;
			transform.parent.GetChild (0).GetComponent<Image> ().enabled = true;
			transform.parent.GetChild (3).GetComponent<TMP_Text> ().enabled = true;
			transform.parent.GetChild (2).gameObject.active = true;
		}

	}
}
