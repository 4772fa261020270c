/*
 * Drives the battle-select hub from a Database object built as the main menu's continue path would
 * leave it, then checks what the hub reads from it and writes back. Arrive builds that Database
 * and Enter loads the hub and waits out its black screen, which blocks clicks until it fades.
 * Tests then call the hub's button methods directly, step time past each 0.6 s slide, and read UI
 * children by index, slot 0's save or the active scene. Touch feeds simulated fingers through one
 * host step before the hub's tutorial touch handler runs.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleSelectTests : GameTest
{
    internal static InitializeBattleSelect Hub { get { return Camera.main.GetComponent<InitializeBattleSelect>(); } }
    internal static TMP_Text Text(GameObject go, params int[] path)
    {
        Transform t = go.transform;
        // Each index steps one child deeper, so Text(go, 1, 2, 1) reads child 1, then its child 2,
        // then that child's child 1.
        foreach (int i in path) t = t.GetChild(i);
        return t.GetComponent<TMP_Text>();
    }

    /// <summary>The Database as the menu's continue path leaves it (kept across scenes, slot 0 copied in).</summary>
    internal static BetweenScenes Database(bool noNewGame = true, int stage = 0, params int[] ranks)
    {
        GameObject database = Object.Instantiate(DatabasePrefab.Asset);
        // The Database survives scene loads, so the hub and every later scene find this same
        // object by its tag.
        Object.DontDestroyOnLoad(database);
        BetweenScenes bS = database.GetComponent<BetweenScenes>();
        bS.slot = 0;
        bS.noNewGame = noNewGame;
        // battleback is the stage shown; troop is set to the same number here, and the hub
        // replaces it with that stage's troop (stage 6 gives troop 7).
        bS.battleback = bS.troop = stage;
        // One rank per stage: the highest star index won, -1 for a seen but unwon stage and -2 for
        // one not reached; with no ranks given the prefab's list stays.
        if (ranks.Length > 0) bS.receivedRanks = new List<int>(ranks);
        bS.rankScore = new List<int> { 0, 0, 0, 0, 0, 0, 0 };
        return bS;
    }

    /// <summary>Loads the hub over that Database and steps until its black screen has faded (it blocks clicks till then).</summary>
    internal static InitializeBattleSelect Arrive(bool noNewGame = true, int stage = 0, params int[] ranks)
    {
        Database(noNewGame, stage, ranks);
        return Enter();
    }

    /// <summary>Loads the hub over the Database already made and steps until the black screen has faded.</summary>
    internal static InitializeBattleSelect Enter()
    {
        Load("BattleSelect");
        InitializeBattleSelect hub = Hub;
        StepUntil(() => !hub.blackScreen.activeSelf);
        return hub;
    }

    static int LitStars(InitializeBattleSelect hub)
    {
        int lit = 0;
        // A stage's stars hang under the title's first child, and a star counts when its own first
        // child is active, so lit stars equal the stage's rank + 1 (rank -1 gives 0).
        foreach (Transform star in hub.titleText.transform.GetChild(0)) if (star.GetChild(0).gameObject.activeSelf) lit++;
        return lit;
    }

    static void Touch(InitializeBattleSelect hub, int fingers = 1, TouchPhase phase = TouchPhase.Ended)
    {
        // Every finger gets its own id so several touches can share a frame, and the host step
        // lets them register before TouchTuto reads them.
        for (int i = 0; i < fingers; i++) Input.AddTouch(new Touch { fingerId = i, phase = phase });
        Host.Step();
        hub.TouchTuto();
    }

    [Fact]
    public void ContinuingAFilledSlotFromTheMenuOpensTheHub()
    {
        // Stage 1 with rank 0 means one star there, and the later stages stay unreached.
        BetweenScenes old = Database(true, 1, 2, 0, -1, -2, -2, -2, -2);
        Host.Step();
        GameDatabase dB = old.GetComponent<GameDatabase>();
        dB.gameCharacters[1].name = "Ayla";
        dB.gameCharacters[1].level = 2;
        dB.gameCharacters[1].exp = 40;
        dB.gold = 340;
        dB.systemOptions.language = 1;
        dB.gameCharacters[1].learnedTopSkills[0].newSkill = true;
        dB.inventory.equipment.Add(new Equipment(2, 0, 1, Equipment.ItemType.Weapon, true));
        // The edited data goes through a real save so the menu's continue can load slot 0 back
        // into the Database.
        old.Save(0);
        Load("MainMenu");
        Host.Step();
        // NewName(0) on a filled slot continues it and leads to the hub.
        Camera.main.GetComponent<MainMenuManager>().NewName(0);
        StepUntil(() => Host.ActiveScene == "BattleSelect");
        Host.Step();

        InitializeBattleSelect hub = Hub;
        dB = hub.dB;
        Assert.Same(GameObject.FindWithTag("Database"), dB.gameObject);
        Assert.Equal("Ayla", Text(hub.header, 0).text);
        Assert.Equal("Lv. 2", Text(hub.header, 1, 1).text);
        // The bar fill is exp over expLvl[1], the level 2 threshold: 40 / expLvl[1].
        Assert.Equal(40f / dB.gameCharacters[1].expLvl[1], hub.header.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount, 3);
        Assert.Equal("340", Text(GameObject.FindWithTag("Gold"), 0).text);
        Assert.Equal(1, hub.currentStage);
        // maxStages is one less than the battleback count, the index of the last stage.
        Assert.Equal(dB.battlebacks.Count - 1, hub.maxStages);
        Assert.Same(dB.battlebacks[1].battleback, hub.BattleBack.GetComponent<Image>().sprite);
        // The title uses name[1] because language 1 was saved.
        Assert.Equal(dB.battlebacks[1].name[1], hub.titleText.GetComponent<TMP_Text>().text);
        Assert.Equal(1, LitStars(hub));
        Assert.True(hub.leftButton.activeSelf);
        Assert.True(hub.rightButton.activeSelf);
        // The new learned skill and the new weapon light three of the five "new" markers, and
        // markers 2 and 4 stay hidden.
        Assert.True(hub.newGOs[0].activeSelf && hub.newGOs[1].activeSelf && hub.newGOs[3].activeSelf);
        Assert.False(hub.newGOs[2].activeSelf || hub.newGOs[4].activeSelf);
        Assert.False(hub.tutoClicks.activeSelf);
        Assert.False(hub.EquipMenu.activeSelf || hub.ShopMenu.activeSelf);
        StepUntil(() => !hub.blackScreen.activeSelf);
    }

    [Fact]
    public void FirstArrivalOfANewGameSavesAndRunsTheFourStepTutorial()
    {
        // A new game's first arrival sets noNewGame both in memory and in slot 0's save, so the
        // tutorial does not run again.
        InitializeBattleSelect hub = Arrive(false);
        BetweenScenes bS = hub.betweenScenes;
        Assert.True(bS.noNewGame);
        Assert.True(bS.Load(0).noNewGame);
        Assert.True(hub.tutoClicks.activeSelf && hub.clickBlock.activeSelf);
        TMP_Text box = Text(hub.textBox, 0);
        GameObject arrow = hub.textBox.transform.GetChild(1).gameObject;
        for (int step = 0; step < 4; step++)
        {
            int s = step;
            // Each step waits until its text, in the saved language, is fully revealed; every step
            // but the last (index 3) must also show the arrow.
            StepUntil(() => hub.textBox.activeSelf && box.text == hub.tutoStrings[s].tutoStrings[hub.dB.systemOptions.language]
                && box.maxVisibleCharacters == box.textInfo.characterCount && (s == 3 || arrow.activeSelf));
            if (step == 0)
            {
                // Two fingers, or a finger still down, do not advance.
                Touch(hub, 2);
                // Two fingers at once, or a finger still down (Began), must not advance; the arrow
                // still shows half a second later.
                Touch(hub, 1, TouchPhase.Began);
                Host.StepSeconds(0.5f);
                Assert.True(arrow.activeSelf);
            }
            Touch(hub);
        }
        StepUntil(() => !hub.textBox.activeSelf);
        Assert.False(hub.clickBlock.activeSelf);
        Assert.False(hub.tutoClicks.activeSelf);
    }

    [Fact]
    public void TouchingDuringTheRevealShowsTheWholeText()
    {
        InitializeBattleSelect hub = Arrive(false);
        TMP_Text box = Text(hub.textBox, 0);
        // Waits until the reveal has started, so the touch lands part way through the text.
        StepUntil(() => box.maxVisibleCharacters > 2);
        Touch(hub);
        Host.Step();
        Assert.Equal(box.textInfo.characterCount, box.maxVisibleCharacters);
        Assert.True(hub.textBox.transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void ArrowsWalkTheStagesAndToBattleLoadsItsTroop()
    {
        // An empty Battle scene is registered so ToBattle has a scene to load.
        Host.RegisterScene("Battle", () => { });
        InitializeBattleSelect hub = Arrive(true, 0, 4, 1, 0, -1, -2, -2, -2);
        BetweenScenes bS = hub.betweenScenes;
        GameDatabase dB = hub.dB;
        hub.BattleBackChange(true);
        // The second arrow press comes during the 0.6 s slide and is ignored, so the hub moves
        // only one stage, from 0 to 1.
        hub.BattleBackChange(true);
        Host.StepSeconds(0.6f);
        Assert.Equal(1, hub.currentStage);
        Assert.Equal(1, bS.battleback);
        // Stage 1 plays troop 0; stage 0 plays troop 3, per the mapping in the stage-walk test.
        Assert.Equal(0, bS.troop);
        Assert.Equal(dB.battlebacks[1].name[dB.systemOptions.language], hub.titleText.GetComponent<TMP_Text>().text);
        Assert.Equal(2, LitStars(hub));
        Assert.Equal(Vector3.zero, hub.BattleBack.transform.localPosition);
        // After the slide the backdrop rests at zero and the right button at x 800.
        Assert.Equal(new Vector3(800, 0, 0), hub.rightButton.transform.localPosition);
        hub.BattleBackChange(false);
        Host.StepSeconds(0.6f);
        Assert.Equal(0, hub.currentStage);
        Assert.Equal(3, bS.troop);
        // Stage 0's rank 4 lights all five stars.
        Assert.Equal(5, LitStars(hub));

        hub.OpenBattleInfo();
        GameObject info = hub.battleInfoWindow;
        Assert.True(info.activeSelf);
        Assert.Same(dB.enemies[3].enemyImage, info.transform.GetChild(2).GetComponent<Image>().sprite);
        Assert.Equal(dB.troops[3].name[dB.systemOptions.language], Text(info, 2, 0).text);
        Assert.Equal(dB.troops[3].rewards[4].gold.ToString(), Text(info, 1, 4, 1, 1).text);
        // The info window shows the stage's troop: its enemy image, its name and star 4's gold,
        // with star 4's earned mark shown.
        Assert.True(info.transform.GetChild(1).GetChild(4).GetChild(0).gameObject.activeSelf);

        // Starting the battle keeps stage 0's troop 3 and battleback 0 for the Battle scene.
        hub.ToBattle();
        StepUntil(() => Host.ActiveScene == "Battle");
        Assert.Equal(3, bS.troop);
        Assert.Equal(0, bS.battleback);
    }

    [Fact]
    public void EachStageHasItsTroopAndTheEndsHideTheirArrow()
    {
        // The last stage, index 6, plays troop 7 and has no right arrow; with rank -1 the
        // leaderboard button stays hidden.
        InitializeBattleSelect hub = Arrive(true, 6, 4, 4, 4, 4, 4, 4, -1);
        BetweenScenes bS = hub.betweenScenes;
        Assert.Equal(7, bS.troop);
        Assert.False(hub.rightButton.activeSelf);
        Assert.True(hub.leftButton.activeSelf);
        Assert.False(hub.leaderboard.activeSelf);
        // Troops of stages 0-5, checked while walking left from stage 6 to stage 0, where the left
        // arrow hides.
        int[] troops = { 3, 0, 4, 1, 5, 6 };
        for (int stage = 5; stage >= 0; stage--)
        {
            hub.BattleBackChange(false);
            Host.StepSeconds(0.6f);
            Assert.Equal(troops[stage], bS.troop);
        }
        Assert.False(hub.leftButton.activeSelf);
        Assert.True(hub.rightButton.activeSelf);
    }

    [Fact]
    public void AStageWithoutRankIsTheLastOpenOneAndAnUnseenEnemyIsHidden()
    {
        InitializeBattleSelect hub = Arrive(true, 1, 0, -1, -2, -2, -2, -2, -2);
        // Rank -1 makes stage 1 the last open one, so no right arrow and no stars.
        Assert.False(hub.rightButton.activeSelf);
        Assert.Equal(0, LitStars(hub));
        // Switching the rank to -2 after arrival makes the info window treat the enemy as never
        // seen: a black silhouette, "????" for its texts and no best time.
        hub.betweenScenes.receivedRanks[1] = -2;
        hub.OpenBattleInfo();
        Transform enemy = hub.battleInfoWindow.transform.GetChild(2);
        Assert.Equal(new Color(0, 0, 0, 1), enemy.GetComponent<Image>().color);
        Assert.Equal("????", Text(enemy.gameObject, 0).text);
        Assert.Equal("????", Text(enemy.gameObject, 1, 0, 0).text);
        Assert.Equal("-- : --", Text(hub.battleInfoWindow, 3, 0).text);
    }

    [Fact]
    public void PanelsSlideBetweenEquipBattleAndShop()
    {
        InitializeBattleSelect hub = Arrive();
        float w = hub.panelDisplaceX;
        hub.OpenPanel(0);
        // The second call comes while the first slide holds the click block, so it is ignored and
        // only the equip panel opens.
        hub.OpenPanel(2);
        Assert.True(hub.clickBlock.activeSelf);
        Host.StepSeconds(0.6f);
        Assert.True(hub.EquipMenu.activeSelf);
        Assert.Equal(Vector3.zero, hub.EquipMenu.transform.localPosition);
        // Panels sit one panelDisplaceX apart: equip, battle and shop in a row, the open one at
        // zero.
        Assert.Equal(new Vector3(w, 0, 0), hub.BattleMenu.transform.localPosition);
        Assert.Equal(new Vector3(2 * w, 0, 0), hub.ShopMenu.transform.localPosition);
        Assert.False(hub.clickBlock.activeSelf);
        // The same call from the equip panel slides back to battle and deactivates equip; a call
        // with 2 from battle opens the shop and leaves equip two widths left.
        hub.OpenPanel(0);
        Host.StepSeconds(0.6f);
        Assert.Equal(Vector3.zero, hub.BattleMenu.transform.localPosition);
        Assert.False(hub.EquipMenu.activeSelf);
        hub.OpenPanel(2);
        Host.StepSeconds(0.6f);
        Assert.True(hub.ShopMenu.activeSelf);
        Assert.Equal(Vector3.zero, hub.ShopMenu.transform.localPosition);
        Assert.Equal(new Vector3(-2 * w, 0, 0), hub.EquipMenu.transform.localPosition);
    }

    [Fact]
    public void StatusAndPlayerStatWindowsShowTheHeroAndTheStars()
    {
        InitializeBattleSelect hub = Arrive(true, 0, 4, 2, 0, -1, -2, -2, -2);
        GameDatabase dB = hub.dB;
        GameCharacters hero = dB.gameCharacters[1];
        hub.OpenStatusWindow();
        GameObject status = hub.headerStatusWindow;
        Assert.True(status.activeSelf);
        // Ranks 4, 2 and 0 give 5 + 3 + 1 = 9 stars; ranks -1 and -2 give none, out of 7 stages ×
        // 5 = 35.
        Assert.Equal("9 / 35", Text(status, 7, 1).text);
        Assert.Equal(dB.gold.ToString(), Text(status, 6, 0).text);
        // The exp shown is over expLvl[level - 1], the threshold of the current level.
        Assert.Equal(hero.exp + " / " + hero.expLvl[hero.level - 1], Text(status, 1, 2).text);
        Assert.Equal((hero.baseHp + hero.gearHp).ToString(), Text(status, 3, 0, 1).text);
        Assert.Equal(dB.weapons[hero.equippedWeapon].name[dB.systemOptions.language], Text(status, 4, 1).text);
        Assert.Same(hero.faceImage[hero.equippedArmor - 1], status.transform.GetChild(2).GetChild(0).GetComponent<Image>().sprite);

        hub.OpenPlayerStatWindow();
        Assert.True(hub.playerStatWindow.activeSelf);
        Assert.EndsWith("(" + dB.armors[hero.equippedArmor].physicalArmor + ")", Text(hub.playerStatWindow, 1, 2, 1).text);
    }

    [Fact]
    public void OptionsChangeTheLanguageAndMuteTheMixers()
    {
        InitializeBattleSelect hub = Arrive();
        GameDatabase dB = hub.dB;
        hub.OpenOptions();
        hub.OpenLanguageWindow();
        Assert.True(hub.optionsWindow.activeSelf && hub.selectLanguageWindow.activeSelf);
        // Language 0 is applied by SetLanguage, and translated labels and the equipped weapon's
        // name are redrawn with it.
        hub.SetLanguage(0);
        hub.CloseLanguageWindow();
        Assert.False(hub.selectLanguageWindow.activeSelf);
        Assert.Equal(0, dB.systemOptions.language);
        Assert.Equal("Tienda", hub.translatables[2].textComponent[0].text);
        Assert.Equal(dB.weapons[dB.gameCharacters[1].equippedWeapon].name[0], Text(hub.EquipMenu, 0, 0, 1).text);

        hub.MuteBGM();
        // Both mutes set their mixer to -80 dB and their flag; the SE button takes its muteSound
        // sprite.
        hub.MuteSE();
        DatabasePrefab.BGMmixer.GetFloat("musicVolume", out float music);
        DatabasePrefab.SEmixer.GetFloat("sfxVolume", out float sfx);
        Assert.Equal(-80f, music);
        Assert.Equal(-80f, sfx);
        Assert.True(hub.betweenScenes.bgmMuted && hub.betweenScenes.seMuted);
        Transform se = hub.optionsWindow.transform.GetChild(4);
        Assert.Same(se.GetComponent<SoundOff>().muteSound, se.GetComponent<Image>().sprite);
        // A second MuteSE restores 0 dB and hides the button's child 0.
        hub.MuteSE();
        DatabasePrefab.SEmixer.GetFloat("sfxVolume", out sfx);
        Assert.Equal(0f, sfx);
        Assert.False(se.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void TheEquippedGearIsDrawnOnTopAndBack()
    {
        InitializeBattleSelect hub = Arrive();
        BetweenScenes bS = hub.betweenScenes;
        hub.PlayerOnTop();
        foreach (Transform part in hub.playerModel.transform)
        {
            // Parts tagged with the Database's weaponTag or armorTag are the equipped gear: they
            // draw at queue 5000 and stay visible, and other tagged parts are hidden with queue
            // -1.
            bool equipped = part.tag == bS.weaponTag || part.tag == bS.armorTag;
            Assert.Equal(equipped ? 5000 : -1, part.GetComponent<Renderer>().material.renderQueue);
            Assert.Equal(equipped || part.tag == "Untagged", part.gameObject.activeSelf);
        }
        hub.PlayerOnBottom();
        // Going back to the bottom resets the weapon's render queue to 0.
        Assert.Equal(0, GameObject.FindWithTag(bS.weaponTag).GetComponent<Renderer>().material.renderQueue);
    }

    [Fact]
    public void ToMainMenuSavesTheStageAndLoadsTheMenu()
    {
        InitializeBattleSelect hub = Arrive(true, 0, 0, -1, -2, -2, -2, -2, -2);
        hub.BattleBackChange(true);
        Host.StepSeconds(0.6f);
        hub.ToMainMenu();
        // ToMainMenu saves right away: slot 0 already holds stage 1 before the menu scene has
        // loaded.
        Assert.Equal(1, hub.betweenScenes.Load(0).stage);
        StepUntil(() => Host.ActiveScene == "MainMenu");
    }

    [Fact]
    public void BackToMainMenuLeavesWithoutSavingAndTheExitWindowOpens()
    {
        InitializeBattleSelect hub = Arrive();
        hub.OpenExitWindow();
        Assert.True(hub.exitWindow.activeSelf && hub.clickBlock.activeSelf);
        hub.BackToMainMenu();
        StepUntil(() => Host.ActiveScene == "MainMenu");
        // BackToMainMenu only leaves: no save file is written.
        Assert.False(System.IO.File.Exists(SaveFile));
    }
}
