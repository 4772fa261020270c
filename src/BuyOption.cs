using UnityEngine;
using UnityEngine.UI;
using TMPro;

//This script is used to pass all the data necessary to the details objects so that they don't always correspond to the armor/weapon list but are just prepared based on buyables. It also handles the buy buttons all across the menu so that they are binded to the right item it belongs to

public class BuyOption : MonoBehaviour{


    //The computer needs to know what's on the list currently We get this from the incrementor on the submenu we're at
    public bool weapon;
    public WeaponsToSell wS;
    public ArmorsToSell aS;

    private GameDatabase db;
    private InitializeBattleSelect iBS;

    //name of the item being sold
    public string name;

    //And how much it costs
    public int price;

    //Used when buying so it knows of what weapons and gears this is referring to
    public int itemId;

    public int shopSlot;


    //colors for comparing the stats of this item with the stats of the equipped one
    private Color redColor = new Color(1,.1f,.1f,1);
    private Color greenColor = new Color(.25f,1,.25f,1);


    //Finding the Incrementor, the database, the item name and the menu script
    private void Start(){
        // The parent must carry WeaponsToSell when weapon is true, or ArmorsToSell when it is
        // false.
        if(weapon){
            wS = transform.parent.GetComponent<WeaponsToSell>();
        }else{
            aS = transform.parent.GetComponent<ArmorsToSell>();
        }
        db = GameObject.FindWithTag("Database").GetComponent<GameDatabase>();
        // The item name is read from the text on the second child, which replaces any value set in
        // the Inspector.
        name = transform.GetChild(1).GetComponent<TMP_Text>().text;

        iBS = Camera.main.GetComponent<InitializeBattleSelect>();
    }

