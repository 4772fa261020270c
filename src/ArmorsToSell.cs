/*
 * Fills the armor shop: every armor id in the shared BetweenScenes list becomes one prefab entry
 * showing the GameDatabase's image, localized name and price, with its BuyOption given the id,
 * price and list index. Awake must run first so both references exist. An empty list reveals a
 * notice, and an empty shop reports an achievement.
 */
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class ArmorsToSell : MonoBehaviour
{
    public GameDatabase db;
    public BetweenScenes bs;
    public GameObject armorPrefab;
    public GameObject gearStatsWindow;

    void Awake()
    {
        // BetweenScenes is read from the same tagged object as GameDatabase.
        db = GameObject.FindWithTag("Database").GetComponent<GameDatabase>();
        bs = db.GetComponent<BetweenScenes>();
    }

    void Start()
    {
        LoadArmorShop();
    }

    public void LoadArmorShop()
    {
        // Destroy only takes effect at frame end, so childCount stays fixed while this loop runs.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < bs.armorsToSell.Count; i++)
        {
            GameObject shopArmor = Instantiate(armorPrefab, transform);
            shopArmor.transform.GetChild(0).GetComponent<Image>().sprite = db.armors[bs.armorsToSell[i]].armorImage;
            shopArmor.transform.GetChild(1).GetComponent<TMP_Text>().text = db.armors[bs.armorsToSell[i]].name[db.systemOptions.language];
            shopArmor.transform.GetChild(2).GetComponent<TMP_Text>().text = db.armors[bs.armorsToSell[i]].price.ToString();
            shopArmor.GetComponent<BuyOption>().price = db.armors[bs.armorsToSell[i]].price;
            shopArmor.GetComponent<BuyOption>().itemId = bs.armorsToSell[i];
            // shopSlot is the position in armorsToSell, not the armor id.
            shopArmor.GetComponent<BuyOption>().shopSlot = i;
        }
        if (bs.armorsToSell.Count == 0)
        {
            // The parent's third child is the empty-shop display.
            transform.parent.GetChild(2).gameObject.active = true;
        }
        // Needs both lists empty and a signed-in user; the callback ignores the result.
        if(bs.weaponsToSell.Count == 0 && bs.armorsToSell.Count == 0 && Social.localUser.authenticated)
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100.0f, (bool success) => { });
    }
}
