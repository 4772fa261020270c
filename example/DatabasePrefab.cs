using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The Database prefab: GameDatabase with a small made-up data set, BetweenScenes with three save
/// slots and its mixers, GooglePlayLogging; tag "Database". Art is blank placeholders.
/// </summary>
public static class DatabasePrefab
{
    static GameObject asset;
    public static readonly AudioMixer BGMmixer = new AudioMixer { name = "BGM" }, SEmixer = new AudioMixer { name = "SE" };

    /// <summary>The prefab asset, made once.</summary>
    public static GameObject Asset { get { return asset ?? (asset = Host.BuildAsset(Create)); } }

    static GameObject Create()
    {
        GameObject go = new GameObject("Database") { tag = "Database" };
        GameDatabase dB = go.AddComponent<GameDatabase>();
        BetweenScenes bS = go.AddComponent<BetweenScenes>();
        go.AddComponent<GooglePlayLogging>();

        dB.gameCharacters = new List<GameCharacters> { Character(0, "Guide"), Character(1, "Hero") };
        dB.systemOptions = new SystemOptions();
        dB.inventory = new Inventory { equipment = new List<Equipment>() };

        bS.saveSlot = new List<SaveSlot> { new SaveSlot(), new SaveSlot(), new SaveSlot() };
        bS.BGMmixer = BGMmixer;
        bS.SEmixer = SEmixer;
        bS.receivedRanks = new List<int> { 0, 0, 0, 0, 0, 0, 0 };
        bS.rankScore = new List<int> { 0, 0, 0, 0, 0, 0, 0 };
        bS.weaponsToSell = new List<int>();
        bS.armorsToSell = new List<int>();
        return go;
    }

    static GameCharacters Character(int id, string name)
    {
        GameCharacters c = new GameCharacters(id, name, 1, new List<EquippedSkills>(), new List<CharacterAnimations>(), new List<LearnedSkills>(), new List<LearnedSkills>());
        c.faceImage = new[] { Build.Sprite(name + " face 0"), Build.Sprite(name + " face 1"), Build.Sprite(name + " face 2") };
        c.expLvl = new List<int> { 100, 250, 500, 1000 };
        c.baseHp = 100;
        c.equippedWeapon = 1;
        c.equippedArmor = 1;
        return c;
    }
}
