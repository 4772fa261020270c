using System;
using System.Linq;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleEndTests : GameTest
{
    /// <summary>A battle played to the killing blow (the enemy left at 1 HP) after some seconds on the clock, then the Win state.</summary>
    static BattleDriver Won(int troop, Action<GameDatabase, BetweenScenes> setup = null, float seconds = 0)
    {
        BattleDriver d = BattleDriver.Load(troop, setup: setup);
        d.Begin();
        if (seconds > 0) Host.StepSeconds(seconds);
        d.bl.enemyCurrentHP = 1;
        d.bl.cartas[0].GetComponent<CardManager>().skill = 0;
        d.bl.cartas[1].GetComponent<CardManager>().skill = 1;
        d.Flip(0);
        Assert.Equal("ATTACK", d.Flip(1));
        Assert.Equal("WIN", d.Attack());
        d.Win();
        return d;
    }

    static bool[] Stars(BattleLoader bl)
    {
        return Enumerable.Range(0, 5).Select(i => bl.rewards.transform.GetChild(4).GetChild(i).GetChild(0).gameObject.activeSelf).ToArray();
    }

    static GameCharacters Hero(BattleLoader bl) { return bl.databaseScript.gameCharacters[1]; }

    [Fact]
    public void AQuickWinGivesFiveStarsGoldExpLevelsAndLootThenSavesAndOpensTheHub()
    {
        BattleDriver d = Won(0);
        BattleLoader bl = d.bl;
        GameDatabase dB = bl.databaseScript;
        Assert.Equal(new[] { true, true, true, true, true }, Stars(bl));
        // Stage 1 (tier 1): gold 20..100 and exp 30..50 per star.
        Assert.Equal("300", bl.goldText.text);
        Assert.Equal("200", bl.expText.text);
        Assert.Equal(300, dB.gold);
        Assert.Equal("Lv: 3", bl.levelText.text);                 // 200 exp: 50 to level 2, 100 to level 3
        Assert.Equal("50 / 160", bl.curExpText.text);
        Assert.Equal("130 / 130", bl.playerHpNumbers.text);
        Assert.Equal(4, bl.betweenScenes.receivedRanks[1]);
        Assert.True(bl.rewards.transform.GetChild(6).gameObject.activeSelf);
        Assert.Contains(Hero(bl).learnedTopSkills, s => s.orgSkillID == 8 && s.newSkill);   // star 1: a card
        Assert.Equal(14, Hero(bl).equippedSkills[6].equippedSkill);                           // star 4: the first special card
        Assert.False(Hero(bl).equippedSkills[6].lockedSkill);
        Assert.Equal(2, dB.cards);
        Assert.Same(dB.skills[14].skillImage, bl.loot.transform.GetChild(4).GetComponent<Image>().sprite);

        bl.LoadBattleSelect();
        StepUntil(() => Host.ActiveScene == "BattleSelect");
        Assert.Equal(3, Hero(bl).level);
        Assert.Equal(50, Hero(bl).exp);
        Assert.Equal(120, Hero(bl).baseHp);
        SaveSlot saved = bl.betweenScenes.Load(0);
        Assert.Equal(3, saved.level);
        Assert.Equal(300, saved.gold);
        Assert.Equal(4, saved.receivedRanks[1]);
        Assert.Equal(bl.seconds, saved.rankScore[1]);
    }

    [Fact]
    public void OnlyNewStarsPayAndOwnedLootIsNotGivenAgainAndTheExactThresholdLevelsUp()
    {
        // Stage 1 at level 2 with stars 0-3 owned: the card of star 1 is owned already.
        BattleDriver d = Won(0, (dB, bS) =>
        {
            bS.receivedRanks[1] = 3;
            dB.gameCharacters[1].level = 2;
            dB.gameCharacters[1].exp = 50;
            dB.gameCharacters[1].baseHp = 110;
        });
        BattleLoader bl = d.bl;
        Assert.Equal(new[] { true, true, true, true, true }, Stars(bl));
        Assert.Equal("100", bl.goldText.text);                      // star 4 alone
        Assert.Equal("50", bl.expText.text);
        Assert.Equal("Lv: 3", bl.levelText.text);                   // 50 + 50 = 100, level 2's threshold
        Assert.Equal("0 / 160", bl.curExpText.text);
        Assert.Equal("130 / 130", bl.playerHpNumbers.text);         // one level: +10
        Assert.DoesNotContain(Hero(bl).learnedTopSkills, s => s.orgSkillID == 8);
        Assert.False(bl.loot.transform.GetChild(1).gameObject.activeSelf);
        Assert.True(bl.loot.transform.GetChild(4).gameObject.activeSelf);
        Assert.Equal(1, bl.databaseScript.cards);
    }

    [Theory]
    [InlineData(9, 750)]
    [InlineData(10, 0)]
    public void TheLevelCapStopsLevelUpsAndLeavesTheBarFull(int level, int exp)
    {
        BattleLoader bl = Won(0, (dB, bS) => { dB.gameCharacters[1].level = level; dB.gameCharacters[1].exp = exp; }).bl;
        Assert.Equal("Lv: 10", bl.charLevelText.GetComponent<TMP_Text>().text);
        Assert.Equal("", bl.curExpText.text);
        Assert.Equal(1f, bl.rewards.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount);
        bl.LoadBattleSelect();
        Assert.Equal(10, Hero(bl).level);
    }

    [Fact]
    public void ASlowWinEarnsTheStarsOfItsTimeRank()
    {
        BattleLoader bl = Won(0, seconds: 121).bl;                  // past 60 and 120 s: three stars
        Assert.Equal(new[] { true, true, true, false, false }, Stars(bl));
        Assert.Equal(20 + 40 + 60, bl.databaseScript.gold);
        Assert.Equal(2, bl.betweenScenes.receivedRanks[1]);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void WinAchievementsAndTheLastStagesScoreAreReportedOnlyWhileSignedIn(bool signedIn)
    {
        BattleDriver d = BattleDriver.Load(7, setup: (dB, bS) =>
        {
            bS.battleback = 6;
            bS.receivedRanks = new System.Collections.Generic.List<int> { 4, 4, 4, 4, 4, 4, 3 };
            dB.cards = dB.maxCards - 1;                                // the last star's card completes the collection
        });
        BattleLoader bl = d.bl;
        SignInStandIn.AllowSignIn = signedIn;
        bl.Database.GetComponent<GooglePlayLogging>().LoginGooglePlay();
        d.Begin();
        bl.enemyCurrentHP = 1;
        bl.cartas[0].GetComponent<CardManager>().skill = 0;
        bl.cartas[1].GetComponent<CardManager>().skill = 1;
        d.Flip(0);
        d.Flip(1);
        Assert.Equal("WIN", d.Attack());
        d.Win();
        bl.LoadBattleSelect();
        StepUntil(() => Host.ActiveScene == "Credits");
        Assert.True(bl.databaseScript.backToSelect);
        string[] expected = { "ACHIEVEMENT_ID_PLACEHOLDER_1", "ACHIEVEMENT_ID_PLACEHOLDER_2", "ACHIEVEMENT_ID_PLACEHOLDER" };
        Assert.Equal(signedIn ? expected.OrderBy(s => s) : Enumerable.Empty<string>(), SignInStandIn.Progress.Keys.OrderBy(s => s));
        Assert.Equal(signedIn, SignInStandIn.Scores.ContainsKey("LEADERBOARD_ID_PLACEHOLDER"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AWeaponOnANewStarGoesIntoTheInventoryEvenIfOwnedAndReportsWhileSignedIn(bool signedIn)
    {
        // Stage 2 (troop 4): star 2 holds weapon 4, which the player owns already.
        BattleDriver d = BattleDriver.Load(4, setup: (dB, bS) =>
        {
            bS.battleback = 2;
            dB.inventory.equipment.Add(new Equipment(4, 0, 1, Equipment.ItemType.Weapon, false));
        });
        SignInStandIn.AllowSignIn = signedIn;
        d.bl.Database.GetComponent<GooglePlayLogging>().LoginGooglePlay();
        d.Begin();
        d.bl.enemyCurrentHP = 1;
        d.bl.cartas[0].GetComponent<CardManager>().skill = 0;
        d.bl.cartas[1].GetComponent<CardManager>().skill = 1;
        d.Flip(0);
        d.Flip(1);
        d.Attack();
        d.Win();
        var owned = d.bl.databaseScript.inventory.equipment.Where(e => e.objectID == 4 && e.itemType == Equipment.ItemType.Weapon).ToList();
        Assert.Equal(2, owned.Count);
        Assert.True(owned[1].newItem);
        Assert.Equal(signedIn, SignInStandIn.Progress.ContainsKey("ACHIEVEMENT_ID_PLACEHOLDER_3"));
    }
}
