/*
 * Drives the player's two special skill slots and the battle's visual feedback. SpecialSkillClick
 * selects or deselects a slot and clears whatever an earlier selection opened. For the first state
 * the equipped skill adds, it then arms the player cursor or a board child with the skill's data,
 * reveals the faces of unflipped cards, or opens the second-chance window. DoSecondChanceEffect
 * and SecondChanceCooldown carry on from that window. Other methods focus random cards, change HP
 * with bar, number and animator feedback, mark announce icons, and save results when the battle
 * ends. Coroutines flash battler materials and animate damage, heal and card-appear visuals, all
 * through shared BattleLoader fields such as cartas, focusedCards, skillAttack, cardAnnounceSlot
 * and the HP values.
 */
using GooglePlayGames;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public partial class BattleLoader : MonoBehaviour {
    /// <summary>
    /// Does nothing unless canClick is set. On each slot, child 0 is the selected marker and child
    /// 1 is the cooldown label. Skill data is read from equippedSkills[5 + skill] of
    /// gameCharacters[1], so slot 0 uses equipped entry 5 and slot 1 uses entry 6.
    /// </summary>
    public void SpecialSkillClick(int skill) {
        if (canClick) {
            activeSpecialSkill = skill;
            // Read before the loop below clears every marker, because this earlier state decides
            // whether the click selects or deselects.
            var activeBeforeState = specialSkillGO.transform.GetChild(skill).transform.GetChild(0).gameObject.active;
            // Clears the markers on children 0 and 1, so at most one slot shows as selected
            // afterwards.
            for (int i = 0; i < 2; i++) {
                specialSkillGO.transform.GetChild(i).transform.GetChild(0).gameObject.active = false;
            }
            // Hides targets armed by an earlier selection and fades out each card's child 1 before
            // the new choice sets anything up.
            playerCursor.active = false;
            tablero.transform.GetChild(2).gameObject.active = false;
            for (int i = 0; i < cartas.GetLength(0); i++) {
                StartCoroutine(StaticFunctions.SmoothDisappear(cartas[i].transform.GetChild(1).transform));
            }
            // Uses Unity's bool test on the object, so the window and its blocker are closed only
            // when the reference is set and not destroyed.
            if (secondChanceWindow) {
                secondChanceWindow.active = false;
                ssBlock.active = false;
            }
            // An active cooldown label makes the click stop after the resets above. Card reveal is
            // switched off on both select and deselect, and only case 18 below turns it back on.
            if (!specialSkillGO.transform.GetChild(skill).transform.GetChild(1).gameObject.active) {
                DoCardRevealEffect(false);
                if (activeBeforeState) {
                    specialCardClicked = false;
                    specialSkillGO.transform.GetChild(skill).transform.GetChild(0).gameObject.active = false;
                    if (!isTutorial) {
                        infoMain.active = false;
                    } else {
                        // In the tutorial, deselecting steps the text back one string, mirroring
                        // the increment on selection, and redraws it.
                        tutoStringIndex--;
                        StartCoroutine(TutoTextNoArrow(0.0f, 0.02f));
                    }
                    playerCursor.active = false;
                    tablero.transform.GetChild(2).gameObject.active = false;
                } else {
                    specialCardClicked = true;
                    specialSkillGO.transform.GetChild(skill).transform.GetChild(0).gameObject.active = true;
                    if (!isTutorial) {
                        infoMain.active = true;
                        StartCoroutine(StaticFunctions.AppearWindow(infoMain));
                        infoMainText.text = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[5 + skill].equippedSkill].battleDescription[databaseScript.systemOptions.language];
                    } else {
                        tutoStringIndex++;
                        StartCoroutine(TutoTextNoArrow(0.0f, 0.02f));
                    }
                    // Stored so SecondChanceCooldown can later print it on the slot's cooldown
                    // label.
                    activeSpecialSkillCd = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[5 + skill].equippedSkill].cooldown;
                    // Walks the states in index order and acts only on the first one the skill
                    // adds, because the break after the switch leaves the loop. A skill that adds
                    // several states gets only the behaviour of its lowest index, and an Add on an
                    // index with no case does nothing more. affectedStates is indexed up to
                    // states.Count, so it needs at least that many entries.
                    for (int j = 0; j < databaseScript.states.Count; j++) {
                        if (databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[5 + skill].equippedSkill].affectedStates[j].stateChange == AffectedStates.ChangeStates.Add) {
                            switch (j) {
                                // States 10, 15 and 6 show the player cursor and copy the slot,
                                // skill id, powers, duration, cooldown and state index into its
                                // SpecialSkillData. Whatever later reads the cursor therefore has
                                // the whole skill context.
                                case 10:
                                case 15:
                                case 6:
                                    playerCursor.active = true;
                                    playerCursor.GetComponent<SpecialSkillData>().specialSkillSlot = skill;
                                    playerCursor.GetComponent<SpecialSkillData>().skillId = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[5 + skill].equippedSkill].skillID;
                                    playerCursor.GetComponent<SpecialSkillData>().mainPower = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[5 + skill].equippedSkill].damage;
                                    playerCursor.GetComponent<SpecialSkillData>().effectPower = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[5 + skill].equippedSkill].effectPower;
                                    playerCursor.GetComponent<SpecialSkillData>().duration = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[5 + skill].equippedSkill].duration;
                                    playerCursor.GetComponent<SpecialSkillData>().cooldown = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[5 + skill].equippedSkill].cooldown;
                                    playerCursor.GetComponent<SpecialSkillData>().effectState = j;
                                    break;
                                // State 12 arms board child 2 in the same way instead of the
                                // cursor.
                                case 12:
                                    tablero.transform.GetChild(2).gameObject.active = true;
                                    tablero.transform.GetChild(2).GetComponent<SpecialSkillData>().specialSkillSlot = skill;
                                    tablero.transform.GetChild(2).GetComponent<SpecialSkillData>().skillId = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[5 + skill].equippedSkill].skillID;
                                    tablero.transform.GetChild(2).GetComponent<SpecialSkillData>().mainPower = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[5 + skill].equippedSkill].damage;
                                    tablero.transform.GetChild(2).GetComponent<SpecialSkillData>().effectPower = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[5 + skill].equippedSkill].effectPower;
                                    tablero.transform.GetChild(2).GetComponent<SpecialSkillData>().duration = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[5 + skill].equippedSkill].duration;
                                    tablero.transform.GetChild(2).GetComponent<SpecialSkillData>().cooldown = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[5 + skill].equippedSkill].cooldown;
                                    tablero.transform.GetChild(2).GetComponent<SpecialSkillData>().effectState = j;
                                    break;
                                // State 18 turns on child 0 of every card that is not yet flipped.
                                case 18:
                                    DoCardRevealEffect(true);
                                    break;
                                // State 13 opens the second-chance window and tells its blocker
                                // which slot opened it.
                                case 13:
                                    secondChanceWindow.active = true;
                                    StartCoroutine(StaticFunctions.AppearWindow(secondChanceWindow));
                                    ssBlock.GetComponent<CloseSSWindow>().specialSkill = skill;
                                    ssBlock.active = true;
                                    break;
                            }
                            break;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Closes the second-chance window. For every card not yet flipped, it stores card as newCard
    /// and shows that equipped skill's image on the card's child 1, then prompts the player to pick
    /// a card. Here card indexes equippedSkills directly, without the 5 + slot offset that
    /// SpecialSkillClick uses.
    /// </summary>
    public void DoSecondChanceEffect(int card) {
        ssBlock.active = false;
        secondChanceWindow.active = false;
        for (int i = 0; i < cartas.Length; i++) {
            if (!cartas[i].GetComponent<CardManager>().flipped) {
                cartas[i].GetComponent<CardManager>().newCard = card;
                cartas[i].transform.GetChild(1).gameObject.active = true;
                StartCoroutine(StaticFunctions.AppearSmooth(cartas[i].transform.GetChild(1).transform));
                cartas[i].transform.GetChild(1).GetComponent<Image>().sprite = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[card].equippedSkill].skillImage;
                cartas[i].transform.GetChild(1).gameObject.active = true;
            }
        }
        // Language 1 gets the English prompt; any other value gets the Spanish one.
        if (databaseScript.systemOptions.language == 1) {
            ShowMessage(true, "Select card you want to change.");
        } else {
            ShowMessage(true, "Selecciona la carta que quieres cambiar.");
        }
        StartCoroutine(StaticFunctions.AppearWindow(infoMain));
    }
    /// <summary>
    /// Passes skill to FlipCard, then puts the slot into its cooldown look: grey tint, cooldown
    /// label on and selection marker off. The number shown is activeSpecialSkillCd, which belongs
    /// to the skill most recently selected in SpecialSkillClick.
    /// </summary>
    public void SecondChanceCooldown(int skill) {
        FlipCard(skill);
        specialSkillGO.transform.GetChild(skill).GetComponent<Image>().color = new Color(0.35f, 0.35f, 0.35f, 1);
        specialSkillGO.transform.GetChild(skill).transform.GetChild(1).gameObject.active = true;
        // Once this label is active, SpecialSkillClick treats the slot as cooling down and will
        // not select it.
        specialSkillGO.transform.GetChild(skill).transform.GetChild(1).GetComponent<TMP_Text>().text = activeSpecialSkillCd.ToString();
        specialSkillGO.transform.GetChild(skill).transform.GetChild(0).gameObject.active = false;
        infoMain.active = false;
    }
    /// <summary>
    /// On true, shows child 0 only on cards not yet flipped. On false, hides it on every card,
    /// flipped or not.
    /// </summary>
    public void DoCardRevealEffect(bool on) {
        if (on) {
            for (int i = 0; i < cartas.Length; i++) {
                if (!cartas[i].GetComponent<CardManager>().flipped) {
                    cartas[i].transform.GetChild(0).gameObject.active = true;
                }
            }
        } else {
            for (int i = 0; i < cartas.Length; i++) {
                cartas[i].transform.GetChild(0).gameObject.active = false;
            }
        }
    }
    /// <summary>
    /// Any earlier focus is undone first: every card loses empowered and its parent's child 0
    /// highlight, and the list is emptied. Then up to cards distinct random indices are chosen, and
    /// each chosen card is highlighted and given focusPower. The count is capped at cartas.Length,
    /// because there are no more distinct indices than that. For example, cards = 5 on a four-card
    /// board focuses all four.
    /// </summary>
    public void FocusCards(int cards, int focusPower) {
        if (focusedCards.Count() > 0) {
            for (int i = 0; i < cartas.Count(); i++) {
                cartas[i].GetComponent<CardManager>().empowered = false;
                cartas[i].transform.parent.transform.GetChild(0).gameObject.active = false;
            }
            focusedCards.Clear();
        }
        if (cards > cartas.Length) {
            cards = cartas.Length;
        }
        for (int i = 0; i < cards; i++) {
            // focusedCards is passed in so each new index differs from those already picked.
            // Because the list was emptied above, focusedCards[i] is the index just added.
            focusedCards.Add(UniqueRandomInt(0, cartas.Length, focusedCards));
            cartas[focusedCards[i]].transform.parent.transform.GetChild(0).gameObject.active = true;
            cartas[focusedCards[i]].GetComponent<CardManager>().empowered = true;
            cartas[focusedCards[i]].GetComponent<CardManager>().empoweredEffect = focusPower;
            // A focused card that is already flipped queues a FocusedAttacks entry, with its
            // skillClick as the order, on every skillAttack entry whose skill matches the card's
            // skill.
            if (cartas[focusedCards[i]].GetComponent<CardManager>().flipped) {
                for (int j = 0; j < skillAttack.Count; j++) {
                    if (skillAttack[j].skill == cartas[focusedCards[i]].GetComponent<CardManager>().skill) {
                        skillAttack[j].focusedAttacks.Add(new FocusedAttacks(cartas[focusedCards[i]].GetComponent<CardManager>().skillClick, cartas[focusedCards[i]].GetComponent<CardManager>().empoweredEffect));
                    }
                }
            }
        }
        // For each skillAttack entry i and repetition j, any focused attack whose empowerOrder
        // equals j lights an icon in announce slot i. focusedAttacks is not cleared here, so
        // entries added by earlier calls light their icons as well.
        for (int i = 0; i < skillAttack.Count; i++) {
            for (int j = 0; j < skillAttack[i].times; j++) {
                for (int k = 0; k < skillAttack[i].focusedAttacks.Count; k++) {
                    if (skillAttack[i].focusedAttacks[k].empowerOrder == j) {
                        // Announce icons are placed backwards from index 11, one for
                        // each attack repetition.
                        cardAnnounceSlot[i].transform.GetChild(11 - j).GetChild(0).GetComponent<Image>().enabled = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Adds quantity to the chosen side's HP (a negative quantity takes HP away), capped at the
    /// maximum but not floored at zero. The bar receives init minus the new HP. For example, 80 of
    /// 100 plus 30 gives 100 HP and a bar change of -20. BarColorReaction gets false for a positive
    /// quantity and true for zero or less.
    /// </summary>
    public void HPManualRecover(bool player, int quantity) {
        int init;
        if (player) {
            init = playerCurrentHP;
            playerCurrentHP = playerCurrentHP + quantity;
            if (playerCurrentHP > playerMaxHP) {
                playerCurrentHP = playerMaxHP;
            }
            StartCoroutine(playerHpBarManager.ApplyBarChange(init - playerCurrentHP, barFillSpeed));
            if (quantity > 0) {
                StartCoroutine(playerHpBarManager.BarColorReaction(false, barReactionSpeed));
            } else {
                StartCoroutine(playerHpBarManager.BarColorReaction(true, barReactionSpeed));
            }
            // HP itself may stay below zero; only the displayed number is clamped at 0.
            if (playerCurrentHP >= 0) {
                StartCoroutine(NumberLerp(HpNumbersSpeed, init, playerCurrentHP, playerMaxHP, playerHpNumbers));
            } else {
                StartCoroutine(NumberLerp(HpNumbersSpeed, init, 0, playerMaxHP, playerHpNumbers));
            }
            // Worked threshold: 33 of 100 is 33 percent, so Weak eases to 1, while 34 of 100 is 34
            // percent, so it eases to 0. Only the player side also calls RecoverHappyFace.
            if (((float)playerCurrentHP / (float)playerMaxHP) * 100 > 33.34) {
                StartCoroutine(AnimatorLerp(0.5f, playerAnimator, "Weak", 0));
                RecoverHappyFace();
            } else {
                StartCoroutine(AnimatorLerp(0.5f, playerAnimator, "Weak", 1));
            }
        } else {
            init = enemyCurrentHP;
            enemyCurrentHP = enemyCurrentHP + quantity;
            if (enemyCurrentHP > enemyMaxHP) {
                enemyCurrentHP = enemyMaxHP;
            }
            StartCoroutine(enemyHpBarManager.ApplyBarChange(init - enemyCurrentHP, barFillSpeed));
            if (quantity > 0) {
                StartCoroutine(enemyHpBarManager.BarColorReaction(false, barReactionSpeed));
            } else {
                StartCoroutine(enemyHpBarManager.BarColorReaction(true, barReactionSpeed));
            }
            if (enemyCurrentHP >= 0) {
                StartCoroutine(NumberLerp(HpNumbersSpeed, init, enemyCurrentHP, enemyMaxHP, enemyHpNumbers));
            } else {
                StartCoroutine(NumberLerp(HpNumbersSpeed, init, 0, enemyMaxHP, enemyHpNumbers));
            }
            if (((float)enemyCurrentHP / (float)enemyMaxHP) * 100 > 33.34) {
                StartCoroutine(AnimatorLerp(0.5f, enemyAnimator, "Weak", 0));
            } else {
                StartCoroutine(AnimatorLerp(0.5f, enemyAnimator, "Weak", 1));
            }
        }
        // Shows the raw quantity, even when the cap made the real change smaller.
        ShowHealNumbers(player, quantity, 0);
    }
    /// <summary>
    /// Does nothing in the tutorial. Otherwise it starts a 0.2 s EndarkCard on every card, flipped
    /// or not.
    /// </summary>
    public void EndarkCards(bool endark) {
        if (!isTutorial) {
            foreach (GameObject carta in cartas) {
                StartCoroutine(EndarkCard(0.2f, carta, endark));
            }
        }
    }
    /// <summary>
    /// Unlike EndarkCards, this also runs in the tutorial and skips flipped cards and the card at
    /// exceptCard. A negative or out-of-range exceptCard skips no card.
    /// </summary>
    public void EndarkExceptCards(bool endark, int exceptCard) {
        for (int i = 0; i < cartas.Count(); i++) {
            if (!cartas[i].GetComponent<CardManager>().flipped && i != exceptCard) {
                StartCoroutine(EndarkCard(0.2f, cartas[i], endark));
            }
        }
    }
    /// <summary>
    /// Writes the battle's exp and level back to gameCharacters[1]. baseHp is stored as playerMaxHP
    /// minus gearHp, so adding gearHp back gives playerMaxHP.
    /// </summary>
    public void LoadBattleSelect() {
        var allCleared = false;
        databaseScript.gameCharacters[1].exp = offExp;
        databaseScript.gameCharacters[1].level = charLevel;
        databaseScript.gameCharacters[1].baseHp = playerMaxHP - databaseScript.gameCharacters[1].gearHp;

        // When battleback is 6, seconds times 1000 is reported as the leaderboard score. This
        // battle's rankScore is read here, before it is overwritten below. A stored 0 sets
        // allCleared, reports the achievement if the user is signed in, and sends the flow to the
        // credits instead of battle select.
        if (betweenScenes.battleback == 6) {
            PlayGamesPlatform.Instance.ReportScore(seconds * 1000, "LEADERBOARD_ID_PLACEHOLDER", success => { });
            if (betweenScenes.rankScore[betweenScenes.battleback] == 0) {
                allCleared = true;
                if (Social.localUser.authenticated) {
                    PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100d, success => { });
                }
            }
        }
        // Overwritten with this run's seconds whatever the earlier value was, then saved to the
        // current slot before any fade starts.
        betweenScenes.rankScore[betweenScenes.battleback] = seconds;
        betweenScenes.Save(betweenScenes.slot);
        if (!allCleared) {
            StartCoroutine(FadeOutBattleSelect(1f));
        } else {
            databaseScript.backToSelect = true;
            StartCoroutine(FadeOutCredits(1f));
        }
    }
    /// <summary>
    /// On defeat, a received rank of -2 for this battle becomes -1, and any other value is kept.
    /// The save runs before the fade either way.
    /// </summary>
    public void GameOver() {
        if (betweenScenes.receivedRanks[betweenScenes.battleback] == -2) {
            betweenScenes.receivedRanks[betweenScenes.battleback] = -1;
        }
        betweenScenes.Save(betweenScenes.slot);
        StartCoroutine(FadeOutBattleSelect(1f));
    }
    /// <summary>
    /// Marks one announce icon in the current attack's slot as announced. attackNumber - 1 means
    /// attackNumber counts from 1. Other skills pick child 12 - applySkillAttack, so
    /// applySkillAttack 1 gives child 11.
    /// </summary>
    public void RemoveAttackAnnounce() {
        var skillId = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[applySkill].equippedSkill].skillID;
        // Skill 10 uses its own counter for the announce slot, which goes up on every
        // call.
        if (skillId == 10) {
            StartCoroutine(cardAnnounceSlot[attackNumber - 1].transform.GetChild(12 - attackShockwaveFix2).GetComponent<CardAnnounceManager>().CardAnnounced(0.1f));
            attackShockwaveFix2++;
        } else {
            StartCoroutine(cardAnnounceSlot[attackNumber - 1].transform.GetChild(12 - applySkillAttack).GetComponent<CardAnnounceManager>().CardAnnounced(0.1f));
        }
    }
    /// <summary>
    /// Hides every icon image and child in every announce slot, then the slot itself, turning off
    /// what FocusCards and the announce flow switched on.
    /// </summary>
    public void ResetComboAnnounce() {
        for (int i = 0; i < cardAnnounceSlot.Length; i++) {
            for (int j = 0; j < cardAnnounceSlot[i].transform.childCount; j++) {
                cardAnnounceSlot[i].transform.GetChild(j).GetChild(0).GetComponent<Image>().enabled = false;
                cardAnnounceSlot[i].transform.GetChild(j).gameObject.active = false;
            }
            cardAnnounceSlot[i].active = false;
        }
    }
    /// <summary>
    /// Spawns one hit effect for the skill's animation entry. Any random position or scale is drawn
    /// before the delay. The prefab is then parented to enemyTarget when toTarget is true, or to
    /// playerTarget otherwise. Its local scale, position, particle start colour and start rotation
    /// are then set, with rotation.x converted from degrees to radians.
    /// </summary>
    public IEnumerator DoAttackHits(GameObject graphicAnim, Color32 animColor, int hitId, float delay, Vector3 position, Vector3 scale, Vector3 rotation, bool toTarget, int skill) {
        if (databaseScript.anims[databaseScript.skills[skill].animationGraphicId].animHits[hitId].randomPos) {
            var hitXYtwo = databaseScript.anims[databaseScript.skills[skill].animationGraphicId].animHits[hitId].hitXYtwo;
            // Each axis is drawn on its own between position and hitXYtwo, so position.x 0 and
            // hitXYtwo.x 2 give an x anywhere from 0 to 2.
            position = new Vector3(Random.Range(position.x, hitXYtwo.x), Random.Range(position.y, hitXYtwo.y), Random.Range(position.z, hitXYtwo.z));
        }
        if (databaseScript.anims[databaseScript.skills[skill].animationGraphicId].animHits[hitId].randomScale) {
            var scaleTwo = databaseScript.anims[databaseScript.skills[skill].animationGraphicId].animHits[hitId].scaleTwo.x;
            scaleTwo = Random.Range(scale.x, scaleTwo);
            // One value between scale.x and scaleTwo.x is used on all three axes, so the random
            // scale stays uniform.
            scale = new Vector3(scaleTwo, scaleTwo, scaleTwo);
        }
        if (delay != 0) {
            yield return new WaitForSeconds(delay);
        }
        GameObject AnimationGO;
        if (toTarget) {
            AnimationGO = Instantiate(graphicAnim, enemyTarget.transform, false);
            AnimationGO.GetComponent<ParticleSystem>().startColor = animColor;
        } else {
            AnimationGO = Instantiate(graphicAnim, playerTarget.transform, false);
            // Mirrors the effect on the player side through the scale set below.
            scale = new Vector3(-scale.x, scale.y, scale.z);
            AnimationGO.GetComponent<ParticleSystem>().startColor = animColor;
        }
        AnimationGO.transform.localScale = scale;
        AnimationGO.transform.localPosition = position;
        AnimationGO.GetComponent<ParticleSystem>().startRotation = rotation.x * Mathf.Deg2Rad;
    }
    /// <summary>
    /// Runs two phases of duration seconds each after the delay: toward flashColor at brightness 2,
    /// then back to enemyInitialColor. Each step lerps from the current value with a growing t, so
    /// most of the change comes early and t = 1 lands on the target. Exact values are then set
    /// after each loop. The flash saturation equals the starting one, so saturation holds steady.
    /// Because sharedMaterial is edited, every renderer sharing that material flashes too. A
    /// duration of 0 gives an infinite rate, which ends each loop in one frame.
    /// </summary>
    public IEnumerator FlashOnTarget(float delay, float duration, Color32 flashColor) {
        // The enemy's material flashes and is set back to these starting values at the end.
        var initialBrightness = enemyBattlerMaterial.sharedMaterial.GetFloat("_Brightness");
        var initialSaturation = enemyBattlerMaterial.sharedMaterial.GetFloat("_Saturation");
        var flashBrightness = 2f;
        var flashSaturation = initialSaturation;

        if (delay != 0) {
            yield return new WaitForSeconds(delay);
        }

        float i = 0.0f;
        float rate = 1 / duration;
        while (i < 1.0f) {
            i += Time.deltaTime * rate;
            enemyBattlerMaterial.sharedMaterial.color = Color.Lerp(enemyBattlerMaterial.sharedMaterial.color, flashColor, i);
            enemyBattlerMaterial.sharedMaterial.SetFloat("_Brightness", Mathf.Lerp(enemyBattlerMaterial.sharedMaterial.GetFloat("_Brightness"), flashBrightness, i));
            enemyBattlerMaterial.sharedMaterial.SetFloat("_Saturation", Mathf.Lerp(enemyBattlerMaterial.sharedMaterial.GetFloat("_Saturation"), flashSaturation, i));
            yield return 0;
        }
        enemyBattlerMaterial.sharedMaterial.color = flashColor;
        enemyBattlerMaterial.sharedMaterial.SetFloat("_Brightness", flashBrightness);
        enemyBattlerMaterial.sharedMaterial.SetFloat("_Saturation", flashSaturation);
        i = 0f;
        rate = 1 / duration;
        while (i < 1.0f) {
            i += Time.deltaTime * rate;
            enemyBattlerMaterial.sharedMaterial.color = Color.Lerp(enemyBattlerMaterial.sharedMaterial.color, enemyInitialColor, i);
            enemyBattlerMaterial.sharedMaterial.SetFloat("_Brightness", Mathf.Lerp(enemyBattlerMaterial.sharedMaterial.GetFloat("_Brightness"), initialBrightness, i));
            enemyBattlerMaterial.sharedMaterial.SetFloat("_Saturation", Mathf.Lerp(enemyBattlerMaterial.sharedMaterial.GetFloat("_Saturation"), initialSaturation, i));
            yield return 0;
        }
        enemyBattlerMaterial.sharedMaterial.color = enemyInitialColor;
        enemyBattlerMaterial.sharedMaterial.SetFloat("_Brightness", initialBrightness);
        enemyBattlerMaterial.sharedMaterial.SetFloat("_Saturation", initialSaturation);
    }
    /// <summary>
    /// Runs the same two-phase flash on the player's shared material, without saturation.
    /// _DetailTex is set to 0 for the flash-in and 1 for the fade-back, and it is left at 1
    /// afterwards whatever it was before.
    /// </summary>
    public IEnumerator FlashOnPlayer(float delay, float duration, Color32 flashColor) {
        var initialBrightness = playerBattlerMaterial.sharedMaterial.GetFloat("_Brightness");
        var flashBrightness = 2f;

        if (delay != 0) {
            yield return new WaitForSeconds(delay);
        }

        float i = 0.0f;
        float rate = 1 / duration;
        playerBattlerMaterial.sharedMaterial.SetFloat("_DetailTex", 0);
        while (i < 1.0f) {
            i += Time.deltaTime * rate;
            playerBattlerMaterial.sharedMaterial.color = Color.Lerp(playerBattlerMaterial.sharedMaterial.color, flashColor, i);
            playerBattlerMaterial.sharedMaterial.SetFloat("_Brightness", Mathf.Lerp(playerBattlerMaterial.sharedMaterial.GetFloat("_Brightness"), flashBrightness, i));
            yield return 0;
        }
        playerBattlerMaterial.sharedMaterial.color = flashColor;
        playerBattlerMaterial.sharedMaterial.SetFloat("_Brightness", flashBrightness);
        i = 0f;
        rate = 1 / duration;
        playerBattlerMaterial.sharedMaterial.SetFloat("_DetailTex", 1);
        while (i < 1.0f) {
            i += Time.deltaTime * rate;
            playerBattlerMaterial.sharedMaterial.color = Color.Lerp(playerBattlerMaterial.sharedMaterial.color, playerInitialColor, i);
            playerBattlerMaterial.sharedMaterial.SetFloat("_Brightness", Mathf.Lerp(playerBattlerMaterial.sharedMaterial.GetFloat("_Brightness"), initialBrightness, i));
            yield return 0;
        }
        playerBattlerMaterial.sharedMaterial.color = playerInitialColor;
        playerBattlerMaterial.sharedMaterial.SetFloat("_Brightness", initialBrightness);
    }
    /// <summary>
    /// numberColor 1 makes the text yellow and 2 makes it red; any other value keeps its current
    /// colour. After 0.1 s, the background and the text fade over duration, and then the object is
    /// destroyed. Destroying it is what ends DamageNumbersAnimMovement's loop for the same object.
    /// </summary>
    public IEnumerator DamageNumbersAnimFade(GameObject damageTextGO, float duration, int numberColor) {
        TMP_Text tmpScript = damageTextGO.transform.GetChild(1).GetComponent<TMP_Text>();
        Image backgroundImage = damageTextGO.transform.GetChild(0).GetComponent<Image>();

        var initColorBackground = backgroundImage.color;
        if (numberColor == 1) {
            tmpScript.color = Color.yellow;
        } else if (numberColor == 2) {
            tmpScript.color = Color.red;
        }
        // The target is the text colour with alpha 0, so the background also shifts toward the
        // text's hue as it fades.
        var alphaColor = new Color(tmpScript.color.r, tmpScript.color.g, tmpScript.color.b, 0f);
        var initColorTmp = tmpScript.color;
        yield return new WaitForSeconds(0.1f);
        float i = 0.0f;
        float rate = 1 / duration;
        while (i < 1.0f) {
            i += Time.deltaTime * rate;
            backgroundImage.color = Color.Lerp(initColorBackground, alphaColor, i);
            tmpScript.color = Color.Lerp(initColorTmp, alphaColor, i);
            yield return 0;
        }
        Destroy(damageTextGO);
    }
    /// <summary>
    /// First pops the text to 1.2x scale in about a tenth of a second, since t rises 10 per second.
    /// Over about 1.33 s it then moves 250 local units up, shrinks to 0.8x and fades, and finally
    /// it is destroyed. Both loops stop on equality, which is reached because Vector3.Lerp clamps t
    /// at 1 and then returns the end vector.
    /// </summary>
    public IEnumerator HealBattleNumbersAnim(GameObject healTextGO) {
        Transform healT = healTextGO.transform;
        Vector3 initScale = healT.localScale;
        Vector3 finalScale = healT.localScale * 0.8f;
        Vector3 pressScale = healT.localScale * 1.2f;
        Vector3 initPos = healT.transform.localPosition;
        Vector3 finalPos = new Vector3(healT.transform.localPosition.x, healT.transform.localPosition.y + 250, healT.transform.localPosition.z);
        TMP_Text numbers = healTextGO.GetComponentInChildren<TMP_Text>();
        Color initColor = numbers.color;
        // Green with alpha 0, so the digits turn green as they fade, whatever colour they started
        // with.
        Color alphaColor = new Color(0, 1, 0, 0);
        float i = 0.0f;
        while (healT.transform.localScale != pressScale) {
            i += Time.deltaTime * 10f;
            healT.transform.localScale = Vector3.Lerp(initScale, pressScale, i);
            yield return 0;
        }
        i = 0.0f;
        while (healT.transform.localPosition != finalPos) {
            i += Time.deltaTime * 0.75f;
            healT.transform.localPosition = Vector3.Lerp(initPos, finalPos, i);
            healT.transform.localScale = Vector3.Lerp(pressScale, finalScale, i);
            numbers.color = Color.Lerp(initColor, alphaColor, i);
            yield return 0;
        }
        Destroy(healTextGO);
    }
    /// <summary>
    /// For the enemy side (player false) the number moves 0.08 world units right, and for the
    /// player side it moves left. It travels along a parabola at 0.075 units per second and shrinks
    /// to 0.5 scale over one second. The loop has no end of its own and runs until damageTextGO is
    /// destroyed, for example by DamageNumbersAnimFade.
    /// </summary>
    public IEnumerator DamageNumbersAnimMovement(GameObject damageTextGO, bool player) {
        Transform GOtransform = damageTextGO.transform;
        var finalScale = new Vector3(0.5f, 0.5f, 0.5f);
        var initScale = GOtransform.localScale;
        var finalPos = player == false ? new Vector3(damageTextGO.transform.position.x + 0.08f, damageTextGO.transform.position.y, damageTextGO.transform.position.z) : new Vector3(damageTextGO.transform.position.x - 0.08f, damageTextGO.transform.position.y, damageTextGO.transform.position.z); // Direction
        var initPos = GOtransform.position;
        var arcHeight = 0.5f;
        var speed = 0.075f;
        float x0 = initPos.x;
        float x1 = finalPos.x;
        float i = 0.0f;
        float rate = 1;
        while (damageTextGO) {
            float dist = x1 - x0;
            float nextX = Mathf.MoveTowards(GOtransform.position.x, x1, speed * Time.deltaTime);
            float baseY = (Mathf.Lerp(initPos.y, finalPos.y, (nextX - x0) / dist));
            // This parabola is zero at both ends and peaks halfway. At nextX = x0 + dist/2 the
            // product is -dist²/4, and dividing by -0.25·dist² gives 1, so the arc adds the full
            // 0.5 there. Once nextX reaches x1 the text stops moving, but the loop keeps running.
            float arc = arcHeight * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
            Vector3 nextPos = new Vector3(nextX, baseY + arc, GOtransform.position.z);
            i += Time.deltaTime * rate;
            GOtransform.localScale = Vector3.Lerp(initScale, finalScale, i);
            GOtransform.position = nextPos;
            yield return 0;
        }
    }
    /// <summary>
    /// After the optional delay, scales the card from zero up to initScale over duration seconds,
    /// then clears cardAppear. The loop ends only when the scale equals initScale, which
    /// Vector3.Lerp returns once t reaches 1.
    /// </summary>
    public IEnumerator CardAppear(GameObject card, Vector3 initScale, float duration, float delay) {
        if (delay != 0) {
            yield return new WaitForSeconds(delay);
        }
        float i = 0.0f;
        float rate = 1 / duration;
        while (card.transform.localScale != initScale) {
            i += Time.deltaTime * rate;
            card.transform.localScale = Vector3.Lerp(Vector3.zero, initScale, i);
            yield return 0;
        }
        cardAppear = false;
    }
}
