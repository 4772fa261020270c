/*
 * Drives longer stretches of the slime battle to check buffs and states, special skills, the
 * enemy's anti-spam discard and the turn cycle. Slime loads troop 0 after a setup that fills
 * special slots 5 and 6 and may replace the slime's skill rules, then starts the battle.
 * PlayerAttacks deals two cards, flips both and returns the attack's event. Round chains that with
 * the enemy's turn, expecting NEXT TURN, ENEMY TURN, NEXT TURN and PLAYER TURN in that order.
 * Tests compare the loader's lists with the UI children that mirror them, stepping frames where an
 * icon or fade needs time.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>States and buffs, special skills, the enemy's anti-spam and the turn cycle of the Battle scene.</summary>
public class BattleTurnTests : GameTest
{
    static string Text(Transform t) { return t.GetComponent<TMP_Text>().text; }

    /// <summary>The slime's battle, its skill rules replaced when given; special slots 5 and 6 hold these skills.</summary>
    static BattleDriver Slime(int special5 = 11, int special6 = -1, params EnemySkills[] rules)
    {
        // The setup edits the database before the battle loads. Slot 5 is always set, defaulting
        // to 11, which later tests call the Red Potion. Slot 6 is filled and unlocked only when
        // special6 is 0 or more.
        BattleDriver d = BattleDriver.Load(0, setup: (dB, bS) =>
        {
            List<EquippedSkills> eq = dB.gameCharacters[1].equippedSkills;
            eq[5].equippedSkill = special5;
            if (special6 >= 0) { eq[6].equippedSkill = special6; eq[6].lockedSkill = false; }
            // An empty rules array keeps the slime's own skill list.
            if (rules.Length > 0) dB.enemies[0].enemySkills = rules.ToList();
        });
        d.Begin();
        return d;
    }

    /// <summary>An enemy rule: always allowed, or on its exact turn when given.</summary>
    static EnemySkills Rule(int id, int skill, int rating, int turn = 0)
    {
        // A turn of 0 leaves byTurn false, so the rule is allowed on any turn.
        return new EnemySkills(id, new[] { turn, 0 }) { skillId = skill, rating = rating, byTurn = turn > 0 };
    }

    /// <summary>The player's turn: two cards of different skill slots (Slash 14, Double Cut 18 on the slime), the attack, its end.</summary>
    static string PlayerAttacks(BattleDriver d, int a = 0, int b = 1)
    {
        // With two different slots the first flip answers NEXT CARD and the second answers ATTACK.
        // The default slots 0 and 1 deal 14 + 18 = 32 to the slime.
        BattleTests.Deal(d.bl, a, b);
        d.Flip(0);
        d.Flip(1);
        return d.Attack();
    }

    /// <summary>The player attacks, then the enemy's whole turn; ends back in the player's turn.</summary>
    static void Round(BattleDriver d)
    {
        // Each step's event is asserted, so a Round that goes off course fails where it diverges.
        Assert.Equal("NEXT TURN", PlayerAttacks(d));
        Assert.Equal("ENEMY TURN", d.NextTurn());
        Assert.Equal("NEXT TURN", d.EnemyTurn());
        Assert.Equal("PLAYER TURN", d.NextTurn());
    }

    // ---------------------------------------------------------------- 25. states and buffs

    [Fact]
    public void TheEnemysAttackUpTicksOnItsTurnsItsIconCountsDownAndGoes()
    {
        BattleDriver d = Slime(rules: new[] { Rule(0, 20, 1), Rule(1, 22, 5, turn: 1) });
        BattleLoader bl = d.bl;
        Assert.Equal("NEXT TURN", PlayerAttacks(d));
        Assert.Equal("ENEMY TURN", d.NextTurn());
        Assert.Equal("NEXT TURN", d.EnemyTurn());       // Harden only buffs: its clip ends the turn
        Assert.Equal(22, bl.enemySkill);
        Assert.Equal(110, bl.playerCurrentHP);
        Buffs up = Assert.Single(bl.enemyBuffs);
        // The buff has type 6, power 20 and 2 turns of duration, and it is a buff rather than a
        // debuff. Its icon takes the image of states[6] and shows the remaining turns.
        Assert.Equal((6, 20, 2, false), (up.buff, up.effectPower, up.duration, up.debuff));
        Transform icon = bl.enemyBuffsUI.transform.GetChild(0);
        Assert.Same(bl.databaseScript.states[6].stateImage, icon.GetComponent<Image>().sprite);
        Assert.Equal("2", Text(icon.GetChild(0)));
        // The icon exists at once, but the box only shows after a frame.
        Host.Step();
        Assert.True(bl.enemyBuffsUI.activeSelf);        // BuffCheck: a box shows while it holds icons
        Assert.False(bl.enemyDebuffsUI.activeSelf);

        // The window fills its three rows from the buff: name, remaining turns and signed value.
        icon.GetComponent<BuffInfo>().OpenBuffInfo();
        Transform w = bl.buffWindow.transform;
        Assert.True(bl.buffWindow.activeSelf);
        Assert.Equal("Attack up", Text(w.GetChild(0)));
        Assert.Equal("2 turns", Text(w.GetChild(1).GetChild(0)));
        Assert.Equal("+20%", Text(w.GetChild(2).GetChild(0)));
        bl.CloseBuffWindow();
        // The close is checked after half a second of frames.
        Host.StepSeconds(0.5f);
        Assert.False(bl.buffWindow.activeSelf);

        Assert.Equal("PLAYER TURN", d.NextTurn());      // the player's side has nothing to tick
        Assert.Equal("NEXT TURN", PlayerAttacks(d));
        Assert.Equal("ENEMY TURN", d.NextTurn());
        // Enemy buffs tick when the enemy's turn starts, taking duration from 2 to 1 and updating
        // the icon text.
        Assert.Equal(1, bl.enemyBuffs[0].duration);
        Assert.Equal("1", Text(icon.GetChild(0)));
        d.EnemyTurn();
        // 8 × 1.2 = 9.6, and the player loses 9.
        Assert.Equal(110 - 9, bl.playerCurrentHP);      // Bite 8, +20%

        d.NextTurn();
        PlayerAttacks(d);
        // At the third enemy turn the duration reaches 0. The entry and its icon are removed at
        // once, and the box hides one frame later.
        Assert.Equal("ENEMY TURN", d.NextTurn());       // run out: entry and icon go
        Assert.Empty(bl.enemyBuffs);
        Assert.Equal(0, bl.enemyBuffsUI.transform.childCount);
        Host.Step();
        Assert.False(bl.enemyBuffsUI.activeSelf);
        d.EnemyTurn();
        // Without the buff Bite is back to 8, so 110 − 9 − 8 = 93.
        Assert.Equal(110 - 9 - 8, bl.playerCurrentHP);
    }

    [Fact]
    public void AStateWithoutAValueLineShowsItEmptyAfterAnotherStatesWindow()
    {
        BattleLoader bl = Slime().bl;
        // The arguments are state, power and duration. Opening the regeneration window first
        // leaves "10 HP" in the value row, which the stun's window must clear.
        bl.OpenBuffInfo(10, 10, 3);                     // regeneration: "10 HP"
        bl.OpenBuffInfo(1, 0, 1);                       // stun
        Assert.Equal(("Stunned", "1 turn", ""), (Text(bl.buffWindow.transform.GetChild(0)), Text(bl.buffWindow.transform.GetChild(1).GetChild(0)), Text(bl.buffWindow.transform.GetChild(2).GetChild(0))));
    }

    [Fact]
    public void AStunCostsThePlayerOneTurnAndRunsOut()
    {
        BattleDriver d = Slime(rules: new[] { Rule(0, 20, 1), Rule(1, 24, 5, turn: 1) });
        BattleLoader bl = d.bl;
        Assert.Equal("NEXT TURN", PlayerAttacks(d));
        d.NextTurn();
        // 110 − 6 = 104. The stun, state 1 for 2 ticks, lands in the player's debuffs and sets the
        // animator's Weak float.
        d.EnemyTurn();                                  // Bash: 6, stunned for 2 ticks
        Assert.Equal(104, bl.playerCurrentHP);
        Buffs stun = Assert.Single(bl.playerBuffs);
        Assert.Equal((1, 2, true), (stun.buff, stun.duration, stun.debuff));
        Transform icon = bl.playerDebuffsUI.transform.GetChild(0);
        Assert.Equal(1f, bl.playerAnimator.GetFloat("Weak"));

        // The next player turn ticks the stun to 1 and answers CAN'T ATTACK with the info message
        // instead of letting cards be clicked.
        Assert.Equal("CAN'T ATTACK", d.NextTurn());
        Assert.Equal("1", Text(icon.GetChild(0)));
        Assert.True(bl.infoMain.activeSelf);
        Assert.Equal("You are stunned!", bl.infoMainText.text);
        // EndTurn passes the turn on with nextTurn 1.
        Assert.Equal("NEXT TURN", d.EndTurn());         // the turn goes to the enemy untouched
        Assert.Equal(1, bl.nextTurn);
        Assert.Equal("ENEMY TURN", d.NextTurn());
        d.EnemyTurn();

        // The following player turn ticks the stun to 0 and removes it, so the player loses
        // exactly one turn. The icon is destroyed, which Unity's == null reports.
        Assert.Equal("PLAYER TURN", d.NextTurn());      // the stun has run out
        Assert.Empty(bl.playerBuffs);
        Assert.True(icon == null);
        Host.StepSeconds(0.6f);
        // The Weak float returns to 0 after about 0.6 s.
        Assert.Equal(0f, bl.playerAnimator.GetFloat("Weak"));
        Assert.True(bl.canClick);
    }

    [Fact]
    public void RegenerationHealsAtEachPlayerTurnAndALeechDrainsToTheEnemy()
    {
        BattleDriver d = Slime(special5: 16, rules: Rule(0, 25, 1)); // Blue Potion; the slime leeches
        BattleLoader bl = d.bl;
        bl.playerCurrentHP = 50;
        // Button 0 aims special slot 5. MouseUp on the player's cursor uses the skill, and
        // SpecialClip lets its clip finish.
        bl.SpecialSkillClick(0);
        bl.playerCursor.GetComponent<SpecialSkillData>().MouseUp();
        d.SpecialClip();
        // 50 + 30 = 80. Regeneration, state 10 with power 10 for 3 turns, is added as a buff.
        Assert.Equal(80, bl.playerCurrentHP);           // 30 at once
        Buffs regen = Assert.Single(bl.playerBuffs);
        Assert.Equal((10, 10, 3), (regen.buff, regen.effectPower, regen.duration));
        Host.Step();
        bl.playerBuffsUI.transform.GetChild(0).GetComponent<BuffInfo>().OpenBuffInfo();
        Assert.Equal("10 HP", Text(bl.buffWindow.transform.GetChild(2).GetChild(0)));

        // The default attack deals 32, leaving the slime at 88.
        Assert.Equal("NEXT TURN", PlayerAttacks(d));
        Assert.Equal(120 - 32, bl.enemyCurrentHP);
        d.NextTurn();
        d.EnemyTurn();                                  // Leech: 8 magic, half of it to the slime
        // 80 − 8 = 72. Half of 8, which is 4, returns to the slime: 88 + 4 = 92.
        Assert.Equal(72, bl.playerCurrentHP);
        Assert.Equal(120 - 32 + 4, bl.enemyCurrentHP);
        Assert.Equal(0, bl.enemyTarget.transform.childCount);

        Assert.Equal("PLAYER TURN", d.NextTurn());
        // Regeneration ticks at the start of the player's turn: 72 + 10 = 82, with 2 turns left.
        Assert.Equal(82, bl.playerCurrentHP);           // then 10 a turn
        Assert.Equal("2", Text(bl.playerBuffsUI.transform.GetChild(0).GetChild(0)));
    }

    [Fact]
    public void SundersDefenceDownSitsInTheEnemysDebuffsUntilItRunsOut()
    {
        // Equipped slot 1 becomes skill 7, so the default two-card attack is Slash then Sunder.
        BattleDriver d = BattleDriver.Load(0, setup: (dB, bS) => dB.gameCharacters[1].equippedSkills[1].equippedSkill = 7);
        d.Begin();
        BattleLoader bl = d.bl;
        PlayerAttacks(d);                               // Slash, then Sunder
        Buffs down = Assert.Single(bl.enemyBuffs);
        // Defense down, state 3 with −25% for 2 turns, is a debuff, so its icon goes to
        // enemyDebuffsUI after a frame.
        Assert.Equal((3, 25, 2, true), (down.buff, down.effectPower, down.duration, down.debuff));
        Host.Step();
        Transform icon = bl.enemyDebuffsUI.transform.GetChild(0);
        icon.GetComponent<BuffInfo>().OpenBuffInfo();
        Assert.Equal("Defense down", Text(bl.buffWindow.transform.GetChild(0)));
        Assert.Equal("-25%", Text(bl.buffWindow.transform.GetChild(2).GetChild(0)));

        Assert.Equal("ENEMY TURN", d.NextTurn());
        Assert.Equal("1", Text(icon.GetChild(0)));
        d.EnemyTurn();
        d.NextTurn();
        // Slots 0 and 2 avoid Sunder's slot 1, so no new defense down is added. The enemy turn's
        // tick then takes the old one from 1 to 0 and destroys its icon.
        PlayerAttacks(d, 0, 2);
        Assert.Equal("ENEMY TURN", d.NextTurn());
        Assert.Empty(bl.enemyBuffs);
        Assert.True(icon == null);
    }

    [Fact]
    public void ABuffThatRunsOutBeforeAnEarlierOneLeavesTheOthersOnTheirIcons()
    {
        BattleDriver d = BattleDriver.Load(0, setup: (dB, bS) =>
        {
            // Slot 1 makes every Round add attack up. Slots 5 and 6 give regeneration for 3 turns
            // and evasion for 1 turn.
            List<EquippedSkills> eq = dB.gameCharacters[1].equippedSkills;
            eq[1].equippedSkill = 8;                     // War Cry
            eq[5].equippedSkill = 16;                    // Blue Potion
            eq[6].equippedSkill = 14; eq[6].lockedSkill = false;   // Sidestep
        });
        d.Begin();
        BattleLoader bl = d.bl;
        bl.SpecialSkillClick(0);
        bl.playerCursor.GetComponent<SpecialSkillData>().MouseUp();
        d.SpecialClip();                                // regeneration, 3 turns
        Round(d);                                       // attack up, 2 turns
        bl.SpecialSkillClick(1);
        bl.playerCursor.GetComponent<SpecialSkillData>().MouseUp();
        d.SpecialClip();                                // evasion, 1 turn
        Round(d);                                       // attack up again 2: the evasion runs out first
        // Evasion was added after attack up, yet it runs out first. The remaining entries report
        // childOrder 0 and 1, which match the two icons still present.
        Assert.Equal(new[] { (10, 0), (6, 1) }, bl.playerBuffs.Select(b => (b.buff, b.childOrder)));
        Assert.Equal(2, bl.playerBuffsUI.transform.childCount);
    }

    // ---------------------------------------------------------------- 26. special skills

    [Fact]
    public void ThePotionIsAimedWithTheCursorDrunkAndPutOnCooldown()
    {
        BattleDriver d = Slime();
        BattleLoader bl = d.bl;
        Transform button = bl.specialSkillGO.transform.GetChild(0);
        // The head's material is read so its _Brightness can show the aiming flash.
        Material head = bl.playerAnimator.transform.GetChild(BattleScene.HeadIndex).GetComponent<Renderer>().material;
        bl.playerCurrentHP = 60;

        bl.SpecialSkillClick(0);
        Assert.True(button.GetChild(0).gameObject.activeSelf);
        Assert.Equal("Red Potion.", bl.infoMainText.text);
        SpecialSkillData cursor = bl.playerCursor.GetComponent<SpecialSkillData>();
        Assert.True(cursor.gameObject.activeSelf);
        // The cursor carries the skill's data: id 11, power 40, effect state 10 and a cooldown of
        // 4.
        Assert.Equal((11, 40, 10, 4), (cursor.skillId, cursor.mainPower, cursor.effectState, cursor.cooldown));
        Host.Step(10);
        Assert.True(cursor.transform.localPosition.y > 0);   // it bobs over the player, who flashes
        Assert.True(head.GetFloat("_Brightness") > 1);

        // Using the skill blocks card clicks, hides the cursor, resets the flash to 1, clears the
        // highlight and shows the cooldown "4" on the button.
        cursor.MouseUp();
        Assert.False(bl.canClick);
        Assert.False(cursor.gameObject.activeSelf);
        Assert.Equal(1f, head.GetFloat("_Brightness"));
        Assert.True(button.GetChild(1).gameObject.activeSelf);
        Assert.Equal("4", Text(button.GetChild(1)));
        Assert.False(button.GetChild(0).gameObject.activeSelf);
        d.SpecialClip();
        // 60 + 40 = 100. Clicking comes back when the clip ends, and the label lags by a second.
        Assert.Equal(100, bl.playerCurrentHP);
        Assert.True(bl.canClick);
        Host.StepSeconds(1f);
        Assert.Equal("100 / 110", bl.playerHpNumbers.text);
    }

    [Fact]
    public void ASkillOnCooldownIsRefusedUntilLaterPlayerTurnsCountItDown()
    {
        // The potion's cooldown is lowered to 2 so that two Rounds bring it to 0.
        BattleDriver d = BattleDriver.Load(0, setup: (dB, bS) => dB.skills[11].cooldown = 2);
        d.Begin();
        BattleLoader bl = d.bl;
        Transform button = bl.specialSkillGO.transform.GetChild(0);
        bl.SpecialSkillClick(0);
        bl.playerCursor.GetComponent<SpecialSkillData>().MouseUp();
        d.SpecialClip();

        // While the skill is cooling down, a click neither shows the cursor nor highlights the
        // button.
        bl.SpecialSkillClick(0);
        Assert.False(bl.playerCursor.activeSelf);
        Assert.False(button.GetChild(0).gameObject.activeSelf);
        Round(d);
        Host.StepSeconds(1f);
        // The cooldown counts down once per Round: 2 becomes 1 after the first and 0 after the
        // second. At 0 the counter hides and the button returns to white.
        Assert.Equal("1", Text(button.GetChild(1)));
        Round(d);
        Host.StepSeconds(1.5f);
        Assert.False(button.GetChild(1).gameObject.activeSelf);
        Assert.Equal(Color.white, button.GetComponent<Image>().color);
        bl.SpecialSkillClick(0);
        Assert.True(bl.playerCursor.activeSelf);
    }

    [Fact]
    public void SecondChanceTurnsAFaceDownCardIntoTheChosenSkill()
    {
        BattleDriver d = Slime(special6: 18);
        BattleLoader bl = d.bl;
        Transform button = bl.specialSkillGO.transform.GetChild(1);
        bl.SpecialSkillClick(1);
        Assert.True(bl.secondChanceWindow.activeSelf);
        Assert.True(bl.ssBlock.activeSelf);
        // The block behind the window closes both the window and the block, and leaves the button
        // unhighlighted.
        bl.ssBlock.GetComponent<CloseSSWindow>().SpecialSkillClick();   // a touch outside closes it
        Assert.False(bl.secondChanceWindow.activeSelf);
        Assert.False(bl.ssBlock.activeSelf);
        Assert.False(button.GetChild(0).gameObject.activeSelf);

        BattleTests.Deal(bl, 0, 0, 0, 0);
        bl.SpecialSkillClick(1);
        Host.StepSeconds(0.5f);
        // Chooses slot 2. Every card then shows its child 1, holding the new face: skills[4], the
        // skill equipped in slot 2.
        bl.DoSecondChanceEffect(2);                     // Fireball's slot
        Assert.False(bl.secondChanceWindow.activeSelf);
        Assert.Equal("Select card you want to change.", bl.infoMainText.text);
        Transform face = bl.cartas[3].transform.GetChild(1);
        Assert.All(bl.cartas, c => Assert.True(c.transform.GetChild(1).gameObject.activeSelf));
        Assert.Same(bl.databaseScript.skills[4].skillImage, face.GetComponent<Image>().sprite);
        Host.StepSeconds(0.5f);
        // Picking card 3 starts a cooldown of 5 and, once clicking returns, sets the card to slot
        // 2. It sends no CLICK, so the card is changed rather than flipped.
        bl.cartas[3].GetComponent<CardManager>().OnClick();
        Assert.Equal("5", Text(button.GetChild(1)));
        Assert.True(Host.StepUntil(() => bl.canClick, 300));
        Assert.Equal(2, bl.cartas[3].GetComponent<CardManager>().skill);
        Assert.All(bl.cartas, c => Assert.False(c.transform.GetChild(1).gameObject.activeSelf));
        Assert.DoesNotContain("CLICK", d.Fsm.SentEvents);
        d.Flip(3);
        Assert.Same(bl.databaseScript.skills[4].skillImage, bl.cartas[3].GetComponent<Image>().sprite);
    }

    [Fact]
    public void RevealShowsACardForAMomentAndFocusMarksCardsThatHitTwice()
    {
        BattleDriver d = Slime(special5: 12, special6: 13);   // Focus, Reveal
        BattleLoader bl = d.bl;
        bl.SpecialSkillClick(1);
        // Reveal marks every card with its child 0 until one is picked.
        Assert.All(bl.cartas, c => Assert.True(c.transform.GetChild(0).gameObject.activeSelf));
        CardManager card = bl.cartas[5].GetComponent<CardManager>();
        // The expected face is the card's slot, mapped to the equipped skill id, mapped to that
        // skill's image.
        Sprite face = bl.databaseScript.skills[bl.databaseScript.gameCharacters[1].equippedSkills[card.skill].equippedSkill].skillImage;
        card.OnClick();
        Assert.All(bl.cartas, c => Assert.False(c.transform.GetChild(0).gameObject.activeSelf));
        Assert.Equal("5", Text(bl.specialSkillGO.transform.GetChild(1).GetChild(1)));
        // Within 120 frames the picked card shows its face. By the time clicking returns it is
        // back to the card back and still unflipped.
        Assert.True(Host.StepUntil(() => card.GetComponent<Image>().sprite == face, 120));
        Assert.True(Host.StepUntil(() => bl.canClick, 300));
        Assert.Same(bl.databaseScript.dorsoCarta, card.GetComponent<Image>().sprite);
        Assert.False(card.flipped);

        bl.SpecialSkillClick(0);
        // Focus is aimed at the board's child 2, which glows while aiming and hides on MouseUp.
        GameObject board = bl.tablero.transform.GetChild(2).gameObject;
        Assert.True(board.activeSelf);
        Host.Step(10);
        Assert.True(board.GetComponent<Image>().color.a > 0);   // the board glows
        board.GetComponent<SpecialSkillData>().MouseUp();
        Assert.False(board.activeSelf);
        d.SpecialClip();
        // Focus marks 3 cards, each through its parent's child 0. Flipping one adds a focused
        // entry to its skill's attack.
        Assert.Equal(3, bl.focusedCards.Count);
        Assert.All(bl.focusedCards, i => Assert.True(bl.cartas[i].transform.parent.GetChild(0).gameObject.activeSelf));
        int focused = bl.focusedCards[0];
        Assert.True(bl.canClick);
        d.Flip(focused);
        Assert.Single(bl.skillAttack[0].focusedAttacks);
    }

    // ---------------------------------------------------------------- 27. anti-spam

    [Fact]
    public void TheEnemyDiscardsTwoCardsTurnedThreeTimes()
    {
        BattleDriver d = Slime(rules: Rule(0, 20, 1));
        BattleLoader bl = d.bl;
        for (int round = 0; round < 2; round++) Round(d);
        // After two Rounds, cards 0 and 1 have each been turned twice, and no discard has
        // happened.
        Assert.Equal(new[] { 2, 2 }, bl.repeatedCards.Take(2));
        Assert.DoesNotContain("DO ANTISPAM", d.Fsm.SentEvents);
        Vector3 scale = bl.cartas[0].GetComponent<CardManager>().initialScale;

        // The third turn of the same two cards makes the enemy's turn send DO ANTISPAM and fire
        // its AntiSpam trigger. Both cards are discarded and their counts reset to 0. Card 2 is
        // untouched.
        PlayerAttacks(d);
        d.NextTurn();
        d.EnemyTurn();
        Assert.Contains("DO ANTISPAM", d.Fsm.SentEvents);
        Assert.Contains("AntiSpam", bl.enemyAnimator.triggers);
        Assert.Equal(new[] { 0, 0 }, bl.repeatedCards.Take(2));
        Assert.True(bl.cartas[0].GetComponent<CardManager>().discarded && bl.cartas[1].GetComponent<CardManager>().discarded);
        Assert.False(bl.cartas[2].GetComponent<CardManager>().discarded);
        // Once discarded and dealt again, the card is back at the scale it was created with.
        Assert.Equal(scale, bl.cartas[1].transform.localScale);   // fallen, and dealt again
    }

    [Fact]
    public void AfterALongTurnOnlyTheCardsOfARepeatedSkillAreDiscarded()
    {
        BattleDriver d = Slime(rules: Rule(0, 20, 1));
        BattleLoader bl = d.bl;
        BattleTests.Deal(bl, 1, 1, 2, 3);
        for (int i = 0; i < 4; i++) d.Flip(i);
        d.Attack();
        Assert.Equal("ENEMY TURN", d.NextTurn());
        d.EnemyTurn();
        // No card here has been turned more than once, yet the enemy turn still sends DO ANTISPAM.
        // Only cards 0 and 1, the two sharing slot 1, are discarded and reset. Cards 2 and 3 keep
        // a count of 1 and their slots.
        Assert.Contains("DO ANTISPAM", d.Fsm.SentEvents);
        Assert.Equal(new[] { true, true, false, false }, bl.cartas.Take(4).Select(c => c.GetComponent<CardManager>().discarded));
        Assert.Equal(new[] { 0, 0, 1, 1 }, bl.repeatedCards.Take(4));
        Assert.Equal(new[] { 2, 3 }, bl.cartas.Skip(2).Take(2).Select(c => c.GetComponent<CardManager>().skill));
    }

    // ---------------------------------------------------------------- 28. turns

    [Fact]
    public void ATurnEndsWithTheCardsBackFaceDownAndTheNextOneStartsClean()
    {
        BattleDriver d = Slime();
        BattleLoader bl = d.bl;
        CardManager first = bl.cartas[0].GetComponent<CardManager>();
        Assert.Equal(1, bl.playerTurnCount);
        Assert.True(bl.canClick);
        Assert.False(first.stopBlink);

        Assert.Equal("NEXT TURN", PlayerAttacks(d));
        // Half a second after the attack, the cards have stopped blinking and are face down. The
        // flipped list and the combo are empty.
        Host.StepSeconds(0.5f);
        Assert.True(first.stopBlink);                   // StopCards at the attack
        Assert.False(first.flipped);
        Assert.Same(bl.databaseScript.dorsoCarta, first.GetComponent<Image>().sprite);
        Assert.Empty(bl.flippedCards);
        Assert.Empty(bl.combo);
        Assert.Equal(1, bl.nextTurn);
        // The enemy's turn counts itself and blocks clicks. Its end sets nextTurn back to 0.
        Assert.Equal("ENEMY TURN", d.NextTurn());
        Assert.Equal(1, bl.enemyTurnCount);
        Assert.False(bl.canClick);
        d.EnemyTurn();
        Assert.Equal(0, bl.nextTurn);

        // The second player turn raises playerTurnCount to 2, zeroes every skillCombo entry and
        // re-enables clicking and blinking.
        Assert.Equal("PLAYER TURN", d.NextTurn());
        Assert.Equal(2, bl.playerTurnCount);
        Assert.All(bl.skillCombo, n => Assert.Equal(0, n));
        Assert.True(bl.canClick);
        Assert.False(first.stopBlink);                  // EnableCardBlink

        bl.SpecialSkillClick(0);
        // Disabling clicks while a special skill is being aimed also hides the cursor and the
        // button's highlight.
        bl.EnableClick(false);
        Assert.False(bl.canClick);
        Assert.False(bl.playerCursor.activeSelf);
        Assert.False(bl.specialSkillGO.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void TheNextTurnWaitsForBothBattlersAndRecheckDeadNamesTheLoser()
    {
        BattleDriver d = Slime();
        BattleLoader bl = d.bl;
        // Only events sent after this count are checked, so earlier START or turn events do not
        // interfere.
        int sent = d.Fsm.SentEvents.Count;
        // With the enemy not idle, ReadyToNextTurn keeps waiting and sends no END EVENT for 30
        // frames. Entering IdleReady on the enemy's animator lets it finish.
        bl.enemyBattleMoveAnimScript.idle = false;
        bl.StartCoroutine(bl.ReadyToNextTurn());
        Host.Step(30);
        Assert.DoesNotContain("END EVENT", d.Fsm.SentEvents.Skip(sent));
        new IdleReady().OnStateEnter(bl.enemyAnimator, default, 0);
        d.Await("END EVENT");

        // RecheckDead sends WIN here, and sends LOSE once the player's animator has received the
        // Dead trigger.
        bl.RecheckDead();
        Assert.Equal("WIN", d.Fsm.SentEvents.Last());
        bl.playerAnimator.SetTrigger("Dead");
        bl.RecheckDead();
        Assert.Equal("LOSE", d.Fsm.SentEvents.Last());
    }
}
