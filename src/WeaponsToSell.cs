/*
 * Builds the weapon shop list. Awake finds the tagged database object and its BetweenScenes
 * component. LoadWeaponShop runs from Start and can be called again; it clears the list, then adds
 * one prefab row per weapon id in bs.weaponsToSell, filling the image, name, price and BuyOption
 * data. An empty weapon stock shows a marker. When weapon and armor stock are both empty, a Play
 * Games achievement is reported for a signed-in user.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class WeaponsToSell : MonoBehaviour {

    public GameDatabase db;
    public BetweenScenes bs;
    public GameObject weaponPrefab;
    public GameObject gearStatsWindow;

    private void Awake() {
        db = GameObject.FindWithTag("Database").GetComponent<GameDatabase>();
        bs = db.GetComponent<BetweenScenes>();
    }

    private void Start() {
        LoadWeaponShop();
    }


    public void LoadWeaponShop() {

        // Destruye los objetos instanciados
        for (int i = 0; i < transform.childCount; i++) {
            // Destroy takes effect at frame end, so childCount stays fixed while the loop runs.
            Destroy(transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < bs.weaponsToSell.Count; i++) {
            GameObject weapon = Instantiate(weaponPrefab, transform);
            weapon.transform.GetChild(0).GetComponent<Image>().sprite = db.weapons[bs.weaponsToSell[i]].weaponImage;
            weapon.transform.GetChild(1).GetComponent<TMP_Text>().text = db.weapons[bs.weaponsToSell[i]].name[db.systemOptions.language];
            weapon.transform.GetChild(2).GetComponent<TMP_Text>().text = db.weapons[bs.weaponsToSell[i]].price.ToString();
            weapon.GetComponent<BuyOption>().price = db.weapons[bs.weaponsToSell[i]].price;
            weapon.GetComponent<BuyOption>().itemId = bs.weaponsToSell[i];
            // shopSlot is the row's position in weaponsToSell, unlike itemId; the third row gets
            // slot 2.
            weapon.GetComponent<BuyOption>().shopSlot = i;
        }
        if (bs.weaponsToSell.Count == 0) {
            // The empty-shop marker is the parent's child at index 2.
            transform.parent.GetChild(2).gameObject.active = true;
        }
        if (bs.weaponsToSell.Count == 0 && bs.armorsToSell.Count == 0 && Social.localUser.authenticated) {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100.0, (bool success) => { });
        }
    }
}
