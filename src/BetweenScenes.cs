using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.Audio;

//What to do when saving and loading

//The "saveSlot" variable is a List<SaveSlot> that keeps all three saves and their information for the game

//When saving, this saves also the save files that are outside the selected save

//The save file is a saved BinaryFormatter file that the information can be retrieved later from. It uses a class called PlayerData

public class BetweenScenes : MonoBehaviour{

    //We want to take information from the Database, that's because it won'be easier to get weapon and armor names or loads of other variables than from storing them here, and handling not going back to the store screen when battle fails for example will be easier

    //But as you'll see later I made that so that no settings are overridden
    private GameDatabase dB;



    //Variables to control which save is active and if that particular save is able to have data

    //So, only slots that are not active can have noNewGame == false
    //This is also checked before loading so that if the player has one slot he can't play while one of the Branches is occupied by saves
    public int slot;

    //Also if no slots have noNewGame == false, the save file will be deleted
    public bool noNewGame;



    //Then there are the stage related variables, these doesn't have a save slot as since you can't triple play the game so will all saves be in the same place of the sequence. Also they'll come from unsaved loading
    public int troop;
    /// <summary>
    /// Save stores this value, not troop, as the slot's stage.
    /// </summary>
    public int battleback;


    //Variables that are related to the relation of the gearshop with the weaponsToSell and armorsToSell lists from Database. This changes everytime the player visits the gearshop so long as they wasn't sold he is able to read up the info box on the items. I keep track of them being in the list or not so every timeline are been treated fairly and I can turn the Gear Shop screen into a sell and buy screen instead of having the group of gears the player has on every scene to keep track on them. Those variables are loaded from saves so that if the save file is "deleted" by the player the list will be the default

    //Note that the lists are just a way to use the gear IDs
    public List<int> weaponsToSell;
    public List<int> armorsToSell;
    
    //Cosmetic variables for the same purpose as above, although not gear related, this time I'm using tags to determine if the player is wearing a certain armor in the scene he's on
    public string weaponTag;
    public string armorTag;

    //Variables that contain all ranks of the saved games as well as all Nainican Government's evaluations on the player's performance
    public List<int> receivedRanks;
    public List<int> rankScore;

    //I learned the hard way that, if you save anything before loading, it'll just replace all local saves you were after with what you are just saving in this execution, so allways load before you save
    public List<SaveSlot> saveSlot;

    //For the day night change
    public int lastRank;


    //The mixers are a tutorial from the Udemy Cinematic Movement in Unity course with audio mixing. I can force them to change "visually" in editor play mode, but they only change the values for real outside play mode
    public AudioMixer BGMmixer;
    public bool bgmMuted; //To the player choose to cut all game music
    public AudioMixer SEmixer;
    public bool seMuted; //To the player choose to cut all SFX


    /// <summary>
    /// The GameDatabase has to be on the same GameObject, or every Save will fail.
    /// </summary>
    private void Start(){
        dB = GetComponent<GameDatabase>();
    }

