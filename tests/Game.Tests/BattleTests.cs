/*
 * Exercises the Battle scene's BattleLoader through a BattleDriver. Each test loads a troop by
 * index and may start the battle and force card skill slots with Deal. It then drives play by
 * flipping cards, awaiting the state-machine events the loader sends (NEXT CARD, ATTACK, NEXT
 * TURN, WIN, ENEMY TURN) and stepping the host clock. Flipped bundles the load, start, deal and
 * flips that the attack tests share. Other tests call ApplyAttack, AddSkillToCombo, DoAttackHits
 * or EnemyAttack directly on an idle battle, to check damage, combos, effects and enemy skill
 * choice alone.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// Walks the path from the object's transform, each index choosing a child of the previous one.
    /// Text(go, 2, 0) therefore reads the first child of the third child, and returns that
    /// transform's TMP_Text.
    /// </summary>
    static TMP_Text Text(GameObject go, params int[] path)
    {
        Transform t = go.transform;
        foreach (int i in path) t = t.GetChild(i);
        return t.GetComponent<TMP_Text>();
    }

    /// <summary>Deals the board again with fixed skills (slot per card) once the scene has dealt it.</summary>
    internal static void Deal(BattleLoader bl, params int[] skills)
    {
        // Card i gets skills[i], and cards past the array keep what the scene dealt. A value is a
        // slot in the character's equipped skills, not a skill id: in the clicking test, slot 1
        // shows the image of skills[3].
        for (int i = 0; i < skills.Length; i++) bl.cartas[i].GetComponent<CardManager>().skill = skills[i];
    }

    /// <summary>A battle with the slime whose first cards hold these skill slots, flipped in order up to the ATTACK.</summary>
    static BattleDriver Flipped(params int[] skills)
    {
        BattleDriver d = BattleDriver.Load(0);
        d.Begin();
        Deal(d.bl, skills);
        // Only the last flip's event is kept, so the assert checks just that the final card ended
        // the picking. In these tests a card right after a pair answers NEXT CARD, and the next
        // mismatch answers ATTACK.
        string sent = null;
        for (int i = 0; i < skills.Length; i++) sent = d.Flip(i);
        Assert.Equal("ATTACK", sent);
        return d;
    }

    [Fact]
    public void SetupLoadsTheTroopTheBoardAndTheLabelsThenFadesInAndCountsDown()
    {
        BattleDriver d = BattleDriver.Load(0);
        BattleLoader bl = d.bl;
        GameDatabase dB = bl.databaseScript;
        Assert.Equal("Forest Slime", bl.enemyName.text);
        Assert.Equal("Hero", bl.playerName.text);
        Assert.Same(dB.enemies[0].enemyImage, bl.enemySprite.sprite);
        Assert.Same(dB.gameCharacters[1].faceImage[0], bl.playerSprite.sprite);
        Assert.Same(dB.battlebacks[1].battleback, bl.battlebackSprite.sprite);
        // Troop 0 starts both sides at full HP: the player at 110 and the slime at 120, which also
        // sizes the enemy bar.
        Assert.Equal("110 / 110", bl.playerHpNumbers.text);
        Assert.Equal("120 / 120", bl.enemyHpNumbers.text);
        Assert.Equal(120, bl.enemyHpBarManager.maxCapacity);
        Assert.Equal("Slime(Clone)", bl.enemyBattler.transform.GetChild(0).GetChild(0).name);
        Assert.NotNull(bl.enemyTarget);
        Assert.NotNull(bl.enemyAnimator);
        Transform model = bl.playerAnimator.transform;
        // Among the model's direct children tagged Sword or Armor, only Sword1 and Armor1 may be
        // active, which is the equipment the hero is loaded with.
        Assert.True(model.Cast<Transform>().Where(t => t.tag.StartsWith("Sword") || t.tag.StartsWith("Armor"))
            .All(t => t.gameObject.activeSelf == (t.tag == "Sword1" || t.tag == "Armor1")));
        // Every dealt card holds a slot from 0 to 4 inclusive.
        Assert.All(bl.cartas, c => Assert.InRange(c.GetComponent<CardManager>().skill, 0, 4));
        Assert.Equal("Lv: 1", bl.charLevelText.GetComponent<TMP_Text>().text);
        Assert.Equal("Victory", bl.rewardsHeaderText.text);
        Assert.Equal("0 / 50", bl.curExpText.text);
        Assert.Equal("<color=white>5</color=white><sprite=0> 01:00", bl.rankText.text);
        Assert.True(bl.specialSkillGO.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(bl.specialSkillGO.transform.GetChild(1).gameObject.activeSelf);
        AudioSource music = Camera.main.GetComponent<AudioSource>();
        Assert.Same(dB.troops[0].bgm, music.clip);
        Assert.True(music.isPlaying);

        // The first START arrives once the fade has finished, so the black screen is already
        // hidden.
        d.Await("START");
        Assert.False(bl.blackScreen.activeSelf);
        // Countdown shows ready child 0 at once and child 1 after 1.3 s. startTime stays false
        // until the second START, which also hides child 1.
        bl.Countdown();
        Assert.True(bl.readyRoot.transform.GetChild(0).gameObject.activeSelf);
        Host.StepSeconds(1.3f);
        Assert.True(bl.readyRoot.transform.GetChild(1).gameObject.activeSelf);
        Assert.False(bl.startTime);
        d.Await("START");
        Assert.False(bl.readyRoot.transform.GetChild(1).gameObject.activeSelf);
        Assert.True(bl.startTime);
    }

    [Fact]
    public void SetupInSpanishRetitlesTheLabelsAndTheExitWindow()
    {
        // language: 0 loads the Spanish texts, including the pause screen, the exit window's
        // button and the enemy's name.
        BattleLoader bl = BattleDriver.Load(0, language: 0).bl;
        Assert.Equal("Nv: 1", bl.charLevelText.GetComponent<TMP_Text>().text);
        Assert.Equal("Nv. 1", bl.levelText.text);
        Assert.Equal("Victoria", bl.rewardsHeaderText.text);
        Assert.Equal("Juego en pausa", Text(bl.pauseSreen, 0).text);
        Assert.Equal("Salir", Text(bl.exitWindow, 2, 0).text);
        Assert.Equal("Limo del bosque", bl.enemyName.text);
    }

    [Fact]
    public void ClickingCardsFlipsThemBuildsTheComboAndAMismatchAttacks()
    {
        BattleDriver d = BattleDriver.Load(0);
        BattleLoader bl = d.bl;
        d.Begin();
        Deal(bl, 1, 1, 2, 3);
        Assert.Equal("NEXT CARD", d.Flip(0));
        CardManager first = bl.cartas[0].GetComponent<CardManager>();
        Assert.True(first.flipped);
        // The FSM variables carry the clicked card's index (0) and its slot (1), not the skill id.
        Assert.Equal(0, bl.battleManagerFSM.FsmVariables.FindFsmInt("CurrentCard").Value);
        Assert.Equal(1, bl.battleManagerFSM.FsmVariables.FindFsmInt("ClickedSkill").Value);
        Assert.Same(bl.databaseScript.skills[3].skillImage, bl.cartas[0].GetComponent<Image>().sprite);
        // repeatedCards counts how often each card has been turned. The anti-spam tests read it
        // later.
        Assert.Equal(1, bl.repeatedCards[0]);

        // A second click on an already flipped card sends no further CLICK, so across both clicks
        // exactly one is recorded.
        first.OnClick();
        Host.Step(10);
        Assert.Single(d.Fsm.SentEvents, "CLICK");
        Assert.Equal("NEXT CARD", d.Flip(1));
        Assert.Equal("Pair!", bl.pairMessage.GetComponent<TMP_Text>().text);
        Assert.Equal("NEXT CARD", d.Flip(2));
        Assert.Equal("ATTACK", d.Flip(3));
        Assert.Equal(new[] { 0, 1, 2, 3 }, bl.flippedCards);
        // Each entry is a distinct slot in first-flip order, with its count. Slots 1,1,2,3 give
        // (1,2), (2,1) and (3,1).
        Assert.Equal(new[] { (1, 2), (2, 1), (3, 1) }, bl.skillAttack.Select(a => (a.skill, a.times)));
        // Only the first announce slot, which holds the pair, lights its child 10.
        Assert.True(bl.cardAnnounceSlot[0].transform.GetChild(10).gameObject.activeSelf);
        Assert.False(bl.cardAnnounceSlot[1].transform.GetChild(10).gameObject.activeSelf);
    }

    [Fact]
    public void APairLetsThePlayerGoOnAndTwelveCardsMakeASuperCombo()
    {
        BattleDriver d = BattleDriver.Load(0);
        BattleLoader bl = d.bl;
        int[] skills = { 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 0, 0 };
        // AddSkillToCombo adds a card with no click or flip. Because the slots come in pairs,
        // every one of the first 11 cards answers NEXT CARD.
        for (int i = 0; i < 11; i++)
        {
            bl.AddSkillToCombo(i, skills[i]);
            Assert.Equal("NEXT CARD", d.Await("NEXT CARD", "ATTACK"));
        }
        Assert.Equal("Pair!", bl.pairMessage.GetComponent<TMP_Text>().text);
        Assert.False(bl.databaseScript.superCombo);
        // The twelfth card ends the picking with ATTACK and sets superCombo. Slot 0 sits at
        // indices 0, 1, 10 and 11, and the entries merge by slot rather than by run, so its count
        // is 4.
        bl.AddSkillToCombo(11, 0);
        Assert.Equal("ATTACK", d.Await("NEXT CARD", "ATTACK"));
        Assert.Equal("SUPER COMBO!", bl.pairMessage.GetComponent<TMP_Text>().text);
        Assert.True(bl.databaseScript.superCombo);
        Assert.Equal(4, bl.skillAttack.Single(a => a.skill == 0).times);
    }

    [Fact]
    public void ThePlayersAttackWalksHitsTheEnemyAfterArmourAndEndsTheTurn()
    {
        BattleDriver d = Flipped(0, 0, 2, 1);
        BattleLoader bl = d.bl;
        Assert.Equal("NEXT TURN", d.Attack());
        // Slash (10 + sword 5) less the slime's 10% armour = 14, twice; Fireball is magic: 12, no
        // armour; Double Cut (14 + 5) less 1 = 18.
        Assert.Equal(120 - 14 - 14 - 12 - 18, bl.enemyCurrentHP);
        // The label and bar catch up after a second: 120 − 58 = 62, and the bar fill is 62/120 to
        // three places.
        Host.StepSeconds(1f);
        Assert.Equal("62 / 120", bl.enemyHpNumbers.text);
        Assert.Equal(62f / 120f, bl.enemyHpBar.fillAmount, 3);
        // After the turn the player is back at its start position, the attack list is emptied, and
        // nextTurn is 1, which hands the next turn to the enemy.
        Assert.Equal(InBattleMovementAnimations.Position.Initial, d.PlayerMover.position);
        Assert.Empty(bl.skillAttack);
        Assert.Equal(1, bl.nextTurn);
    }

    [Fact]
    public void AnAttackThatKillsStopsAtTheKillingBlowAndWins()
    {
        BattleDriver d = Flipped(0, 0, 0, 1);
        BattleLoader bl = d.bl;
        // Two Slash hits of 14 take the 20 HP to −8. The third Slash and the Double Cut are then
        // not dealt, and the battle answers WIN.
        bl.enemyCurrentHP = 20;
        Assert.Equal("WIN", d.Attack());
        Assert.Equal(new[] { 2 }, bl.possibleSkillAttacks);
        Assert.Equal(20 - 28, bl.enemyCurrentHP);
        Assert.True(bl.enemyDead);
    }

    [Fact]
    public void DamageIsTakenAfterArmourWithFocusBoostsAndMagic()
    {
        BattleLoader bl = BattleDriver.Load(1).bl; // the scorpion: 25% armour
        bl.skillAttack.Add(new SkillAttack(0, 0, 3, new List<FocusedAttacks> { new FocusedAttacks(1, 0) }));
        bl.skillAttack.Add(new SkillAttack(1, 2, 1, new List<FocusedAttacks>()));
        // Returns the HP lost to one ApplyAttack call on the entry at the given index, with attack
        // as the repetition number.
        int Hit(int slot, int attack) { int before = bl.enemyCurrentHP; bl.ApplyAttack(slot, attack, 1); return before - bl.enemyCurrentHP; }

        // 25% of 15 is 3.75, and only 3 is absorbed.
        Assert.Equal(15 - 3, Hit(0, 1));               // Slash 10 + sword 5, 25% absorbed
        Assert.Equal(30, Hit(0, 2));                   // the focused repetition: doubled, no armour
        // The same Slash with a +50% player buff: 15 − 3 = 12, then 12 × 1.5 = 18.
        bl.playerBuffs.Add(new Buffs(2, 50, 0, 6, false, 0));
        Assert.Equal(18, Hit(0, 3));                   // attack boost +50% after armour
        bl.enemyBuffs.Add(new Buffs(2, 40, 0, 3, true, 0));
        Assert.Equal(19, Hit(0, 1));                   // armour 25 less 40% = 15: 15 - 2 = 13, +50% = 19
        Assert.Equal(12, Hit(2, 1));                   // Fireball is magic: its 12 alone, no armour, no boost
    }

    [Fact]
    public void OnlyAFocusedHitLightsItsNumbersCriticalMark()
    {
        BattleLoader bl = BattleDriver.Load(1).bl;
        bl.skillAttack.Add(new SkillAttack(0, 0, 2, new List<FocusedAttacks> { new FocusedAttacks(1, 0) }));
        // Combat numbers are created as children of enemyCombatText in call order. The first child
        // is therefore the focused hit, and only its child image is enabled.
        bl.ApplyAttack(0, 2, 1);                       // the focused repetition
        bl.ApplyAttack(0, 1, 1);
        Transform[] numbers = bl.enemyCombatText.transform.Cast<Transform>().ToArray();
        Assert.Equal(new[] { true, false }, numbers.Select(n => n.GetChild(0).GetComponent<Image>().enabled));
        Assert.DoesNotContain(numbers, n => n.GetComponent<Image>().enabled);
    }

    [Fact]
    public void AHitEffectMadeLaterStillPlaysItsSecondThenGoes()
    {
        BattleLoader bl = BattleDriver.Load(0).bl;
        // Two seconds of frames let the scene's start finish before the effect is created.
        Host.StepSeconds(2f);
        AnimHits hit = bl.databaseScript.anims[bl.databaseScript.skills[0].animationGraphicId].animHits[0];
        // Plays skill 0's first hit graphic on the enemy. The clone is present at 0.9 s and gone
        // by 1.1 s.
        bl.StartCoroutine(bl.DoAttackHits(hit.animationGraphic, hit.graphicColor, 0, 0, hit.hitXY, hit.scale, hit.eulerRot, true, 0));
        Host.StepSeconds(0.9f);
        Assert.Contains(bl.enemyTarget.transform.Cast<Transform>(), t => t.name == "Hit FX(Clone)");
        Host.StepSeconds(0.2f);
        Assert.DoesNotContain(bl.enemyTarget.transform.Cast<Transform>(), t => t.name == "Hit FX(Clone)");
    }

    [Fact]
    public void TheEnemysTurnHitsThePlayerAfterArmourAndHandsTheTurnBack()
    {
        BattleDriver d = Flipped(0, 1);
        BattleLoader bl = d.bl;
        d.Attack();
        // NextTurn answers ENEMY TURN, and EnemyTurn runs the slime's whole action until NEXT
        // TURN.
        Assert.Equal("ENEMY TURN", d.NextTurn());
        Assert.Equal("NEXT TURN", d.EnemyTurn());
        Assert.Equal(20, bl.enemySkill);                 // Bite: 8, the cloth tunic's 5% absorbs none of it
        Assert.Equal(110 - 8, bl.playerCurrentHP);
        Assert.Equal("102 / 110", bl.playerHpNumbers.text);
        Assert.Equal(InBattleMovementAnimations.Position.Initial, d.EnemyMover.position);
        // A further NextTurn returns control to the player, with the FSM state "Player Turn" and
        // cards clickable again.
        Assert.Equal("PLAYER TURN", d.NextTurn());
        Assert.Equal("Player Turn", d.State);
        Assert.True(bl.canClick);
    }

    [Fact]
    public void TheEnemyPicksTheBestRatedSkillItsTurnAndHpAllow()
    {
        static EnemySkills Rule(int id, int skill, int rating, int[] turn = null, int hp = 0)
        {
            // Turn defaults to {0, 0} and sets byTurn only when given. A positive hp makes the
            // rule HP-bound and one-time only.
            return new EnemySkills(id, turn ?? new[] { 0, 0 }) { skillId = skill, rating = rating, byTurn = turn != null, byHp = hp > 0, hp = hp, oneTimeOnly = hp > 0 };
        }
        BattleLoader bl = BattleDriver.Load(0, setup: (dB, bS) => dB.enemies[0].enemySkills = new List<EnemySkills> {
            Rule(0, 20, 1), Rule(1, 21, 5, new[] { 2, 0 }), Rule(2, 24, 4, new[] { 0, 3 }), Rule(7, 47, 8, hp: 50) }).bl;
        // Sets the turn count and the HP, lets the enemy choose, and returns the skill id picked.
        // The highest rating among the allowed rules wins.
        int Pick(int turn, int hp) { bl.enemyTurnCount = turn; bl.enemyCurrentHP = hp; bl.EnemyAttack(); return bl.enemySkill; }

        // On turn 1 only the rule with no conditions is allowed. {2, 0} admits just turn 2, and
        // {0, 3} admits turns divisible by 3, so turn 6 picks rating 4 over rating 1.
        Assert.Equal(20, Pick(1, 120));   // only the rule without conditions
        Assert.Equal(21, Pick(2, 120));   // its exact turn
        Assert.Equal(24, Pick(6, 120));   // every third turn
        // The HP rule is a percentage of the maximum: 61/120 is above 50%, and 60/120 is exactly
        // 50%.
        Assert.Equal(20, Pick(1, 61));    // above half HP
        Assert.Equal(47, Pick(1, 60));    // at half HP, once (its id is not its place)
        // The used one-time rule is excluded by its list position, 3, not its id, 7. At the same
        // HP the next pick falls back to 20.
        Assert.Equal(new[] { 3 }, bl.excludedEnemySkills);
        Assert.Equal(20, Pick(1, 60));
    }
}