    //Passing all the data to the details window, I didn't really know how to explain the code so here's the whole function, and also note that there's a prefab used so I don't how many children I have on the list when show one or more than one stat, all of those inherit from the prefabStat, that's also why I handle all in here as I can change the prefab is this is wrong or doesn't work at some point
    public void OpenGearStatsShop(){

        // The window's child order is fixed: 0 image, 1 type, 2 name, 3 stat rows, 5 and 6 button
        // states, 7 description.
        iBS.gearStatsWindow.transform.GetChild(4).gameObject.SetActive(true);

        iBS.gearStatsWindow.transform.GetChild(5).gameObject.SetActive(false);

        iBS.gearStatsWindow.transform.GetChild(6).gameObject.SetActive(true);

        iBS.gearStatsWindow.transform.GetChild(8).gameObject.SetActive(false);

        StaticFunctions.BlockClick(iBS.clickBlock, iBS.gearStatsWindow);

        iBS.gearStatsWindow.SetActive(true);

        StartCoroutine(StaticFunctions.AppearWindow(iBS.gearStatsWindow));

        // The window keeps a link back to this option so its buy button acts on this item.
        iBS.gearStatsWindow.GetComponent<StatsPrefab>().bO = this;

        if(weapon){

            iBS.gearStatsWindow.transform.GetChild(0).GetComponent<Image>().sprite = db.weapons[itemId].weaponImage;
            iBS.gearStatsWindow.transform.GetChild(2).GetComponent<TMP_Text>().text = db.weapons[itemId].name[db.systemOptions.language];
            iBS.gearStatsWindow.transform.GetChild(7).GetComponent<TMP_Text>().text = db.weapons[itemId].description[db.systemOptions.language];

            iBS.gearStatsWindow.transform.GetChild(5).gameObject.SetActive(false);

            iBS.gearStatsWindow.transform.GetChild(6).gameObject.SetActive(true);

            // Language 1 gets the English labels, and every other value gets Spanish.
            if(db.systemOptions.language == 1){
                iBS.gearStatsWindow.transform.GetChild(1).GetComponent<TMP_Text>().text = "Weapon";

                iBS.gearStatsWindow.transform.GetChild(6).transform.GetChild(0).GetComponent<TMP_Text>().text = "Buy (" + db.weapons[itemId].price + ")";
            }else{
                iBS.gearStatsWindow.transform.GetChild(1).GetComponent<TMP_Text>().text = "Arma";

                iBS.gearStatsWindow.transform.GetChild(6).transform.GetChild(0).GetComponent<TMP_Text>().text = "Comprar (" + db.weapons[itemId].price + ")";
            }

            if(db.weapons[itemId].physicalAttack > 0){

                // Each stat row is a new prefab instance under child 3. It is only added when the
                // stat is above 0.
                GameObject gOStats = Instantiate<GameObject>(iBS.gearStatsWindow.GetComponent<StatsPrefab>().statsPrefab, iBS.gearStatsWindow.transform.GetChild(3).transform, false);

                gOStats.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = iBS.statsSprites[0];

                if(db.systemOptions.language == 1){
                    gOStats.transform.GetChild(1).GetComponent<TMP_Text>().text = "Attack"; 
                }else{
                    gOStats.transform.GetChild(1).GetComponent<TMP_Text>().text = "Ataque"; 
                }

                Color tempColor = Color.white;
                
                // Stats are compared with the equipped weapon: higher is green, lower is red,
                // equal stays white. For example, 12 against 10 is green.
                if(db.weapons[itemId].physicalAttack != db.weapons[db.gameCharacters[1].equippedWeapon].physicalAttack){
                    if(db.weapons[itemId].physicalAttack > db.weapons[db.gameCharacters[1].equippedWeapon].physicalAttack){
                        tempColor = greenColor;

                    }else{
                        tempColor = redColor;
                    }
                }

                gOStats.transform.GetChild(2).GetComponent<TMP_Text>().color = tempColor;

                gOStats.transform.GetChild(2).GetComponent<TMP_Text>().text = db.weapons[itemId].physicalAttack.ToString();
            }

            if(db.weapons[itemId].physicalArmor > 0){
                GameObject gOStats = Instantiate<GameObject>(iBS.gearStatsWindow.GetComponent<StatsPrefab>().statsPrefab, iBS.gearStatsWindow.transform.GetChild(3).transform, false);

                // This row gets no comparison colour.
                gOStats.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = iBS.statsSprites[2];
                gOStats.transform.GetChild(1).GetComponent<TMP_Text>().text = "Physical Protection"; 
                gOStats.transform.GetChild(2).GetComponent<TMP_Text>().text = db.weapons[itemId].physicalArmor.ToString();

                
            }


            if(db.weapons[itemId].hp > 0){
                GameObject gOStats = Instantiate<GameObject>(iBS.gearStatsWindow.GetComponent<StatsPrefab>().statsPrefab, iBS.gearStatsWindow.transform.GetChild(3).transform, false);

                gOStats.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = iBS.statsSprites[4];

                gOStats.transform.GetChild(1).GetComponent<TMP_Text>().text = "HP";

                Color tempColor = Color.white;
                
                if(db.weapons[itemId].hp != db.weapons[db.gameCharacters[1].equippedWeapon].hp){
                    if(db.weapons[itemId].hp > db.weapons[db.gameCharacters[1].equippedWeapon].hp){
                        tempColor = greenColor;

                    }else{
                        tempColor = redColor;
                    }
                }

                gOStats.transform.GetChild(2).GetComponent<TMP_Text>().color = tempColor;

                gOStats.transform.GetChild(2).GetComponent<TMP_Text>().text = db.weapons[itemId].hp.ToString();
            }
        }else{

            iBS.gearStatsWindow.transform.GetChild(0).GetComponent<Image>().sprite = db.armors[itemId].armorImage;
            iBS.gearStatsWindow.transform.GetChild(2).GetComponent<TMP_Text>().text = db.armors[itemId].name[db.systemOptions.language];
            iBS.gearStatsWindow.transform.GetChild(7).GetComponent<TMP_Text>().text = db.armors[itemId].description[db.systemOptions.language];

            iBS.gearStatsWindow.transform.GetChild(5).gameObject.SetActive(false);

            iBS.gearStatsWindow.transform.GetChild(6).gameObject.SetActive(true);

            if(db.systemOptions.language == 1){
                iBS.gearStatsWindow.transform.GetChild(1).GetComponent<TMP_Text>().text = "Armor";

                iBS.gearStatsWindow.transform.GetChild(6).transform.GetChild(0).GetComponent<TMP_Text>().text = "Buy (" + db.armors[itemId].price + ")";
            }else{
                iBS.gearStatsWindow.transform.GetChild(1).GetComponent<TMP_Text>().text = "Armadura";

                iBS.gearStatsWindow.transform.GetChild(6).transform.GetChild(0).GetComponent<TMP_Text>().text = "Comprar (" + db.armors[itemId].price + ")";
            }



            if(db.armors[itemId].physicalArmor > 0){

                GameObject gOStats = Instantiate<GameObject>(iBS.gearStatsWindow.GetComponent<StatsPrefab>().statsPrefab, iBS.gearStatsWindow.transform.GetChild(3).transform, false);

                gOStats.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = iBS.statsSprites[2];

                if(db.systemOptions.language == 1){
                    gOStats.transform.GetChild(1).GetComponent<TMP_Text>().text = "Protection"; 
                }else{
                    gOStats.transform.GetChild(1).GetComponent<TMP_Text>().text = "Protección"; 
                }



                Color tempColor = Color.white;
                
                // Armor stats are compared with the equipped armor, not the weapon. For example, 5
                // against 8 is red.
                if(db.armors[itemId].physicalArmor != db.armors[db.gameCharacters[1].equippedArmor].physicalArmor){
                    if(db.armors[itemId].physicalArmor > db.armors[db.gameCharacters[1].equippedArmor].physicalArmor){
                        tempColor = greenColor;

                    }else{
                        tempColor = redColor;
                    }
                }

                gOStats.transform.GetChild(2).GetComponent<TMP_Text>().color = tempColor;

                gOStats.transform.GetChild(2).GetComponent<TMP_Text>().text = db.armors[itemId].physicalArmor.ToString();
            }

            if(db.armors[itemId].hp > 0){
                GameObject gOStats = Instantiate<GameObject>(iBS.gearStatsWindow.GetComponent<StatsPrefab>().statsPrefab, iBS.gearStatsWindow.transform.GetChild(3).transform, false);

                gOStats.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = iBS.statsSprites[4];

                gOStats.transform.GetChild(1).GetComponent<TMP_Text>().text = "HP";

                Color tempColor = Color.white;
                
                if(db.armors[itemId].hp != db.armors[db.gameCharacters[1].equippedArmor].hp){
                    if(db.armors[itemId].hp > db.armors[db.gameCharacters[1].equippedArmor].hp){
                        tempColor = greenColor;

                    }else{
                        tempColor = redColor;
                    }
                }

                gOStats.transform.GetChild(2).GetComponent<TMP_Text>().color = tempColor;

                gOStats.transform.GetChild(2).GetComponent<TMP_Text>().text = db.armors[itemId].hp.ToString();
            }

            if(db.armors[itemId].physicalAttack > 0){
                GameObject gOStats = Instantiate<GameObject>(iBS.gearStatsWindow.GetComponent<StatsPrefab>().statsPrefab, iBS.gearStatsWindow.transform.GetChild(3).transform, false);

                // Like the weapon armor row, this row gets no comparison colour.
                gOStats.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = iBS.statsSprites[0];
                gOStats.transform.GetChild(1).GetComponent<TMP_Text>().text = "Physical Attack"; 
                gOStats.transform.GetChild(2).GetComponent<TMP_Text>().text = db.armors[itemId].physicalAttack.ToString();

                
            }

        }
        
    }
}