    //Just the save function
    public void Save(int slots){

        BinaryFormatter bf = new BinaryFormatter();

        PlayerData data = null;

        FileStream file = null;

        //So persistentDataPath has to be used on both Save and Load, it's used so that it is consistent between devices as a path that can be used to store persistent data
        file = File.Create(Application.persistentDataPath + "/rPairsGame.dat");

        data = new PlayerData();

        // The file always holds exactly three slots. If slots is not 0 to 2, every slot is copied
        // from saveSlot and no live data is saved.
        data.saveSlot = new List<SaveSlot>{new SaveSlot(), new SaveSlot(), new SaveSlot()};

        data.initialLanguage = dB.systemOptions.language;

        //The whole loading of the gear/cards/gold/etc only happens for the save we're using instead of loading another and saving that other. I treat any of the other saves as shared information which means that if we change the inventory on one they are all changed
        for(int i = 0; i < 3; i++){
            
            
            //This is for when one of the saves is not the one that's on, we just save them as they are (same piece of information)
            if(i != slots){
                data.saveSlot[i].noNewGame = saveSlot[i].noNewGame;

                data.saveSlot[i].stage = saveSlot[i].stage;

                data.saveSlot[i].weaponTag = saveSlot[i].weaponTag;
                data.saveSlot[i].armorTag = saveSlot[i].armorTag;

                // These lists are stored by reference, not copied, so the serialized data and the
                // in-memory slot share the same list objects.
                data.saveSlot[i].weaponsToSell = saveSlot[i].weaponsToSell;
                data.saveSlot[i].armorsToSell = saveSlot[i].armorsToSell;

                data.saveSlot[i].receivedRanks = saveSlot[i].receivedRanks;
                data.saveSlot[i].rankScore = saveSlot[i].rankScore;


                data.saveSlot[i].bgmMuted = saveSlot[i].bgmMuted;
                data.saveSlot[i].seMuted = saveSlot[i].seMuted;

                data.saveSlot[i].gold = saveSlot[i].gold;
                data.saveSlot[i].cards = saveSlot[i].cards;
                data.saveSlot[i].over500 = saveSlot[i].over500;
                data.saveSlot[i].superCombo = saveSlot[i].superCombo;


                data.saveSlot[i].level = saveSlot[i].level;
                data.saveSlot[i].hp = saveSlot[i].hp;
                data.saveSlot[i].exp = saveSlot[i].exp;
                data.saveSlot[i].playerName = saveSlot[i].playerName;
                data.saveSlot[i].learnedTopSkills = saveSlot[i].learnedTopSkills;
                data.saveSlot[i].learnedSpecSkills = saveSlot[i].learnedSpecSkills;
                data.saveSlot[i].equippedSkills = saveSlot[i].equippedSkills;
                // Only the first two gear entries are kept, weapon then armor, so each slot's gear
                // must have at least two items.
                data.saveSlot[i].gear = new List<int>{saveSlot[i].gear[0], saveSlot[i].gear[1]};
                data.saveSlot[i].inventory  = saveSlot[i].inventory;

                data.saveSlot[i].language = saveSlot[i].language;
            }else{

                //And this part is for the one that's on when we saved
                data.saveSlot[i].noNewGame = noNewGame;

                data.saveSlot[i].stage = battleback;

                data.saveSlot[i].weaponTag = weaponTag;
                data.saveSlot[i].armorTag = armorTag;

                data.saveSlot[i].weaponsToSell = weaponsToSell;
                data.saveSlot[i].armorsToSell = armorsToSell;

                data.saveSlot[i].receivedRanks = receivedRanks;
                data.saveSlot[i].rankScore = rankScore;


                data.saveSlot[i].bgmMuted = bgmMuted;
                data.saveSlot[i].seMuted = seMuted;

                data.saveSlot[i].gold = dB.gold;
                data.saveSlot[i].cards = dB.cards;
                data.saveSlot[i].over500 = dB.over500;
                data.saveSlot[i].superCombo = dB.superCombo;


                // Index 1 of gameCharacters is treated as the player character for every stat
                // saved below.
                data.saveSlot[i].level = dB.gameCharacters[1].level;
                data.saveSlot[i].hp = dB.gameCharacters[1].baseHp;
                data.saveSlot[i].exp = dB.gameCharacters[1].exp;
                data.saveSlot[i].playerName = dB.gameCharacters[1].name;
                data.saveSlot[i].learnedTopSkills = dB.gameCharacters[1].learnedTopSkills;
                data.saveSlot[i].learnedSpecSkills = dB.gameCharacters[1].learnedSpecSkills;
                data.saveSlot[i].equippedSkills = dB.gameCharacters[1].equippedSkills;
                // The gear order here, weapon then armor, must match the gear[0] and gear[1] reads
                // used when the slot is copied.
                data.saveSlot[i].gear = new List<int>{dB.gameCharacters[1].equippedWeapon, dB.gameCharacters[1].equippedArmor};
                data.saveSlot[i].inventory = dB.inventory;

                data.saveSlot[i].language = dB.systemOptions.language;
            }
        }

        bf.Serialize(file, data);

        file.Close();
    }


