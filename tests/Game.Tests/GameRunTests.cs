/*
 * Plays whole stretches of the game through the scenes' own loads: a new game from the menu
 * through the tutorial battle, and a battle started from the hub. Hub waits for BattleSelect,
 * steps once, then waits for its black screen to hide. Battle waits for the Battle scene and wraps
 * the tagged loader in a BattleDriver. Both tests end by reading the hub's stage, lit stars, gold
 * and the save in slot 0.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Whole games: scene to scene through the game's own loads.</summary>
public class GameRunTests : GameTest
{
    static InitializeBattleSelect Hub()
    {
        StepUntil(() => Host.ActiveScene == "BattleSelect");
        Host.Step();
        InitializeBattleSelect hub = Camera.main.GetComponent<InitializeBattleSelect>();
        StepUntil(() => !hub.blackScreen.activeSelf);
        return hub;
    }

    static BattleDriver Battle()
    {
        StepUntil(() => Host.ActiveScene == "Battle");
        Host.Step();
        return new BattleDriver(GameObject.FindWithTag("Loader").GetComponent<BattleLoader>());
    }

    static int LitStars(InitializeBattleSelect hub)
    {
        // Counts the stars under the title text's first child whose own first child is active;
        // five such children give 5.
        return hub.titleText.transform.GetChild(0).Cast<Transform>().Count(star => star.GetChild(0).gameObject.activeSelf);
    }

    static string Gold { get { return GameObject.FindWithTag("Gold").transform.GetChild(0).GetComponent<TMP_Text>().text; } }

    [Fact]
    public void ANewGameGoesFromTheMenuThroughTheTutorialBattleIntoTheHub()
    {
        Load("MainMenu");
        MainMenuManager menu = Camera.main.GetComponent<MainMenuManager>();
        // The name is typed into the name window's input field, and a frame is stepped before
        // OkName reads it.
        menu.NewName(0);
        menu.nameWindow.transform.GetChild(4).GetComponent<TMP_InputField>().text = "Ayla";
        Host.Step();
        menu.OkName();
        BattleDriver d = Battle();
        d.Tutorial();
        d.Win();
        d.bl.LoadBattleSelect();

        InitializeBattleSelect hub = Hub();
        Assert.Equal(0, hub.currentStage);
        Assert.Equal(5, LitStars(hub));
        Assert.Equal("150", Gold);                               // the tutorial's five stars
        Assert.Equal("Lv. 2", hub.header.transform.GetChild(1).GetChild(1).GetComponent<TMP_Text>().text);
        Assert.True(hub.tutoClicks.activeSelf);                  // the hub's own first-visit tutorial
        // Reading slot 0 back checks what the hub flow wrote to disk: a name starting with the
        // typed one, level 2 and equipped skill 11 in entry 5.
        SaveSlot saved = hub.betweenScenes.Load(0);
        Assert.StartsWith("Ayla", saved.playerName);
        Assert.True(saved.noNewGame);
        Assert.Equal(2, saved.level);
        Assert.Equal(11, saved.equippedSkills[5].equippedSkill);
    }

    [Fact]
    public void FromTheHubABattleIsWonAndTheHubShowsItsStars()
    {
        GameObject database = Object.Instantiate(DatabasePrefab.Asset);
        Object.DontDestroyOnLoad(database);
        BetweenScenes bS = database.GetComponent<BetweenScenes>();
        bS.noNewGame = true;
        // Seven entries, with only the first stage holding a rank.
        bS.receivedRanks = new List<int> { 4, -2, -2, -2, -2, -2, -2 };
        Load("BattleSelect");
        InitializeBattleSelect hub = Hub();
        // The battle panel needs 0.6 seconds to slide in before ToBattle is called.
        hub.BattleBackChange(true);
        Host.StepSeconds(0.6f);
        hub.ToBattle();

        BattleDriver d = Battle();
        Assert.Equal(0, d.bl.troopId);
        d.Begin();
        // With the enemy at 1 HP, one attack wins. After card 0, successive cards are flipped
        // while the driver answers "NEXT CARD", so the loop stops at the first other answer.
        d.bl.enemyCurrentHP = 1;
        d.Flip(0);
        for (int c = 1; d.Flip(c) == "NEXT CARD"; c++) { }
        Assert.Equal("WIN", d.Attack());
        d.Win();
        d.bl.LoadBattleSelect();

        hub = Hub();
        // The win moves currentStage from 0 to 1, and the rank won is saved at index 1 of
        // receivedRanks.
        Assert.Equal(1, hub.currentStage);
        Assert.Equal(5, LitStars(hub));
        Assert.Equal("300", Gold);
        Assert.Equal(4, hub.betweenScenes.Load(0).receivedRanks[1]);
    }
}
