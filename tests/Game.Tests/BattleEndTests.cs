/*
 * Drives whole battles through BattleDriver and the host's simulated clock, then checks what ends
 * them and what surrounds them. The Won helper plays every victory to the Win state, after
 * optional database setup and time on the clock, and the test reads the rewards panel, the
 * database and slot 0's save. The rest cover losing, the tutorial battle and its typewriter, the
 * rank clock, pause and mute, the dragon, golem and hero animation events, the animator state
 * behaviours and the debug card. Scene changes are awaited with StepUntil on Host.ActiveScene.
 */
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
        // setup runs against the database before the battle scene starts, so troop data, ranks and
        // hero stats must be changed there and not after Load.
        BattleDriver d = BattleDriver.Load(troop, setup: setup);
        d.Begin();
        // Time is stepped before the kill so the win is scored at that clock value; Won(0,
        // seconds: 121) is how the slow-win test loses two stars.
        if (seconds > 0) Host.StepSeconds(seconds);
        // At 1 HP any hit ends the battle, so the attack below always reaches the WIN state
        // whatever the card's damage.
        d.bl.enemyCurrentHP = 1;
        // Both first cards are given known skills before they are flipped, so the second flip
        // reliably gives ATTACK and not whatever the shuffle dealt.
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
        // Child 4 of the rewards panel holds the five star slots, and a star counts as earned when
        // its first child is active; index i is star i.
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
        // receivedRanks holds the highest star index won per stage, so five stars store 4 and
        // three stars store 2 (see the slow-win test); -1 marks a seen but unwon stage.
        Assert.Equal(4, bl.betweenScenes.receivedRanks[1]);
        // Stage 1 (tier 1): gold 20..100 and exp 30..50 per star.
        Assert.Equal("300", bl.goldText.text);
        Assert.Equal("Lv: 3", bl.levelText.text);                 // 200 exp: 50 to level 2, 100 to level 3
        // 200 - 50 - 100 leaves 50 exp toward level 3's threshold of 160.
        Assert.Equal("50 / 160", bl.curExpText.text);
        Assert.Equal("130 / 130", bl.playerHpNumbers.text);
        // The hero is gameCharacters[1]; a learned card is flagged newSkill so the hub can mark
        // it.
        Assert.Contains(Hero(bl).learnedTopSkills, s => s.orgSkillID == 8 && s.newSkill);   // star 1: a card
        Assert.Equal(14, Hero(bl).equippedSkills[6].equippedSkill);                           // star 4: the first special card
        Assert.Equal(2, dB.cards);
        Assert.Same(dB.skills[14].skillImage, bl.loot.transform.GetChild(4).GetComponent<Image>().sprite);

        // The exp and base HP are written back to the hero only on the way out to the hub, which
        // is why they are checked after BattleSelect has loaded.
        bl.LoadBattleSelect();
        StepUntil(() => Host.ActiveScene == "BattleSelect");
        Assert.Equal(50, Hero(bl).exp);
        Assert.Equal(120, Hero(bl).baseHp);
        // Slot 0's save is read back to prove the hub transition wrote level, gold and the win's
        // seconds into rankScore for stage 1.
        SaveSlot saved = bl.betweenScenes.Load(0);
        Assert.Equal(3, saved.level);
        Assert.Equal(300, saved.gold);
        Assert.Equal(bl.seconds, saved.rankScore[1]);
    }

    [Fact]
    public void OnlyNewStarsPayAndOwnedLootIsNotGivenAgainAndTheExactThresholdLevelsUp()
    {
        // Stage 1 at level 2 with stars 0-3 owned: the card of star 1 is owned already.
        BattleDriver d = Won(0, (dB, bS) =>
        {
            // Rank 3 means stars 0-3 are owned, so only star 4 is new and only it pays gold and
            // exp.
            bS.receivedRanks[1] = 3;
            dB.gameCharacters[1].level = 2;
            dB.gameCharacters[1].exp = 50;
            dB.gameCharacters[1].baseHp = 110;
        });
        BattleLoader bl = d.bl;
        Assert.Equal(new[] { true, true, true, true, true }, Stars(bl));
        Assert.Equal("100", bl.goldText.text);                      // star 4 alone
        Assert.Equal("Lv: 3", bl.levelText.text);                   // 50 + 50 = 100, level 2's threshold
        Assert.Equal("0 / 160", bl.curExpText.text);
        // Displayed max HP grows by 10 per level gained, as in the first test where two levels
        // also end on 130.
        Assert.Equal("130 / 130", bl.playerHpNumbers.text);         // one level: +10
        Assert.DoesNotContain(Hero(bl).learnedTopSkills, s => s.orgSkillID == 8);
        // Loot slot 1 (star 1's card) stays hidden because that card is owned, and the card count
        // stays at 1.
        Assert.False(bl.loot.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(1, bl.databaseScript.cards);
    }

    [Theory]
    [InlineData(4, 30, 30)]                                         // all stars owned: no EXP, the bar stays
    [InlineData(3, 50, 0)]                                          // 50 + 50 lands on level 2's 100: the bar ends empty
    public void TheExpKeptIsWhereTheBarEnds(int ranks, int exp, int kept)
    {
        // Case 1: rank 4 owns every star, so no exp is earned and the 30 stays. Case 2: 50 exp
        // from star 4 plus the stored 50 reaches level 2's threshold of 100 exactly, leaving 0.
        BattleLoader bl = Won(0, (dB, bS) => { bS.receivedRanks[1] = ranks; dB.gameCharacters[1].level = 2; dB.gameCharacters[1].exp = exp; }).bl;
        bl.LoadBattleSelect();
        StepUntil(() => Host.ActiveScene == "BattleSelect");
        // The hero's exp and the saved exp must agree, so what is kept is the bar's remainder
        // after leveling, not the raw total earned.
        Assert.Equal((kept, kept), (Hero(bl).exp, bl.betweenScenes.Load(0).exp));
    }

    [Theory]
    [InlineData(9, 750)]
    [InlineData(10, 0)]
    public void TheLevelCapStopsLevelUpsAndLeavesTheBarFull(int level, int exp)
    {
        // Level 9 with 750 exp and level 10 with 0 both end at level 10, where the exp text is
        // blank and the bar (rewards child 3) is drawn full.
        BattleLoader bl = Won(0, (dB, bS) => { dB.gameCharacters[1].level = level; dB.gameCharacters[1].exp = exp; }).bl;
        Assert.Equal("Lv: 10", bl.charLevelText.GetComponent<TMP_Text>().text);
        Assert.Equal("", bl.curExpText.text);
        Assert.Equal(1f, bl.rewards.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void ASlowWinEarnsTheStarsOfItsTimeRank()
    {
        // 121 s passes the 60 s and 120 s limits of troop 0, so only stars 0-2 are earned and rank
        // 2 is stored.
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
        // The last stage with stars 0-2 won: star 3 gives a weapon the player owns already, star 4
        // the card that completes the collection and the 35th star.
        BattleDriver d = Won(7, (dB, bS) =>
        {
            bS.battleback = 6;
            // Seven stages: every earlier one at rank 4 and the last at rank 2, so stars 3 and 4
            // of the last stage are new and together reach 35 stars.
            bS.receivedRanks = new System.Collections.Generic.List<int> { 4, 4, 4, 4, 4, 4, 2 };
            // One card short of maxCards, so star 4's card completes the collection.
            dB.cards = dB.maxCards - 1;
            // Star 3's reward is turned into object type 1 with id 4, which the checks below find
            // as a Weapon, matching the weapon added to the inventory.
            dB.troops[7].rewards[3].objectRewardType = 1;
            dB.troops[7].rewards[3].rewardObjectId = 4;
            dB.inventory.equipment.Add(new Equipment(4, 0, 1, Equipment.ItemType.Weapon, false));
            // Sign-in is allowed or refused before LoginGooglePlay runs, so the win sees the
            // matching signed-in state when reporting.
            SignInStandIn.AllowSignIn = signedIn;
            bS.GetComponent<GooglePlayLogging>().LoginGooglePlay();
        });
        BattleLoader bl = d.bl;
        var owned = bl.databaseScript.inventory.equipment.Where(e => e.objectID == 4 && e.itemType == Equipment.ItemType.Weapon).ToList();
        // The owned weapon is added again rather than skipped, and the new copy is the one flagged
        // newItem.
        Assert.Equal(2, owned.Count);
        Assert.True(owned[1].newItem);
        bl.LoadBattleSelect();
        // Leaving the first clear of the last stage goes to Credits instead of the hub, with
        // backToSelect set on the database.
        StepUntil(() => Host.ActiveScene == "Credits");                    // the first clear of the last stage
        Assert.True(bl.databaseScript.backToSelect);
        string[] expected = { "ACHIEVEMENT_ID_PLACEHOLDER", "ACHIEVEMENT_ID_PLACEHOLDER_1", "ACHIEVEMENT_ID_PLACEHOLDER_2", "ACHIEVEMENT_ID_PLACEHOLDER_3" };
        // Reported achievement keys are sorted so the check does not depend on reporting order;
        // signed out, none are recorded.
        Assert.Equal(signedIn ? expected : new string[0], SignInStandIn.Progress.Keys.OrderBy(k => k));
        Assert.Equal(signedIn, SignInStandIn.Scores.ContainsKey("LEADERBOARD_ID_PLACEHOLDER"));
    }

    [Fact]
    public void LosingMarksTheEnemySeenSavesAndOpensTheHub()
    {
        BattleDriver d = BattleDriver.Load(0);
        BattleLoader bl = d.bl;
        d.Begin();
        // nextTurn = 1 makes the next turn the enemy's, and 5 HP is low enough for one enemy hit
        // to end the player.
        bl.nextTurn = 1;
        bl.playerCurrentHP = 5;
        Assert.Equal("ENEMY TURN", d.NextTurn());
        Assert.Equal("LOSE", d.EnemyTurn());                               // an enemy hit that empties the player's HP
        Assert.True(bl.playerDead);
        Assert.Contains("Dead", bl.playerAnimator.triggers);
        // The driver's state is set by hand because Lose and GameOver are called directly rather
        // than reached by the driver.
        d.State = "Lose";
        bl.Lose();
        bl.GameOver();
        StepUntil(() => Host.ActiveScene == "BattleSelect");
        // -1 records that the stage's enemy has been seen without a win, both in memory and in
        // slot 0's save.
        Assert.Equal(-1, bl.betweenScenes.receivedRanks[1]);
        Assert.Equal(-1, bl.betweenScenes.Load(0).receivedRanks[1]);
    }

    [Theory]
    [InlineData(true, "BattleSelect")]
    [InlineData(false, "MainMenu")]
    public void LeavingTheTutorialBattleRestoresTheSpecialSkillOrReturnsANewGameToTheMenu(bool noNewGame, string scene)
    {
        // noNewGame decides the exit: a continued game goes back to the hub, a new game returns to
        // the main menu.
        BattleDriver d = BattleDriver.Load(DatabasePrefab.TutorialTroop, setup: (dB, bS) => bS.noNewGame = noNewGame);
        d.Await("START");
        d.bl.Countdown();
        d.Await("START");
        // While the tutorial battle runs, special skill slot 5 holds 50; leaving from a continued
        // game puts 11 back.
        Assert.Equal(50, Hero(d.bl).equippedSkills[5].equippedSkill);
        d.bl.ReloadLevel();
        StepUntil(() => Host.ActiveScene == scene);
        if (noNewGame) Assert.Equal(11, Hero(d.bl).equippedSkills[5].equippedSkill);
    }

    [Fact]
    public void TheClockRunsAndTheRankDropsAtEachLimitUntilTheBattleEnds()
    {
        BattleDriver d = BattleDriver.Load(0, setup: (dB, bS) => dB.troops[0].timeRank[0] = 300);
        BattleLoader bl = d.bl;
        d.Begin();
        Host.StepSeconds(61);
        Assert.Equal("01:01", bl.timerText.text);
        Assert.Equal("<color=white>4</color=white><sprite=0> 02:00", bl.rankText.text);
        Assert.Equal(Color.yellow, bl.rankText.color);
        Host.StepSeconds(60);
        Assert.Equal("<color=white>3</color=white><sprite=0> 03:00", bl.rankText.text);
        Assert.Equal(Color.green, bl.rankText.color);
        Host.StepSeconds(60);
        Assert.Equal("<color=white>2</color=white><sprite=0> 04:00", bl.rankText.text);
        Assert.Equal(Color.cyan, bl.rankText.color);
        Host.StepSeconds(60);
        Assert.Equal("<color=white>1</color=white><sprite=0> 05:00", bl.rankText.text);
        Assert.Equal(Color.grey, bl.rankText.color);
        Host.StepSeconds(60);
        Assert.Equal("<color=white>1</color=white><sprite=0> -- : --", bl.rankText.text);
        Assert.Equal(Color.grey, bl.rankText.color);
        bl.enemyDead = true;
        string stopped = bl.timerText.text;
        Host.StepSeconds(2);
        Assert.Equal(stopped, bl.timerText.text);
        Assert.Equal("05:01", stopped);
    }

    [Fact]
    public void TheTutorialBattleWalksItsStepsToAnInstantWinThatOnlyShowsItsCard()
    {
        BattleDriver d = BattleDriver.Load(DatabasePrefab.TutorialTroop, setup: (dB, bS) => bS.battleback = 0);
        BattleLoader bl = d.bl;
        // UI child 1 is the clock, which the tutorial battle does not show.
        Assert.False(bl.UIRoot.transform.GetChild(1).gameObject.activeSelf);   // no clock
        d.Tutorial();
        string[] arrowSteps = { "Welcome", "Skill card", "No pair", "Remember", "Combo", "Enemy", "Special", "Effect", "Victory" };
        // Every arrow step's text is the entry at index 1 of the named tutoStrings entry, and
        // d.Shown must list them in exactly this order.
        Assert.Equal(arrowSteps.Select(n => bl.tutoStrings.First(t => t.name == n).tutoStrings[1]), d.Shown);
        Assert.Equal("Good job!", bl.rewardsHeaderText.text);
        Assert.Equal(11, Hero(bl).equippedSkills[5].equippedSkill);
        // The tutorial weakens the hero and then uses the potion, so the battle ends at full HP.
        Assert.Equal(bl.playerMaxHP, bl.playerCurrentHP);                    // weakened, then the potion
        TutoHighlight highlight = bl.specialSkillGO.transform.GetChild(0).GetComponent<TutoHighlight>();
        // The special skill's highlight is stopped and disabled once the tutorial has walked past
        // it.
        Assert.True(highlight.stop);
        Assert.False(highlight.enabled);

        d.Win();
        // The tutorial win shows all five stars and only skill 12's card in loot slot 4, without
        // adding to the card count.
        Assert.Equal(new[] { true, true, true, true, true }, Stars(bl));
        Assert.Same(bl.databaseScript.skills[12].skillImage, bl.loot.transform.GetChild(4).GetComponent<Image>().sprite);
        Assert.Equal(0, bl.databaseScript.cards);
        Assert.True(Hero(bl).equippedSkills[6].lockedSkill);
    }

    [Fact]
    public void ATouchDuringTheTypewriterShowsTheWholeTextAndOnlyOneLiftedFingerCounts()
    {
        BattleDriver d = BattleDriver.Load(DatabasePrefab.TutorialTroop);
        BattleLoader bl = d.bl;
        TMP_Text text = bl.infoMainText;
        d.Await("START");
        bl.Countdown();
        // Waits until the typewriter has revealed a few characters but not all, so the touch lands
        // mid-reveal.
        StepUntil(() => text.maxVisibleCharacters is > 2 and < 10);
        Input.AddTouch(new Touch { phase = TouchPhase.Ended });
        // Two touches end in the same frame (fingers 0 and 1); the text must stay partly hidden,
        // so a multi-finger touch does not complete it.
        Input.AddTouch(new Touch { fingerId = 1, phase = TouchPhase.Ended });
        Host.Step();
        bl.Touch();
        Host.Step();
        Assert.True(text.maxVisibleCharacters < text.textInfo.characterCount);
        // A single tap completes the reveal and shows the continue arrow.
        d.Tap();
        Host.Step();
        Assert.Equal(text.textInfo.characterCount, text.maxVisibleCharacters);
        Assert.True(bl.textArrow.activeSelf);
    }

    [Fact]
    public void PauseExitWindowAndMuteButtonsInBattle()
    {
        BattleDriver d = BattleDriver.Load(0);
        BattleLoader bl = d.bl;
        d.Begin();
        // OpenExitWindow toggles, so a second call closes the window it opened.
        bl.OpenExitWindow();
        Assert.True(bl.exitWindow.activeSelf);
        bl.OpenExitWindow();
        Assert.False(bl.exitWindow.activeSelf);

        // Each mute call toggles: -80 dB on the mixer and the flag set, then 0 dB and the flag
        // cleared. The SE button also swaps to its muteSound sprite.
        bl.MuteBGM();
        Assert.True(bl.betweenScenes.bgmMuted && bl.bgm.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(DatabasePrefab.BGMmixer.GetFloat("musicVolume", out float music) && music == -80f);
        bl.MuteBGM();
        Assert.True(DatabasePrefab.BGMmixer.GetFloat("musicVolume", out music) && music == 0f && !bl.betweenScenes.bgmMuted);
        bl.MuteSE();
        Assert.True(bl.betweenScenes.seMuted);
        Assert.Same(bl.se.GetComponent<SoundOff>().muteSound, bl.se.GetComponent<Image>().sprite);
        Assert.True(DatabasePrefab.SEmixer.GetFloat("sfxVolume", out float sfx) && sfx == -80f);

        PauseGame pause = UnityEngine.Object.FindObjectOfType<PauseGame>();
        // Pause toggles as well; the clock text does not move while timeScale is 0, and a second
        // call resumes at 1.
        pause.Pause();
        Host.Step();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(bl.pauseSreen.activeSelf && pause.transform.GetChild(2).gameObject.activeSelf);
        string clock = bl.timerText.text;
        Host.StepSeconds(2);
        Assert.Equal(clock, bl.timerText.text);
        pause.Pause();
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(bl.pauseSreen.activeSelf || pause.transform.GetChild(0).gameObject.activeSelf);
        // Unpause clears the paused flag and restores timeScale after a Pause, whatever the toggle
        // state.
        pause.Pause();
        pause.Unpause();
        Host.Step();
        Assert.False(pause.paused);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheDragonsSpecialRisesRainsProjectilesThatHitAndShakeThenItFliesOut()
    {
        BattleDriver d = BattleDriver.Load(7);
        BattleLoader bl = d.bl;
        d.Begin();
        bl.nextTurn = 1;
        Assert.Equal("ENEMY TURN", d.NextTurn());
        d.State = "Enemy Attack";
        // Troop 7's enemy attack picks skill 21, the slam that lifts the dragon and makes it rain
        // projectiles.
        bl.EnemyAttack();
        Assert.Equal(21, bl.enemySkill);                                   // Slam shakes the camera
        DragonSpecialEvents dragon = bl.enemyAnimator.GetComponent<DragonSpecialEvents>();
        Transform cam = Camera.main.transform;
        // The camera is tilted to 10 degrees first so the checks can prove the shake wobbles
        // around that tilt and puts it back exactly.
        cam.localEulerAngles = new Vector3(10, 0, 0);                      // a tilted camera shakes about its tilt
        dragon.LiftToMid();
        Host.StepSeconds(1.1f);
        Assert.Equal(-2f, dragon.transform.position.y, 3);
        StepUntil(() => bl.playerCurrentHP < bl.playerMaxHP);
        Assert.True(Camera.main.GetComponent<CameraShake>().enabled);
        Assert.True(Mathf.Abs(cam.localEulerAngles.x - 10) < 3);
        StepUntil(() => !Camera.main.GetComponent<CameraShake>().enabled);
        Assert.True(new Vector3(10, 0, 0) == cam.localEulerAngles);
        // Waits for a "Hit FX" child under the player's target, the bursts of projectile hits.
        StepUntil(() => bl.playerTarget.transform.Cast<Transform>().Any(t => t.name.StartsWith("Hit FX")));   // the bursts
        // Eight seconds is enough for the attack to finish: the DestroyDone trigger fires, the
        // dragon is back at local y 0 and no "Projectile" child is left on the enemy battler.
        Host.StepSeconds(8);
        Assert.Contains("DestroyDone", bl.enemyAnimator.triggers);
        Assert.Equal(0f, dragon.transform.localPosition.y, 3);
        Assert.DoesNotContain(bl.enemyBattler.transform.Cast<Transform>(), t => t.name.StartsWith("Projectile"));

        dragon.FlyOut();
        Host.StepSeconds(1f);
        Assert.True(dragon.transform.localPosition.y > 10f);
        Host.StepSeconds(1f);
        // Within two seconds of FlyOut the dragon climbs above y 10 and is deactivated.
        Assert.False(dragon.gameObject.activeSelf);
    }

    [Fact]
    public void TheGolemJumpsIntoPlaceWithItsShadowAndTurns()
    {
        BattleLoader bl = BattleDriver.Load(5).bl;
        ArmorEvents golem = bl.enemyAnimator.GetComponent<ArmorEvents>();
        // The golem waits above its place at y 3 with its shadow off until Jump runs.
        Assert.Equal(new Vector3(0, 3, 0), golem.transform.localPosition);
        Assert.False(golem.shadow.activeSelf);
        golem.Jump();
        Host.StepSeconds(0.6f);
        // After 0.6 s it has landed on combatPos, its shadow shows and sPro's field of view is 20.
        Assert.Equal(golem.combatPos, golem.transform.localPosition);
        Assert.True(golem.shadow.activeSelf);
        Assert.Equal(20f, golem.sPro.fieldOfView);
        Host.StepSeconds(0.5f);
        // The Turn flag is raised after landing and cleared about 0.6 s later, leaving the golem
        // turned to 90 degrees.
        Assert.True(bl.enemyAnimator.GetBool("Turn"));
        Host.StepSeconds(0.6f);
        Assert.False(bl.enemyAnimator.GetBool("Turn"));
        Assert.Equal(90f, golem.transform.localEulerAngles.y, 2);
    }

    [Fact]
    public void TheHerosEyesCloseAndBlinkAndHisFaceFollowsTheAnimatorStates()
    {
        BattleLoader bl = BattleDriver.Load(0).bl;
        Animator a = bl.playerAnimator;
        Parpados eyes = a.GetComponent<Parpados>();
        SkinnedMeshRenderer lids = eyes.parpados.GetComponent<SkinnedMeshRenderer>();
        // State behaviours are entered by hand with the hero's animator; CloseEyes halts the idle
        // blink and drives the lid blend shape to 100 within 1.1 s.
        new CloseEyes().OnStateEnter(a, default, 0);
        Host.StepSeconds(1.1f);
        Assert.True(eyes.stopIdle && eyes.parpados.activeSelf);
        Assert.Equal(100f, lids.GetBlendShapeWeight(0));
        // CloseAndOpen brings the lids back to 0 and hides them again within a second.
        new CloseAndOpen().OnStateEnter(a, default, 0);
        Host.StepSeconds(1f);
        Assert.False(eyes.stopIdle || eyes.parpados.activeSelf);
        Assert.Equal(0f, lids.GetBlendShapeWeight(0));

        Material face = a.transform.Cast<Transform>().First(t => t.tag == "Armor1").GetComponent<Renderer>().materials[0];
        new ChangeFace { face = ChangeFace.Faces.Angry }.OnStateEnter(a, default, 0);
        // Each face is an offset on the material's _BaseTex; with Weak at 0.8, Happy gives the
        // same 0.2 offset that ChangeFaceUpdate picks below.
        Assert.Equal(new Vector2(0, 0.8f), face.GetTextureOffset("_BaseTex"));
        a.SetFloat("Weak", 0.8f);
        new ChangeFace { face = ChangeFace.Faces.Happy }.OnStateEnter(a, default, 0);
        Assert.Equal(new Vector2(0, 0.2f), face.GetTextureOffset("_BaseTex"));   // weak: no smile

        ChangeFaceUpdate update = new ChangeFaceUpdate();
        update.OnStateEnter(a, default, 0);
        // Entering ChangeFaceUpdate resets the offset to zero; the next update applies the face
        // for the animator's current Weak value.
        Assert.Equal(Vector2.zero, face.GetTextureOffset("_BaseTex"));
        update.OnStateUpdate(a, default, 0);
        Assert.Equal(new Vector2(0, 0.2f), face.GetTextureOffset("_BaseTex"));
    }

    [Fact]
    public void StateBehavioursClearFlagsPlaceAndStopAnimatorsAndAntiResetRestoresAReenabledOne()
    {
        BattleLoader bl = BattleDriver.Load(0).bl;
        Animator a = bl.enemyAnimator;
        a.SetBool("Dodge", true);
        a.SetBool("Dead", true);
        // RemoveDodge and RemoveDead clear their bools on entering a state, so a finished dodge or
        // death does not replay.
        new RemoveDodge().OnStateEnter(a, default, 0);
        new RemoveDead().OnStateEnter(a, default, 0);
        Assert.False(a.GetBool("Dodge") || a.GetBool("Dead"));
        new StateEntry().OnStateEnter(a, default, 0);
        Assert.Equal(new Vector3(2.87f, -0.97f, -0.25f), a.transform.localPosition);
        // DisableAnimator turns the animator off on leaving its state.
        new DisableAnimator().OnStateExit(a, default, 0);
        Assert.False(a.enabled);

        a.enabled = true;
        a.SetBool("Dodge", true);
        a.Play("Dodge", 0, 0f);
        // AnimatorAntiReset keeps the animator's values and state across a deactivation: the Dodge
        // bool and the Dodge state are changed while inactive, and the original Dodge values are
        // back after reactivation.
        a.gameObject.AddComponent<AnimatorAntiReset>();
        a.gameObject.SetActive(false);
        a.SetBool("Dodge", false);                                        // a disabled animator forgets its values
        a.Play("Idle", 0, 0f);
        a.gameObject.SetActive(true);
        Assert.True(a.GetBool("Dodge"));
        Assert.Equal(Animator.StringToHash("Dodge"), a.GetCurrentAnimatorStateInfo(0).fullPathHash);
    }

    [Fact]
    public void TheDebugCardCyclesTheEquippedSkillsAndDealsItToEveryCard()
    {
        BattleDriver d = BattleDriver.Load(0);
        BattleLoader bl = d.bl;
        DebugCheats cheats = bl.UIRoot.GetComponentInChildren<DebugCheats>(true);
        cheats.gameObject.SetActive(true);
        Host.Step();
        GameCharacters hero = Hero(bl);
        // Before the player's turn a change is ignored and currentSkill stays 0.
        cheats.Change(true);                                              // ignored: no clicks before the player's turn
        Assert.Equal(0, cheats.currentSkill);
        d.Begin();
        // Stepping back from 0 wraps to 4, then two forward steps go 4 → 0 → 1; each click is
        // given 0.3 s before the next.
        cheats.Change(false);
        Assert.Equal(4, cheats.currentSkill);
        Host.StepSeconds(0.3f);
        cheats.Change(true);
        Host.StepSeconds(0.3f);
        cheats.Change(true);
        Host.StepSeconds(0.3f);
        Assert.Equal(1, cheats.currentSkill);
        Assert.Same(bl.databaseScript.skills[hero.equippedSkills[1].equippedSkill].skillImage, cheats.GetComponent<Image>().sprite);
        // CardClick deals the chosen skill (1) to every card on the table.
        cheats.CardClick();
        Assert.All(bl.cartas, c => Assert.Equal(1, c.GetComponent<CardManager>().skill));
    }
}