    //Basically the same as Save function in structure, although returning the SaveSlot of the chosen slot
    public SaveSlot Load(int slots){

        // If no file exists, a blank SaveSlot is returned and nothing is read. An index outside 0
        // to 2 throws.
        if(File.Exists(Application.persistentDataPath + "/rPairsGame.dat"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			// The binder limits which types the file may rebuild, so a tampered file fails with a
			// SerializationException instead of making other objects.
			bf.Binder = new SaveDataBinder();
			using FileStream file = File.Open(Application.persistentDataPath + "/rPairsGame.dat", FileMode.Open);
			PlayerData data = (PlayerData)bf.Deserialize(file);
			file.Close();

            return data.saveSlot[slots];
            
		}

        return new SaveSlot();

    }


    //Deleting a slot is like saving, except that we do not save any data on the save we're deleting
    public void DeleteSlot(int slots){
        
        //If the File exists
        if(File.Exists(Application.persistentDataPath + "/rPairsGame.dat"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			// FileMode.Open does not empty the file. The new data is written over the old bytes
			// starting at the beginning.
			FileStream file = File.Open(Application.persistentDataPath + "/rPairsGame.dat", FileMode.Open);

            ///And this is when the PlayerData is "created", the other saves are kept as they are and only the save being deleted is reset
            PlayerData data = new PlayerData();

        data.saveSlot = new List<SaveSlot>{new SaveSlot(), new SaveSlot(), new SaveSlot()};

        data.initialLanguage = dB.systemOptions.language;


            for(int i = 0; i < 3; i++){
                if(i != slots){
                    data.saveSlot[i].noNewGame = saveSlot[i].noNewGame;

                    data.saveSlot[i].stage = saveSlot[i].stage;

                    data.saveSlot[i].weaponTag = saveSlot[i].weaponTag;
                    data.saveSlot[i].armorTag = saveSlot[i].armorTag;

                    data.saveSlot[i].weaponsToSell = saveSlot[i].weaponsToSell;
                    data.saveSlot[i].armorsToSell = saveSlot[i].armorsToSell;

                    data.saveSlot[i].receivedRanks = saveSlot[i].receivedRanks;
                    data.saveSlot[i].rankScore = saveSlot[i].rankScore;


                    data.saveSlot[i].bgmMuted = saveSlot[i].bgmMuted;
                    data.saveSlot[i].seMuted = saveSlot[i].seMuted;

                    data.saveSlot[i].gold = saveSlot[i].gold;
                    data.saveSlot[i].cards = saveSlot[i].cards;
                    data.saveSlot[i].over500 = saveSlot[i].over500;
                    data.saveSlot[i].superCombo = saveSlot[i].superCombo;


                    data.saveSlot[i].level = saveSlot[i].level;
                    data.saveSlot[i].hp = saveSlot[i].hp;
                    data.saveSlot[i].exp = saveSlot[i].exp;
                    data.saveSlot[i].playerName = saveSlot[i].playerName;
                    data.saveSlot[i].learnedTopSkills = saveSlot[i].learnedTopSkills;
                    data.saveSlot[i].learnedSpecSkills = saveSlot[i].learnedSpecSkills;
                    data.saveSlot[i].equippedSkills = saveSlot[i].equippedSkills;
                    data.saveSlot[i].gear = new List<int>{saveSlot[i].gear[0], saveSlot[i].gear[1]};
                    data.saveSlot[i].inventory  = saveSlot[i].inventory;

                    data.saveSlot[i].language = saveSlot[i].language;
                }else{
                    // A fresh SaveSlot has noNewGame false, which marks this slot as empty.
                    data.saveSlot[i] = new SaveSlot();
                }
            }

            bf.Serialize(file, data);

            // After the write, if all three slots have noNewGame false, the whole file is removed.
            file.Close();


            //When the three slots are deleted
            if(data.saveSlot[0].noNewGame == false & data.saveSlot[1].noNewGame == false & data.saveSlot[2].noNewGame == false){
                //We delete the file
                File.Delete(Application.persistentDataPath + "/rPairsGame.dat");
            }
        }
    }

    //Used on both loading the game to properly initialize the initialized menu, as well as between menus to retrieve the player's set language
    public int LoadInitialLanguage(){
        if(File.Exists(Application.persistentDataPath + "/rPairsGame.dat"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			using FileStream file = File.Open(Application.persistentDataPath + "/rPairsGame.dat", FileMode.Open);
			PlayerData data = (PlayerData)bf.Deserialize(file);
			file.Close();

            return data.initialLanguage;
            
		}

        // -1 means no save file exists. Callers must check for it before using the value as a
        // language index.
        return -1;
    }
    
}

//The SaveSlot structure (or struct) used to define this
[System.Serializable]
public class SaveSlot{
    public bool noNewGame;
    public int stage;

    public List<int> weaponsToSell;
    public List<int> armorsToSell;

    public string weaponTag;
    public string armorTag;

    public List<int> receivedRanks;
    public List<int> rankScore;

    public bool bgmMuted;
    public bool seMuted;

    public int gold;
    public int cards;
    public bool over500;
    public bool superCombo;


    public int level;
    public int hp;
    public int exp;
    public string playerName;
    /// <summary>
    /// The default of {0, 0} lets code read gear[0] and gear[1] even on a slot that was never
    /// saved.
    /// </summary>
    public List<int> gear = new List<int>{0,0};
    public Inventory inventory;
    public List<LearnedSkills> learnedTopSkills = new List<LearnedSkills>();
    public List<LearnedSkills> learnedSpecSkills = new List<LearnedSkills>();
    public List<EquippedSkills> equippedSkills = new List<EquippedSkills>();

    public int language;

}


//PlayerData class, already explained how it's used from the preview explanation
[System.Serializable]
class PlayerData{
    public int initialLanguage;

    /// <summary>
    /// Save and DeleteSlot always fill this with three entries, and Load reads it by slot index.
    /// </summary>
    public List<SaveSlot> saveSlot = new List<SaveSlot>();
}


//Only lets the save file bring back the game's own types, simple values and the generic collections holding them
sealed class SaveDataBinder : SerializationBinder{

    public override System.Type BindToType(string assemblyName, string typeName){
        // The type is looked up by its full assembly-qualified name. If it can't be found, or
        // isn't allowed, the file is rejected.
        System.Type type = System.Type.GetType(typeName + ", " + assemblyName);

        if(type == null || !IsAllowed(type)){
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }

        return type;
    }

    private static bool IsAllowed(System.Type type){
        // Arrays are judged by their element type, so int[] passes and an array of a foreign type
        // fails.
        if(type.IsArray){
            return IsAllowed(type.GetElementType());
        }

        if(type.IsGenericType){
            System.Type definition = type.GetGenericTypeDefinition();

            // Only generic collections defined in System.Collections.Generic, in the same assembly
            // as List<>, are let through. Each type argument is checked too, so List<int> passes.
            if(definition.Assembly != typeof(List<>).Assembly || definition.Namespace != "System.Collections.Generic"){
                return false;
            }

            foreach(System.Type argument in type.GetGenericArguments()){
                if(!IsAllowed(argument)){
                    return false;
                }
            }

            return true;
        }

        // Everything else must be a primitive, an enum, a string, or a type from the same assembly
        // as PlayerData.
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type.Assembly == typeof(PlayerData).Assembly;
    }
}
