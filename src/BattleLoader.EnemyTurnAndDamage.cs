/*
 * Runs the enemy's turn and resolves damage in both directions for a single-enemy battle:
 * EnemyAttack picks one of the enemy's skills, starts its animation and signals the PlayMaker FSM,
 * then CastEnemyAttack applies the skill stored in enemySkill to the player through
 * ApplyAttackPlayer. The player's hits go through ApplyAttack, which changes enemyCurrentHP and
 * the buff lists. EnemyHpAfterAttack runs the same damage formula against a given HP value and
 * returns the result without touching enemyCurrentHP. All of them share the playerBuffs and
 * enemyBuffs lists, the HP fields and the turn counters that PrepareTurn advances. The enemy is
 * always troops[troopId].enemyID[0], and every skill, state and animation is looked up by index in
 * databaseScript.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using TMPro;
using GooglePlayGames;
using System.Linq;
using UnityEngine.UI;

public partial class BattleLoader : MonoBehaviour {

    /// <summary>
    /// Selects the enemy's skill in two passes over its skill list. The first pass builds
    /// enemySkillRatings, one rating per skill position, with -1 for any skill that is excluded or
    /// not usable this turn. The second pass keeps the positions whose rating equals the highest
    /// value in that list and that pass the same checks again. One of them is picked at random, and
    /// then the animation for that skill starts.
    /// </summary>
    public void EnemyAttack()
    {
        // Both lists are fields reused every enemy turn, and the maximum below is taken over the
        // whole ratings list, so entries left from earlier turns must be gone before filling
        // starts.
        enemySkillRatings.Clear();/////fixes insta-death on future battles
        possibleSkills.Clear();
        // This is a position in the enemy's own enemySkills list, not an id in
        // databaseScript.skills; it becomes a skill id only at the enemySkill assignment below.
        int finalSkillId = 0;
        bool excludedSkill = false;


        // First pass: the rating list follows the skill list's order, and -1 means the skill
        // cannot be used on this turn.
        for (int a = 0; a < databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills.Count; a++)
        {
            excludedSkill = false;
            // excludedEnemySkills holds list positions of one-time skills already used, found by a
            // linear scan.
            for (int i = 0; i < excludedEnemySkills.Count; i++)
            {
                if (a == excludedEnemySkills[i])
                {
                    excludedSkill = true;
                    enemySkillRatings.Add(-1); //Excludes if in excluded skills list
                }
            }
            if (!excludedSkill)
            {
                // A byTurn skill is usable when turn[0] equals the current enemy turn, or when
                // turn[1] is positive and divides the turn count. For example, turn = {1, 3} makes
                // it usable on turns 1, 3, 6, 9 and so on.
                if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].byTurn)
                {
                    if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].turn[0] == enemyTurnCount)
                    {
                        if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].byHp)
                        {
                            // The float casts keep the HP percentage from being cut off by integer
                            // division. With hp 50 and the enemy at 40 of 100 HP, 50 >= 40 passes;
                            // at 60 of 100 HP it fails. A skill passes only at or below its HP
                            // percentage.
                            if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].hp >= (float)enemyCurrentHP / (float)enemyMaxHP * 100)
                            {
                                enemySkillRatings.Add(databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].rating);
                            }
                            else
                            {
                                enemySkillRatings.Add(-1);
                            }
                        }
                        else
                        {
                            // Right turn and no HP condition, so the skill keeps its rating.
                            enemySkillRatings.Add(databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].rating);
                        }

                    }
                    else if ((databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].turn[1] > 0) && (enemyTurnCount % databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].turn[1] == 0))
                    {
                        if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].byHp)
                        {
                            if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].hp >= (float)enemyCurrentHP / (float)enemyMaxHP * 100)
                            {
                                enemySkillRatings.Add(databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].rating);
                            }
                            else
                            {
                                enemySkillRatings.Add(-1);
                            }
                        }
                        else
                        {
                            enemySkillRatings.Add(databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].rating);
                        }
                    }
                    else
                    {
                        // A byTurn skill that is off its turn is rated -1 even if its HP condition
                        // holds.
                        enemySkillRatings.Add(-1); //Excludes if not by turn
                    }
                }
                else
                {
                    // Skills without a turn condition are checked only against the HP percentage.
                    if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].byHp)
                    {
                        if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].hp >= (float)enemyCurrentHP / (float)enemyMaxHP * 100)
                        {
                            enemySkillRatings.Add(databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].rating);
                        }
                        else
                        {
                            enemySkillRatings.Add(-1);
                        }
                    }
                    else
                    {
                        enemySkillRatings.Add(databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[a].rating);
                    }
                }
            }
        }
        // Second pass: ratings [5, -1, 5, 3] give a maximum of 5, so positions 0 and 2 are
        // candidates, but only if they pass the checks below again.
        for (int m = 0; m < databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills.Count; m++)
        {
            excludedSkill = false;
            // The comparison uses each skill's stored rating, not its entry in enemySkillRatings.
            // A skill rated -1 in the first pass can still match the maximum here, so the
            // eligibility checks are repeated before a position is added to possibleSkills.
            if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[m].rating == (enemySkillRatings).Max())
            {
                for (int i = 0; i < excludedEnemySkills.Count; i++)
                {
                    if (m == excludedEnemySkills[i])
                    {
                        excludedSkill = true;
                        enemySkillRatings.Add(-1); //Excludes if in excluded skills list
                    }
                }
                if (!excludedSkill)
                {
                    // Same turn and HP rules as the first pass: either turn[0] equals the current
                    // turn, or turn[1] is positive and divides it.
                    if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[m].byTurn)
                    {
                        if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[m].turn[0] == enemyTurnCount)
                        {
                            if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[m].byHp)
                            {
                                if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[m].hp >= (float)enemyCurrentHP / (float)enemyMaxHP * 100)
                                {
                                    possibleSkills.Add(m);
                                }
                            }
                            else
                            {
                                possibleSkills.Add(m);
                            }

                        }
                        else if ((databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[m].turn[1] > 0) && (enemyTurnCount % databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[m].turn[1] == 0))
                        {
                            if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[m].byHp)
                            {
                                if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[m].hp >= (float)enemyCurrentHP / (float)enemyMaxHP * 100)
                                {
                                    possibleSkills.Add(m);
                                }
                            }
                            else
                            {
                                possibleSkills.Add(m);
                            }
                        }
                    }
                    else
                    {
                        // A skill without a turn condition joins the candidates when it has no HP
                        // condition or when the enemy's HP percentage is at or below its hp value.
                        if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[m].byHp)
                        {
                            if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[m].hp >= (float)enemyCurrentHP / (float)enemyMaxHP * 100)
                            {
                                possibleSkills.Add(m);
                            }
                        }
                        else
                        {
                            possibleSkills.Add(m);
                        }
                    }
                }
            }
        }
        // The integer overload of Random.Range excludes its upper bound. With three candidates it
        // returns 0, 1 or 2, so each candidate has the same chance.
        finalSkillId = possibleSkills[Random.Range(0, possibleSkills.Count)];

        // A one-time skill's position in the list is recorded so that later turns treat it as excluded.
        if (databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[finalSkillId].oneTimeOnly)
        {
            // Once recorded, this position is rated -1 by the first pass on every later enemy
            // turn.
            excludedEnemySkills.Add(finalSkillId);
        }

        // enemySkill is the global id into databaseScript.skills. CastEnemyAttack reads this field
        // later, so this method must run before it.
        enemySkill = databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemySkills[finalSkillId].skillId;


        // Effects left on the player target from an earlier skill are removed so they do not
        // overlap the new one.
        foreach (Transform child in playerTarget.transform) //Destroys FX animations before starting the new animation
        {
            if(child.tag == "FXAnim")
                Destroy(child.gameObject);
        }

        // The Animator's AnimationIndex integer selects the character animation listed for the
        // skill.
        enemyAnimator.SetInteger("AnimationIndex", databaseScript.skills[enemySkill].characterAnim); 

        enemyBattleMoveAnimScript.idle = false;
        // A skill with no damage that applies its buffs before the hit resolves here straight
        // away: the Buff trigger plays and the states are added to the enemy. Every other skill
        // plays Attack or RangedAttack and takes effect later in CastEnemyAttack.
        if(databaseScript.skills[enemySkill].damage == 0 && databaseScript.skills[enemySkill].buffsBeforeHit)
        {
            enemyAnimator.SetTrigger("Buff");
            // k runs up to the number of entries in databaseScript.states while indexing the
            // skill's affectedStates, so every skill's affectedStates needs at least that many
            // entries. Each entry's stateID points into databaseScript.states, and that record's
            // own stateID selects the case.
            for (int i = databaseScript.states.Count, k = 0; k < i; k++)
            {
                bool foundBuff = false;
                int foundBuffIndex = 0;
                switch (databaseScript.skills[enemySkill].affectedStates[k].stateChange)
                {
                    case AffectedStates.ChangeStates.Add:
                        switch (databaseScript.states[databaseScript.skills[enemySkill].affectedStates[k].stateID].stateID)
                        {
                            // An existing entry only gets its duration reset to the skill's
                            // duration; its effectPower stays as it was. A new entry records
                            // enemyBuffsUI's current child count, and later refreshes find the
                            // icon through the entry's childOrder.
                            case 6: //Enemy Defense Boost
                                for (int j = 0; j < enemyBuffs.Count; j++)
                                {
                                    if (enemyBuffs[j].buff == 6)
                                    {
                                        foundBuff = true;
                                        foundBuffIndex = j;
                                        break;
                                    }
                                }
                                if (foundBuff)
                                {
                                    enemyBuffs[foundBuffIndex].duration = databaseScript.skills[enemySkill].duration;
                                    StartCoroutine(UpdateBuff(enemyBuffsUI.transform.GetChild(enemyBuffs[foundBuffIndex].childOrder).GetChild(0).transform, databaseScript.skills[enemySkill].duration));
                                }
                                else
                                {
                                    // ApplyAttackPlayer reads an enemy buff with id 6 as a
                                    // percentage boost to the damage the enemy deals, so
                                    // effectPower 50 multiplies that damage by 1.5.
                                    enemyBuffs.Add(new Buffs(databaseScript.skills[enemySkill].duration, databaseScript.skills[enemySkill].effectPower, 0, 6, false, enemyBuffsUI.transform.childCount));
                                    StartCoroutine(AppearBuff(6, databaseScript.skills[enemySkill].duration, false, false, databaseScript.skills[enemySkill].effectPower));
                                }
                                break;

                            // While an enemy buff with id 15 is present, ApplyAttack treats every
                            // player hit as dodged. GetEvasionEnemy is called whether the buff was
                            // new or refreshed.
                            case 15: //Evasive
                                for (int j = 0; j < enemyBuffs.Count; j++)
                                {
                                    if (enemyBuffs[j].buff == BUFF_EVASIVE)
                                    {
                                        foundBuff = true;
                                        foundBuffIndex = j;
                                        break;
                                    }
                                }
                                if (foundBuff)
                                {
                                    enemyBuffs[foundBuffIndex].duration = databaseScript.skills[enemySkill].duration;
                                    StartCoroutine(UpdateBuff(enemyBuffsUI.transform.GetChild(enemyBuffs[foundBuffIndex].childOrder).GetChild(0).transform, databaseScript.skills[enemySkill].duration));
                                }
                                else
                                {
                                    enemyBuffs.Add(new Buffs(databaseScript.skills[enemySkill].duration, databaseScript.skills[enemySkill].effectPower, 0, BUFF_EVASIVE, false, enemyBuffsUI.transform.childCount));
                                    StartCoroutine(AppearBuff(BUFF_EVASIVE, databaseScript.skills[enemySkill].duration, false, false, databaseScript.skills[enemySkill].effectPower));
                                }
                                GetEvasionEnemy();
                                break;
                        }
                        // State changes other than Add, and state ids other than the two handled,
                        // are ignored here.
                        break;
                }
            }
        }
        else
        {
            if (!databaseScript.skills[enemySkill].ranged)
            {
                enemyAnimator.SetTrigger("Attack");
            }
            else
            {
                // For ranged skills the projectile is handed to the movement animation script
                // before the trigger fires, and projectileExists marks that one is in flight.
                enemyBattleMoveAnimScript.projectile = databaseScript.skills[enemySkill].projectile;
                enemyAnimator.SetTrigger("RangedAttack");
                enemyBattleMoveAnimScript.projectileExists = true;
            }
        }
        // The FSM event is sent right after the animation trigger; it does not wait for the
        // animation to finish.
        battleManagerFSM.Fsm.Event("NEXT TURN");
    }


    /// <summary>
    /// Applies the skill chosen by EnemyAttack to the player and plays the hit or dodge feedback,
    /// then starts MovementEnd.
    /// </summary>
    public void CastEnemyAttack()
    {
        // ApplyAttackPlayer returns 0 for a hit, 1 for a dodge and 2 when the player dies.
        int result = ApplyAttackPlayer(enemySkill);
        // A hit and a killing hit both play the hit effects; only a dodge takes the other branch.
        if (result != 1)
        {
            // For the skill ids listed here, the main camera's CameraShake component is switched
            // on.
            if (enemySkill == 40 || enemySkill == 21|| enemySkill == 30 || enemySkill == 34
                    || enemySkill == 35 || enemySkill == 48 || enemySkill == 42 || enemySkill == 43
                    || enemySkill == 44 || enemySkill == 45 || enemySkill == 46)
            {
                Camera.main.GetComponent<CameraShake>().enabled = true;
            }
            // Result 0 plays the player's damage reaction; result 2 sets the death triggers on
            // both animators.
            if (result == 0)
            {
                playerAnimator.SetTrigger("Damage");
            }
            else
            {
                enemyAnimator.SetTrigger("PlayerDead");
                playerAnimator.SetTrigger("Dead");
            }

            // Each hit entry of the skill's animation gets its own DoAttackHits coroutine with its
            // graphic, colour, index, frame, position, scale and rotation. false marks the hits as
            // aimed at the player.
            for (int k = 0; k < databaseScript.anims[databaseScript.skills[enemySkill].animationGraphicId].animHits.Count; k++)
            {
                StartCoroutine(DoAttackHits(databaseScript.anims[databaseScript.skills[enemySkill].animationGraphicId].animHits[k].animationGraphic,
                                            databaseScript.anims[databaseScript.skills[enemySkill].animationGraphicId].animHits[k].graphicColor,
                                            k,
                                            databaseScript.anims[databaseScript.skills[enemySkill].animationGraphicId].animHits[k].frame,
                                            databaseScript.anims[databaseScript.skills[enemySkill].animationGraphicId].animHits[k].hitXY,
                                            databaseScript.anims[databaseScript.skills[enemySkill].animationGraphicId].animHits[k].scale,
                                            databaseScript.anims[databaseScript.skills[enemySkill].animationGraphicId].animHits[k].eulerRot,
                                            false, //To Target
                                            enemySkill));

                // Each hit's sound is requested in the same loop step that starts its coroutine.
                PlayHitSound(databaseScript.anims[databaseScript.skills[enemySkill].animationGraphicId].animHits[k].sound,
                             databaseScript.anims[databaseScript.skills[enemySkill].animationGraphicId].animHits[k].randomPitch);

            }
            // The animation's FX list is processed once after all hits, with toTarget false.
            DoAnimationFX(databaseScript.skills[enemySkill].animationGraphicId, false);
        }
        else
        {
            // On a dodge a copy of the sE.se audio source is created under the main camera and
            // plays missSound.
            playerAnimator.SetBool("Dodge", true);
            AudioSource seIns = Instantiate(sE.se, Camera.main.transform);
            seIns.clip = missSound;
            seIns.enabled = true;
        }
        // MovementEnd(false) runs for every result, including a dodge.
        StartCoroutine(MovementEnd(false));
    }

    /// <summary>
    /// Predicts the enemy's HP after one player attack, starting from fakeCurrentHp and using the
    /// same armor, buff and focus rules as ApplyAttack. It returns the predicted HP and leaves
    /// enemyCurrentHP unchanged. It still adds or refreshes entries in enemyBuffs and playerBuffs,
    /// without the UI coroutines.
    /// </summary>
    public int EnemyHpAfterAttack(int skill, int attack, int fakeCurrentHp)
    {
        int fakeHP = fakeCurrentHp;
        int originalHP = fakeCurrentHp;
        int playerBEffect = 0;
        int enemyDebuffTotal = 0;
        // FindIndex returns -1 when no entry matches, so skillAttack must hold an entry for this
        // skill slot before the focusedAttacks lookup below.
        int foundAttIndex = skillAttack.FindIndex(c => c.skill == skill);
        int enemyAbsorbedDamage = 0;
        // skill is a slot in gameCharacters[1]'s equipped skills; the slot gives an entry in
        // databaseScript.skills, whose skillID is the id used from here on.
        int finalSkill = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skill].equippedSkill].skillID;
        bool evasion = false;

        // Physical attacks add the player's attack stat to the skill's base damage.
        int finalDamage = databaseScript.skills[finalSkill].damage + playerAttack;
        int enemyArmor =  databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].physicalArmor;
        int elementOfAttack = databaseScript.skills[finalSkill].elementProperty;

        // Elemental attacks use only the skill's base damage; armor is set to 0 for them below.
        if (elementOfAttack != 0)
        {
            finalDamage -= playerAttack;
        }

        // Only physical attacks get the boost. Each matching entry overwrites the value, so with
        // several id 6 entries the last one counts.
        for (int i = 0; i < playerBuffs.Count; i++)
        {
            switch (playerBuffs[i].buff)
            {
                case 6://Attack Boost
                    if (elementOfAttack == 0)
                    {
                        playerBEffect = playerBuffs[i].effectPower;
                    }
                    break;
            }
        }
        // Ids 2 to 5 on the enemy are summed as a percentage cut to its armor, for physical
        // attacks only. Id 15 makes the attack miss.
        for (int i = 0; i < enemyBuffs.Count; i++)
        {
            switch (enemyBuffs[i].buff)
            {
                case 2:
                case 3:
                case 4:
                case 5:
                    if (elementOfAttack == 0)
                    {
                        enemyDebuffTotal += enemyBuffs[i].effectPower; //Checks for Power Reductor on Enemy
                    }
                    break;
                case 15://Evasive
                    evasion = true;
                    break;
            }
        }
        // Armor 40 with debuffs totalling 25 gives (int)(40 - 40 * 0.25) = 30.
        enemyArmor = (int)(enemyArmor - enemyArmor * (enemyDebuffTotal / 100.0f));
        if (elementOfAttack != 0)
        {
            enemyArmor = 0;
        }

        // An evaded attack returns fakeCurrentHp unchanged.
        if (!evasion)
        {
            
            bool foundFocused = false;

            // A focused attack, where attack equals an empowerOrder entry, doubles the damage and
            // skips armor. This method compares attack directly, while ApplyAttack compares attack
            // - 1.
            for (int i = 0; i < skillAttack[foundAttIndex].focusedAttacks.Count; i++)
            {
                if (attack == skillAttack[foundAttIndex].focusedAttacks[i].empowerOrder)
                {

                    finalDamage *= 2;
                    foundFocused = true;
                    break;
                }
            }
            if (!foundFocused)
            {
                // The absorbed amount is capped at the damage, so armor over 100 reduces the
                // damage to 0 instead of making it negative. Damage 30 with armor 30 absorbs
                // (int)(30 * 0.3) = 9, leaving 21.
                enemyAbsorbedDamage = (int)(finalDamage * (enemyArmor / 100.0f));
                if (enemyAbsorbedDamage > finalDamage)
                {
                    enemyAbsorbedDamage = finalDamage;
                }
                finalDamage -= enemyAbsorbedDamage;
            }

            // A boost of 50 turns 21 into (int)(21 * 1.5) = 31, since the cast drops the fraction.
            finalDamage = (int)(finalDamage * (1.0f + playerBEffect / 100.0f));

            // Damage that came out as 0 becomes 1.
            if (finalDamage <= 0)
            {
                finalDamage += 1;
            }

            if (troopId == 3)//Tutorial enemy can't die
            {
                finalDamage = 1;
            }

            // Only the local copy of HP changes; the caller receives it as the return value.
            fakeHP = fakeHP - finalDamage;

            // Skills that do not buff before the hit apply their states here. Only the enemy power
            // reductor (3) and the player attack boost (6) are handled.
            if (!databaseScript.skills[finalSkill].buffsBeforeHit)
            {
                for (int i = databaseScript.states.Count, k = 0; k < i; k++)
                {
                    bool foundBuff = false;
                    int foundBuffIndex = 0;
                    switch (databaseScript.skills[finalSkill].affectedStates[k].stateChange)
                    {
                        case AffectedStates.ChangeStates.Add:
                            switch (databaseScript.states[databaseScript.skills[finalSkill].affectedStates[k].stateID].stateID)
                            {
                                // This search loop does not break, so when there are several
                                // matches the last one is refreshed.
                                case 3: //Enemy Power Reductor
                                    for (int j = 0; j < enemyBuffs.Count; j++)
                                    {
                                        if (enemyBuffs[j].buff == 3)
                                        {
                                            foundBuff = true;
                                            foundBuffIndex = j;
                                        }
                                    }
                                    if (foundBuff)
                                    {
                                        enemyBuffs[foundBuffIndex].duration = databaseScript.skills[finalSkill].duration;
                                    }
                                    else
                                    {
                                        enemyBuffs.Add(new Buffs(databaseScript.skills[finalSkill].duration, databaseScript.skills[finalSkill].effectPower, databaseScript.skills[finalSkill].effectPowerX, 3, true, enemyDebuffsUI.transform.childCount));
                                    }
                                    break;
                                case 6: //Attack Boost
                                    for (int j = 0; j < playerBuffs.Count; j++)
                                    {
                                        if (playerBuffs[j].buff == 6)
                                        {
                                            foundBuff = true;
                                            foundBuffIndex = j;
                                        }
                                    }
                                    if (foundBuff)
                                    {
                                        playerBuffs[foundBuffIndex].duration = databaseScript.skills[finalSkill].duration;
                                    }
                                    else
                                    {
                                        playerBuffs.Add(new Buffs(databaseScript.skills[finalSkill].duration, databaseScript.skills[finalSkill].effectPower, 0, 6, false, playerBuffsUI.transform.childCount));
                                    }
                                    break;
                            }
                            break;
                    }
                }
            }
        }

        return fakeHP;
    }

    /// <summary>
    /// Applies one player attack to the enemy and returns 0 for a hit, 1 when the enemy evades and
    /// 2 when the enemy dies. It uses the same damage steps as EnemyHpAfterAttack, changes
    /// enemyCurrentHP and the buff lists, and starts the damage number, HP bar and animation
    /// coroutines.
    /// </summary>
    public int ApplyAttack(int skill, int attack, int times)
    {
        int originalHP = enemyCurrentHP;
        int enemyDebuffTotal = 0;
        int playerBEffect = 0;
        // As in EnemyHpAfterAttack, skillAttack must contain an entry for this slot, or the
        // focusedAttacks lookup fails.
        int foundAttIndex = skillAttack.FindIndex(c => c.skill == skill);
        int finalSkill = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skill].equippedSkill].skillID;
        bool evasion = false;
        bool infinityPower = false;

        // Base damage is the skill's damage plus playerAttack; elemental skills remove
        // playerAttack again just below.
        int finalDamage = databaseScript.skills[finalSkill].damage + playerAttack;
        int enemyArmor = databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].physicalArmor;
        int elementOfAttack = databaseScript.skills[finalSkill].elementProperty;
        if(elementOfAttack != 0)
        {
            finalDamage -= playerAttack;
        }

        // The last player buff with id 6 sets the boost percentage, for physical attacks only.
        for (int i = 0; i < playerBuffs.Count; i++)
        {
            switch (playerBuffs[i].buff)
            {
                case 6://Attack Boost
                    if (elementOfAttack == 0)
                    {
                        playerBEffect = playerBuffs[i].effectPower;
                    }
                    break;
            }
        }
        // Enemy ids 2 to 5 add up to an armor reduction percentage for physical attacks; id 15
        // turns the whole attack into a dodge.
        for (int i = 0; i < enemyBuffs.Count; i++)
        {
            switch (enemyBuffs[i].buff)
            {
                case 2:
                case 3:
                case 4:
                case 5:
                    if (elementOfAttack == 0)
                    {
                        enemyDebuffTotal += enemyBuffs[i].effectPower; //Checks for Power Reductor on Enemy
                    }
                    break;
                case 15://Evasive
                    evasion = true;
                    break;
            }
        }
        // Armor 40 with a 25 percent reduction gives (int)(40 - 40 * 0.25) = 30; elemental attacks
        // then set it to 0.
        enemyArmor = (int)(enemyArmor - enemyArmor * (enemyDebuffTotal / 100.0f));
        if (elementOfAttack != 0)
        {
            enemyArmor = 0;
        }

        if (!evasion)
        {
            int numberColor = 0;
            bool focusedAttack = false;

            bool shockwaveSkill = false;
            // For skill id 10 the focus check compares the attackShockwaveFix counter with each
            // empowerOrder instead of attack - 1.
            if (finalSkill == 10)
            {
                shockwaveSkill = true;
            }

            for (int i = 0; i < skillAttack[foundAttIndex].focusedAttacks.Count; i++)
            {
                if (!shockwaveSkill)
                {
                    // attack - 1 is compared with empowerOrder, so attack 3 matches an
                    // empowerOrder of 2. A match doubles the damage, skips armor and sets
                    // infinityPower, which goes to ShowDamageNumbers.
                    if (attack-1 == skillAttack[foundAttIndex].focusedAttacks[i].empowerOrder)
                    {
                        finalDamage *= 2;
                        focusedAttack = true;
                        infinityPower = true;
                        break;
                    }
                }
                else
                {
                    if (attackShockwaveFix == skillAttack[foundAttIndex].focusedAttacks[i].empowerOrder)
                    {
                        finalDamage *= 2;
                        focusedAttack = true;
                        infinityPower = true;
                        break;
                    }
                }
            }
            // The counter grows by one on every attack that is not evaded, whatever the skill, so
            // a later skill 10 check sees the total count so far.
            attackShockwaveFix += 1;
            if (!focusedAttack)
            {
                // The absorbed amount cannot exceed the damage, so armor at or above 100 leaves 0
                // damage, which the step below raises to 1.
                int enemyAbsorbedDamage = (int)(finalDamage * (enemyArmor / 100.0f));
                if (enemyAbsorbedDamage > finalDamage)
                {
                    enemyAbsorbedDamage = finalDamage;
                }
                finalDamage -= enemyAbsorbedDamage;
            }


            // Damage 21 with a 50 percent boost gives (int)(21 * 1.5) = 31.
            finalDamage = (int)(finalDamage * (1.0f + playerBEffect / 100.0f));

            if (finalDamage <= 0)
            {
                finalDamage += 1;
            }

            if (troopId == 3)//Tutorial enemy can't die
            {
                finalDamage = 1;
            }

            // A hit of 500 or more sets databaseScript.over500. If the local user is signed in to
            // Google Play Games, 100 percent progress is reported for the achievement id given;
            // the result callback ignores success.
            if (finalDamage >= 500)
            {
                databaseScript.over500 = true;
                if (Social.localUser.authenticated)
                {
                    PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID", 100.0f, (bool success) =>
                    {
                    });
                }
            }

            enemyCurrentHP = enemyCurrentHP - finalDamage;

            // If the subtraction did not lower HP, one more point is taken. The dealt amount
            // computed next includes that point.
            if (originalHP - enemyCurrentHP <= 0)
            {
                enemyCurrentHP--;
            }

            // Colour 0 means no boost, 1 a positive boost and 2 a negative one.
            if (playerBEffect == 0)
            {
                numberColor = 0;
            }
            else
            {
                if (playerBEffect > 0)
                {
                    numberColor = 1;
                }
                else
                {
                    numberColor = 2;
                }
            }
            // false marks the enemy side; the number shown is the real HP drop, not finalDamage.
            ShowDamageNumbers(false, originalHP - enemyCurrentHP, 0, numberColor, infinityPower);

///affected states
            if (!databaseScript.skills[finalSkill].buffsBeforeHit)
            {
                // As in EnemyAttack, the skill's affectedStates are indexed up to the number of
                // states in databaseScript, and each entry's stateID goes through
                // databaseScript.states to pick the case.
                for (int i = databaseScript.states.Count, k = 0; k < i; k++)
                {
                    bool foundBuff = false;
                    int foundBuffIndex = 0;
                    switch (databaseScript.skills[finalSkill].affectedStates[k].stateChange)
                    {
                        case AffectedStates.ChangeStates.Add:
                            switch (databaseScript.states[databaseScript.skills[finalSkill].affectedStates[k].stateID].stateID)
                            {
                                // Bleeding is stored with effectPower 0; only its duration is set
                                // from the skill. A refresh resets the duration and updates the
                                // existing icon under enemyDebuffsUI.
                                case 1: //Enemy Bleeding
                                    for (int j = 0; j < enemyBuffs.Count; j++)
                                    {
                                        if (enemyBuffs[j].buff == 1)
                                        {
                                            foundBuff = true;
                                            foundBuffIndex = j;
                                            break;
                                        }
                                    }
                                    if (foundBuff)
                                    {
                                        enemyBuffs[foundBuffIndex].duration = databaseScript.skills[finalSkill].duration;
                                        StartCoroutine(UpdateBuff(enemyDebuffsUI.transform.GetChild(enemyBuffs[foundBuffIndex].childOrder).GetChild(0).transform, databaseScript.skills[finalSkill].duration));
                                    }
                                    else
                                    {
                                        enemyBuffs.Add(new Buffs(databaseScript.skills[finalSkill].duration, 0, 0, 1, true, enemyDebuffsUI.transform.childCount));
                                        StartCoroutine(AppearBuff(1, databaseScript.skills[finalSkill].duration, false, true, 0));
                                    }

                                    break;
                                // A new power reductor keeps effectPower and effectPowerX. Its
                                // effectPower is then part of the ids 2 to 5 sum that cuts the
                                // enemy's armor on later physical attacks.
                                case 3: //Enemy Power Reductor
                                    for (int j = 0; j < enemyBuffs.Count; j++)
                                    {
                                        if (enemyBuffs[j].buff == 3)
                                        {
                                            foundBuff = true;
                                            foundBuffIndex = j;
                                            break;
                                        }
                                    }
                                    if (foundBuff)
                                    {
                                        enemyBuffs[foundBuffIndex].duration = databaseScript.skills[finalSkill].duration;
                                        StartCoroutine(UpdateBuff(enemyDebuffsUI.transform.GetChild(enemyBuffs[foundBuffIndex].childOrder).GetChild(0).transform, databaseScript.skills[finalSkill].duration));
                                    }
                                    else
                                    {
                                        enemyBuffs.Add(new Buffs(databaseScript.skills[finalSkill].duration, databaseScript.skills[finalSkill].effectPower, databaseScript.skills[finalSkill].effectPowerX, 3, true, enemyDebuffsUI.transform.childCount));
                                        StartCoroutine(AppearBuff(3, databaseScript.skills[finalSkill].duration, false, true, databaseScript.skills[finalSkill].effectPower));
                                    }

                                    break;
                                // This search loop does not break, so with several id 6 entries
                                // the last one is refreshed. A new entry's icon goes under
                                // playerBuffsUI.
                                case 6: //Player Attack Boost
                                    for (int j = 0; j < playerBuffs.Count; j++)
                                    {
                                        if (playerBuffs[j].buff == 6)
                                        {
                                            foundBuff = true;
                                            foundBuffIndex = j;
                                        }
                                    }
                                    if (foundBuff)
                                    {
                                        playerBuffs[foundBuffIndex].duration = databaseScript.skills[finalSkill].duration;
                                        StartCoroutine(UpdateBuff(playerBuffsUI.transform.GetChild(playerBuffs[foundBuffIndex].childOrder).GetChild(0).transform, databaseScript.skills[finalSkill].duration));
                                    }
                                    else
                                    {
                                        playerBuffs.Add(new Buffs(databaseScript.skills[finalSkill].duration, databaseScript.skills[finalSkill].effectPower, 0, 6, false, playerBuffsUI.transform.childCount));
                                        StartCoroutine(AppearBuff(6, databaseScript.skills[finalSkill].duration, true, false, databaseScript.skills[finalSkill].effectPower));
                                    }
                                    break;
                                // Leeching returns a share of the HP actually removed, with
                                // integer division. 31 damage with effectPower 20 gives 620 / 100
                                // = 6.
                                case 11: //Player Leeching
                                    LeechParticle(true, ((originalHP - enemyCurrentHP) * databaseScript.skills[finalSkill].effectPower) / 100);
                                    break;
                            }
                            break;
                    }
                }
            }
///affected states end

///visual stuff
            StartCoroutine(enemyHpBarManager.ApplyBarChange(originalHP - enemyCurrentHP, barFillSpeed));
            // When HP did not rise, the bar reacts as damage, and Weak blends to 1 at or below
            // 33.34 percent. 100 of 300 HP is 33.33 percent, which counts as weak.
            if (originalHP >= enemyCurrentHP)
            {
                StartCoroutine(enemyHpBarManager.BarColorReaction(true, barReactionSpeed));
                if ((((float)enemyCurrentHP / (float)enemyMaxHP) * 100) <= 33.34)
                {
                    StartCoroutine(AnimatorLerp(0.5f, enemyAnimator, "Weak", 1));
                }
            }
            else
            {
                // If HP went up instead, the bar reacts the other way, and Weak blends back to 0
                // once HP is above 33.34 percent.
                StartCoroutine(enemyHpBarManager.BarColorReaction(false, barReactionSpeed));
                if ((((float)enemyCurrentHP / (float)enemyMaxHP) * 100) > 33.34)
                {
                    StartCoroutine(AnimatorLerp(0.5f, enemyAnimator, "Weak", 0));
                }
            }

            // The HP counter never counts below 0, even when enemyCurrentHP itself went negative.
            if (enemyCurrentHP >= 0)
            {
                StartCoroutine(NumberLerp(HpNumbersSpeed, originalHP, enemyCurrentHP, enemyMaxHP, enemyHpNumbers));
            }
            else
            {
                StartCoroutine(NumberLerp(HpNumbersSpeed, originalHP, 0, enemyMaxHP, enemyHpNumbers));
            }

///visual stuff ends
            if (enemyCurrentHP <= 0 && !enemyFinished)
            {
                // Death is reported only while enemyFinished is false; otherwise a hit that takes
                // HP to 0 or below still returns 0.
                enemyDead = true;
                return 2; //Enemy dies
            }
            else
            {
                return 0; //All good!
            }
        }
        else
        {
            // Language value 1 shows "Dodge"; any other value shows "Esquivar". Nothing else
            // changes, and the return value 1 tells the caller the attack was evaded.
            if(databaseScript.systemOptions.language == 1)
            {
                ShowDamageMessage(false, "Dodge", 0, 0, false); //Dodge
            }
            else
            {
                ShowDamageMessage(false, "Esquivar", 0, 0, false); //Dodge
            }
            
            return 1;
        }
    }

    /// <summary>
    /// Applies an enemy skill to the player and returns 0, 1 or 2 the same way ApplyAttack does. It
    /// adds no attack stat, has no focused attacks, takes armor from the playerArmor field and
    /// applies the skill's states whatever buffsBeforeHit says.
    /// </summary>
    public int ApplyAttackPlayer(int skill)
    {

        int originalHP = playerCurrentHP;
        int playerDebuffTotal = 0;
        int enemyBEffect = 0;
        bool evasion = false;

        int finalDamage = databaseScript.skills[skill].damage;
        // The local copy hides the field, so the debuff reduction below never changes the stored
        // armor.
        int playerArmor = this.playerArmor;
        int elementOfAttack = databaseScript.skills[skill].elementProperty;

        // An enemy buff with id 6 boosts physical enemy damage by its effectPower percent; the
        // last match wins.
        for (int i = 0; i < enemyBuffs.Count; i++)
        {
            switch (enemyBuffs[i].buff)
            {
                case 6://Attack Boost
                    if (elementOfAttack == 0)
                    {
                        enemyBEffect = enemyBuffs[i].effectPower;
                    }
                    break;
            }
        }
        // Player ids 2 to 5 add up to a cut in the player's armor for physical attacks; id 15
        // makes the player dodge.
        for (int i = 0; i < playerBuffs.Count; i++)
        {
            switch (playerBuffs[i].buff)
            {
                case 2:
                case 3:
                case 4:
                case 5:
                    if (elementOfAttack == 0)
                    {
                        playerDebuffTotal += playerBuffs[i].effectPower; //Checks for Power Reductor on Player
                    }
                    break;
                case 15: //Evasive
                    evasion = true;
                    break;
            }
        }

        // Armor 20 with debuffs totalling 50 gives (int)(20 - 20 * 0.5) = 10.
        playerArmor = (int)(playerArmor - playerArmor * (playerDebuffTotal / 100.0f));

        if (elementOfAttack != 0)
        {
            playerArmor = 0;
        }

        if (!evasion)
        {
            int numberColor = 0;
            // Skill damage 30 against armor 10 absorbs (int)(30 * 0.1) = 3, leaving 27. The
            // absorbed amount is capped at the damage.
            int playerAbsorbedDamage = (int)(finalDamage * (playerArmor / 100.0f));
            if (playerAbsorbedDamage > finalDamage)
            {
                playerAbsorbedDamage = finalDamage;
            }
            finalDamage -= playerAbsorbedDamage;

            // An enemy boost of 50 makes 27 into (int)(27 * 1.5) = 40.
            finalDamage = (int)(finalDamage * (1.0f + enemyBEffect / 100.0f));

            if (finalDamage <= 0)
            {
                finalDamage += 1;
            }
            playerCurrentHP = playerCurrentHP - finalDamage;

            // If the subtraction did not lower HP, one more point is taken, as in ApplyAttack.
            if (originalHP - playerCurrentHP <= 0)
            {
                playerCurrentHP--;
            }

            if (enemyBEffect == 0)
            {
                numberColor = 0;
            }
            else
            {
                if (enemyBEffect > 0)
                {
                    numberColor = 1;
                }
                else
                {
                    numberColor = 2;
                }
            }
            // true marks the player side. The amount is the real HP drop, and there is never an
            // infinityPower highlight.
            ShowDamageNumbers(true, originalHP - playerCurrentHP, 0, numberColor, false);

///affected states
            for (int i = databaseScript.states.Count, k = 0; k < i; k++)
            {
                // This loop runs for every skill that reaches this point, even a damaging skill
                // whose buffsBeforeHit is set.
                bool foundBuff = false;
                int foundBuffIndex = 0;
                switch (databaseScript.skills[skill].affectedStates[k].stateChange)
                {
                    case AffectedStates.ChangeStates.Add:
                        switch (databaseScript.states[databaseScript.skills[skill].affectedStates[k].stateID].stateID)
                        {
                            // Besides adding or refreshing the player's bleeding entry, this sets
                            // the player's Weak parameter to 1 at once, without the blend used by
                            // the HP checks below.
                            case 1: //Player Bleeding
                                for (int j = 0; j < playerBuffs.Count; j++)
                                {
                                    if (playerBuffs[j].buff == 1)
                                    {
                                        foundBuff = true;
                                        foundBuffIndex = j;
                                        break;
                                    }
                                }
                                if (foundBuff)
                                {
                                    playerBuffs[foundBuffIndex].duration = databaseScript.skills[skill].duration;
                                    StartCoroutine(UpdateBuff(playerDebuffsUI.transform.GetChild(playerBuffs[foundBuffIndex].childOrder).GetChild(0).transform, databaseScript.skills[skill].duration));
                                }
                                else
                                {
                                    playerBuffs.Add(new Buffs(databaseScript.skills[skill].duration, 0, 0, 1, true, playerDebuffsUI.transform.childCount));
                                    StartCoroutine(AppearBuff(1, databaseScript.skills[skill].duration, true, true, 0));
                                }
                                playerAnimator.SetFloat("Weak", 1);
                                break;
                            // A new entry keeps effectPower and effectPowerX; its effectPower then
                            // cuts the player's armor on later physical hits through the ids 2 to
                            // 5 sum.
                            case 3: //Player Power Reductor
                                for (int j = 0; j < playerBuffs.Count; j++)
                                {
                                    if (playerBuffs[j].buff == 3)
                                    {
                                        foundBuff = true;
                                        foundBuffIndex = j;
                                        break;
                                    }
                                }
                                if (foundBuff)
                                {
                                    playerBuffs[foundBuffIndex].duration = databaseScript.skills[skill].duration;
                                    StartCoroutine(UpdateBuff(playerDebuffsUI.transform.GetChild(playerBuffs[foundBuffIndex].childOrder).GetChild(0).transform, databaseScript.skills[skill].duration));
                                }
                                else
                                {
                                    playerBuffs.Add(new Buffs(databaseScript.skills[skill].duration, databaseScript.skills[skill].effectPower, databaseScript.skills[skill].effectPowerX, 3, true, playerDebuffsUI.transform.childCount));
                                    StartCoroutine(AppearBuff(3, databaseScript.skills[skill].duration, true, true, databaseScript.skills[skill].effectPower));
                                }
                                break;
                            // The leech amount is the player's HP loss times effectPower, divided
                            // by 100 with integer division. false is passed here, while
                            // ApplyAttack passes true.
                            case 11: //Player Leeching
                                LeechParticle(false, ((originalHP - playerCurrentHP) * databaseScript.skills[skill].effectPower) / 100);
                                break;
                        }
                        break;
                }
            }
///affected states end

///visual stuff
            StartCoroutine(playerHpBarManager.ApplyBarChange(originalHP - playerCurrentHP, barFillSpeed));
            // The bar and Weak rules match the enemy's: Weak blends to 1 at or below 33.34 percent
            // and back to 0 above it.
            if (originalHP >= playerCurrentHP)
            {
                StartCoroutine(playerHpBarManager.BarColorReaction(true, barReactionSpeed));
                if ((((float)playerCurrentHP / (float)playerMaxHP) * 100) <= 33.34)
                {
                    StartCoroutine(AnimatorLerp(0.5f, playerAnimator, "Weak", 1));
                }
            }
            else
            {
                StartCoroutine(playerHpBarManager.BarColorReaction(false, barReactionSpeed));
                if ((((float)playerCurrentHP / (float)playerMaxHP) * 100) > 33.34)
                {
                    StartCoroutine(AnimatorLerp(0.5f, playerAnimator, "Weak", 0));
                }
            }

            // The player's HP counter stops at 0 even when playerCurrentHP is negative.
            if (playerCurrentHP >= 0)
            {
                StartCoroutine(NumberLerp(HpNumbersSpeed, originalHP, playerCurrentHP, playerMaxHP, playerHpNumbers));
            }
            else
            {
                StartCoroutine(NumberLerp(HpNumbersSpeed, originalHP, 0, playerMaxHP, playerHpNumbers));
            }
///visual stuff ends
            if (playerCurrentHP <= 0 && !playerFinished)
            {
                // playerDead is set and 2 returned only while playerFinished is false.
                playerDead = true;
                return 2; //Player dies
            }
            else
            {
                return 0; //All good!
            }
        }
        else
        {
            // Language value 1 shows "Dodge"; any other value shows "Esquivar". Then 1 is
            // returned.
            if (databaseScript.systemOptions.language == 1)
            {
                ShowDamageMessage(true, "Dodge", 0, 0, false); //Dodge
            }
            else
            {
                ShowDamageMessage(true, "Esquivar", 0, 0, false); //Dodge
            }
            return 1;
        }
    }

    /// <summary>
    /// Starts a turn. With nextTurn 0 it resets the combo counters, advances playerTurnCount and
    /// ticks the player's buffs; any other value advances enemyTurnCount and ticks the enemy's
    /// buffs.
    /// </summary>
    public void PrepareTurn()
    {
        if (nextTurn == 0)
        {
            // Each combo entry is set to 0 in place, so the list keeps its length.
            for (int i = 0; i < skillCombo.Count; i++)
            {
                skillCombo[i] = 0; //Reset combo
            }
            playerTurnCount++;
            // Special skill counters start going down only from the player's second turn.
            if (playerTurnCount > 1)
            {
                SpecialSkillTurn();
            }
            // The buff count is passed when the coroutine starts, so it is the count at this
            // moment.
            StartCoroutine(ApplyBuffs(playerBuffs.Count, true));
        }
        else
        {
            // EnemyAttack compares its turn conditions with this counter. If it runs after this
            // increment, a skill with turn[0] = 1 fires on the enemy's first turn.
            enemyTurnCount++;
            StartCoroutine(ApplyBuffs(enemyBuffs.Count, false));
        }
    }

    /// <summary>
    /// Lets animation events move the PlayMaker FSM on by sending ANIMATION END.
    /// </summary>
    public void AnimationEnd()
    {
        battleManagerFSM.Fsm.Event("ANIMATION END");
    }
    /// <summary>
    /// Goes through the FX entries of animation animID and branches on their flash, target, screen
    /// and hideTarget flags; toTarget is checked only for entries marked as target.
    /// </summary>
    public void DoAnimationFX(int animID, bool toTarget)
    {
        if (databaseScript.anims[animID].animationFX.Count > 0)
        {
            for (int k = 0; k < databaseScript.anims[animID].animationFX.Count; k++)
            {
                if (databaseScript.anims[animID].animationFX[k].flash)
                {
                    if (databaseScript.anims[animID].animationFX[k].target)
                    {
                        if (toTarget)
                        {
                        }
                    }
                    else if (!databaseScript.anims[animID].animationFX[k].screen)
                    {
                        if (databaseScript.anims[animID].animationFX[k].hideTarget)
                        {

                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lowers the cost counter of each special skill slot by one. Child 0 and child 1 of
    /// specialSkillGO are the two slots, and each is handled only when the slot and its counter
    /// text object are both active.
    /// </summary>
    public void SpecialSkillTurn()
    {
        if (specialSkillGO.transform.GetChild(0).gameObject.active && specialSkillGO.transform.GetChild(0).transform.GetChild(1).gameObject.active)
        {

            int currentCost = 0;
            // The counter's text must hold a whole number, or int.Parse throws. Text "3" gives a
            // new target of 2.
            currentCost = int.Parse(specialSkillGO.transform.GetChild(0).transform.GetChild(1).GetComponent<TMP_Text>().text);
            currentCost -= 1;

            if(sSCo1 != null)
            {
                StopCoroutine(sSCo1); //cancels if for some reason the skill was used before being replenished
            }
            // ReduceNumber builds the coroutine that moves the shown number to currentCost. The
            // coroutine is kept in sSCo1 so the next call can stop it first.
            sSCo1 = StaticFunctions.ReduceNumber(specialSkillGO.transform.GetChild(0).transform.GetChild(1).gameObject, specialSkillGO.transform.GetChild(0).transform.GetChild(1).GetComponent<TMP_Text>(), currentCost);
            StartCoroutine(sSCo1);
        }

        // Second slot, with the same steps as the first; its coroutine is kept in sSCo2.
        if (specialSkillGO.transform.GetChild(1).gameObject.active && specialSkillGO.transform.GetChild(1).transform.GetChild(1).gameObject.active)
        {

            int currentCost = 0;
            // This counter's text must also be a whole number for int.Parse; "1" becomes 0.
            currentCost = int.Parse(specialSkillGO.transform.GetChild(1).transform.GetChild(1).GetComponent<TMP_Text>().text);
            currentCost -= 1;

            if (sSCo2 != null)
            {
                StopCoroutine(sSCo2); //cancels if for some reason the skill was used before being replenished
            }
            sSCo2 = StaticFunctions.ReduceNumber(specialSkillGO.transform.GetChild(1).transform.GetChild(1).gameObject, specialSkillGO.transform.GetChild(1).transform.GetChild(1).GetComponent<TMP_Text>(), currentCost);
            StartCoroutine(sSCo2);
        }
    }
}
