/*
 * Runs the equipment screen for the character at index 1 of the database's gameCharacters. Awake
 * caches the database, the BetweenScenes object and UI components found by fixed child positions.
 * Start and ReloadGear then show the equipped weapon and armor names, in the current language,
 * with their sprites. ActiveGear shows the player's child objects that match the tags held in bS,
 * swaps the equip button face and recomputes the displayed stats. Only ReloadGear rebuilds those
 * tags from the equipped ids, so it is the call that follows a change of equippedWeapon or
 * equippedArmor.
 */
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class WeaponAndArmor : MonoBehaviour {

    //**************************** FUNCIONAMIENTO *********************************
    //******************************DESCRIPCION*************************************
    //*Aqui se maneja el sistema de cambio de armas y armaduras del jugador
    //*y se muestran sus estadisticas
    //******************************************************************************

    private GameDatabase db;
    public BetweenScenes bS;
    private InitializeBattleSelect iBS;

    private TMP_Text weaponText;
    private TMP_Text armorText;
    private Image weaponImage;
    private Image armorImage;

    private Transform playerT;
    public GameObject weaponsWindow;
    public GameObject armorsWindow;

    private GameObject statsRoot;
    private TMP_Text hpValue;
    private TMP_Text attackValue;
    private TMP_Text armorValue;


    void Awake() {
        // The main camera must carry InitializeBattleSelect, because the database and
        // BetweenScenes references come from it.
        iBS = Camera.main.GetComponent<InitializeBattleSelect>();

        db = iBS.dB;
        bS = iBS.betweenScenes;

        // Under the stats root, child 0 is HP, 1 is attack and 2 is armor, and each value text
        // sits at child 1 of its row.
        statsRoot = GameObject.FindWithTag("PlayerStats").gameObject;
        hpValue = statsRoot.transform.GetChild(0).transform.GetChild(1).GetComponent<TMP_Text>();
        attackValue = statsRoot.transform.GetChild(1).transform.GetChild(1).GetComponent<TMP_Text>();
        armorValue = statsRoot.transform.GetChild(2).transform.GetChild(1).GetComponent<TMP_Text>();

        // Child 0 of this object is the weapon slot and child 1 the armor slot, each with its
        // image at child 0 and its name text at child 1.
        weaponText = transform.GetChild(0).transform.GetChild(1).GetComponent<TMP_Text>();
        armorText = transform.GetChild(1).transform.GetChild(1).GetComponent<TMP_Text>();
        weaponImage = transform.GetChild(0).transform.GetChild(0).GetComponent<Image>();
        armorImage = transform.GetChild(1).transform.GetChild(0).GetComponent<Image>();

        playerT = GameObject.FindWithTag("Player").transform;
    }

    void Start () {
        ActiveGear();
        // Start keeps the tags already stored in bS and does not rebuild them.
        weaponText.text = db.weapons[db.gameCharacters[1].equippedWeapon].name[db.systemOptions.language];
        weaponImage.sprite = db.weapons[db.gameCharacters[1].equippedWeapon].weaponImage;
        armorText.text = db.armors[db.gameCharacters[1].equippedArmor].name[db.systemOptions.language];
        armorImage.sprite = db.armors[db.gameCharacters[1].equippedArmor].armorImage;
    }

    public void ReloadGear() {
        // Tags are built from the ids, so weapon 3 and armor 2 give "Sword3" and "Armor2".
        bS.weaponTag = "Sword" + db.gameCharacters[1].equippedWeapon;
        bS.armorTag = "Armor" + db.gameCharacters[1].equippedArmor;
        ActiveGear();

        weaponText.text = db.weapons[db.gameCharacters[1].equippedWeapon].name[db.systemOptions.language];
        weaponImage.sprite = db.weapons[db.gameCharacters[1].equippedWeapon].weaponImage;
        armorText.text = db.armors[db.gameCharacters[1].equippedArmor].name[db.systemOptions.language];
        armorImage.sprite = db.armors[db.gameCharacters[1].equippedArmor].armorImage;
    }
    public void ActiveGear() {
        //*Activa el equipo del jugador y desactiva los items que no esten en las etiquetas del equipo que se tiene para jugar
        for (int i = 0; i < playerT.childCount; i++) {
            // Children matching either tag are shown, other tagged children are hidden, and
            // "Untagged" children keep their current state.
            if (playerT.GetChild(i).tag == bS.weaponTag || playerT.GetChild(i).tag == bS.armorTag) {
                playerT.GetChild(i).gameObject.active = true;
            }
            else if (playerT.GetChild(i).tag != "Untagged") {
                playerT.GetChild(i).gameObject.active = false;
            }
        }
        // The face index is the armor id minus one, so armor 1 uses face 0. Armor ids must start
        // at 1 here.
        iBS.equipButton.GetComponent<Image>().sprite = iBS.equipButtonFace[db.gameCharacters[1].equippedArmor - 1];

        // gearHp is written back to the character. For example, weapon hp 5 plus armor hp 10 gives
        // 15, and with baseHp 100 the screen shows "115".
        db.gameCharacters[1].gearHp = db.weapons[db.gameCharacters[1].equippedWeapon].hp + db.armors[db.gameCharacters[1].equippedArmor].hp;
        hpValue.text = (db.gameCharacters[1].baseHp + db.gameCharacters[1].gearHp).ToString();
        attackValue.text = db.weapons[db.gameCharacters[1].equippedWeapon].physicalAttack.ToString();
        armorValue.text = db.armors[db.gameCharacters[1].equippedArmor].physicalArmor.ToString();
    }

    public void OpenArmorsWindow() {
        // Clicks are blocked before the window appears. The fade-in coroutine runs on this
        // component.
        StaticFunctions.BlockClick(iBS.clickBlock, armorsWindow);
        armorsWindow.active = true;
        StartCoroutine(StaticFunctions.AppearWindow(armorsWindow));
    }
    public void CloseArmorsWindow() {
        // Closing only deactivates the window.
        armorsWindow.active = false;
    }

    public void OpenWeaponsWindow() {
        StaticFunctions.BlockClick(iBS.clickBlock, weaponsWindow);
        weaponsWindow.active = true;
        StartCoroutine(StaticFunctions.AppearWindow(weaponsWindow));
    }
    public void CloseWeaponsWindow() {
        weaponsWindow.active = false;
    }
}
