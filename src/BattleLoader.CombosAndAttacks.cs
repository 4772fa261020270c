/*
 * Runs the card-matching battle turn by raising named events on battleManagerFSM; the state
 * machine then calls back into these public methods. After a flip, CheckIfCombo checks the newest
 * pair and sends "NEXT CARD" or "ATTACK". CheckPossibleAttacks works out on a copy of the enemy's
 * HP how many hits each queued skill in skillAttack will land. DoAttack and NextSkill then step
 * sAEIndex through that plan, and CastAttack resolves each hit. EndTurn and the anti-spam methods
 * reset the per-turn lists (flippedCards, combo, skillAttack) and reroll cards found in
 * repeatedCards or manualDiscardCards.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class BattleLoader : MonoBehaviour {

	/// <summary>
	/// Only the newest pair is judged. With clicks=4 and four combo entries, the loop runs once for
	/// i=3 and compares combo[3] with combo[2]. With clicks=0 it starts at i=-1, and the i&gt;0
	/// guard stops it reading combo[-1].
	/// </summary>
	public void CheckIfCombo() {

		// An odd click count means a pair is still half-flipped, so control goes straight back to
		// "NEXT CARD".
		if(clicks%2==0) {
			for(int i=(clicks-1); i<combo.Count; i++) {
				if(i>0) {
					if(combo[i]==combo[i-1]) {
						// When the number of flipped cards reaches 12 the turn's flips
						// count as a super combo whether or not the last two match.
						if(flippedCards.Count==12) {
							// Each sound gets its own instantiated AudioSource parented to the
							// main camera, so overlapping effects do not cut each other off.
							AudioSource source = Instantiate(sE.se, Camera.main.transform, false);
							source.clip = superComboSound;
							source.pitch = 1;
							source.enabled = true;
							pairMessage.transform.localScale = new Vector3(1.25f, 1.15f, 1.25f);

							if(databaseScript.systemOptions.language==1) {
								pairMessage.GetComponent<TMP_Text>().text = "SUPER COMBO!";
							} else {
								pairMessage.GetComponent<TMP_Text>().text = "¡SUPER COMBO!";
							}

							// Only one announcement coroutine is kept in pairAnnounceCo. Any
							// earlier one is stopped before it is replaced, so two animations
							// never fight over pairMessage.
							if(pairAnnounceCo != null) {
								StopCoroutine(pairAnnounceCo);
							}

							pairAnnounceCo = StaticFunctions.PairAnnounce(pairMessage.transform);

							// Plays a linking animation for each adjacent pair of flipped cards.
							// Twelve cards give eleven coroutines, from cards 0–1 up to 10–11.
							for(int j=0; j<flippedCards.Count-1; j++) {
								StartCoroutine(StaticFunctions.PairAnnounceCards(cartas[flippedCards[j]].transform, cartas[flippedCards[j+1]].transform));
							}

							StartCoroutine(pairAnnounceCo);

							// A super combo ends the flipping phase at once and moves the state
							// machine into the attack flow.
							battleManagerFSM.Fsm.Event("ATTACK");

							databaseScript.superCombo = true;
							if(Social.localUser.authenticated) {
								// Reporting 100 percent progress through Google Play Games unlocks
								// the achievement. It is only sent when the local user is signed
								// in, and the callback ignores the result.
								PlayGamesPlatform.Instance.ReportProgress(
									"ACHIEVEMENT_ID_PLACEHOLDER",
									100.0f,
									(bool success) => {
									});
							}
						} else {
							AudioSource source = Instantiate(sE.se, Camera.main.transform, false);
							source.clip = pairSound;
							// Pitch rises with each successive pair in the turn. At clicks=2 it is
							// 1.0, at clicks=4 it is 1.1 and at clicks=6 it is 1.2.
							source.pitch = 1.0f + (0.1f * ((clicks/2)-1));
							source.enabled = true;
							pairMessage.transform.localScale = new Vector3(1f, 0.9f, 1f);

							if(databaseScript.systemOptions.language==1) {
								pairMessage.GetComponent<TMP_Text>().text = "Pair!";
							} else {
								pairMessage.GetComponent<TMP_Text>().text = "¡Pareja!";
							}

							if(pairAnnounceCo != null) {
								StopCoroutine(pairAnnounceCo);
							}

							pairAnnounceCo = StaticFunctions.PairAnnounce(pairMessage.transform);
							// Only the two cards just flipped, the last two entries of
							// flippedCards, are animated as a pair.
							StartCoroutine(StaticFunctions.PairAnnounceCards(cartas[flippedCards[flippedCards.Count-2]].transform, cartas[flippedCards[flippedCards.Count-1]].transform));
							StartCoroutine(pairAnnounceCo);

							// A matched pair below the super-combo count lets the player keep
							// flipping.
							battleManagerFSM.Fsm.Event("NEXT CARD");
						}
					} else {
						// A mismatch that lands on the count of 12 still earns the super
						// combo announcement before attacking.
						if(flippedCards.Count==12) {
							AudioSource source = Instantiate(sE.se, Camera.main.transform, false);
							source.clip = superComboSound;
							source.pitch = 1;
							source.enabled = true;
							pairMessage.transform.localScale = new Vector3(1.25f, 1.15f, 1.25f);

							if(databaseScript.systemOptions.language==1) {
								pairMessage.GetComponent<TMP_Text>().text = "SUPER COMBO!";
							} else {
								pairMessage.GetComponent<TMP_Text>().text = "¡SUPER COMBO!";
							}

							if(pairAnnounceCo != null) {
								StopCoroutine(pairAnnounceCo);
							}

							pairAnnounceCo = StaticFunctions.PairAnnounce(pairMessage.transform);

							for(int j=0; j<flippedCards.Count-1; j++) {
								StartCoroutine(StaticFunctions.PairAnnounceCards(cartas[flippedCards[j]].transform, cartas[flippedCards[j+1]].transform));
							}

							StartCoroutine(pairAnnounceCo);

							databaseScript.superCombo = true;

							if(Social.localUser.authenticated) {
								PlayGamesPlatform.Instance.ReportProgress(
									"ACHIEVEMENT_ID_PLACEHOLDER",
									100.0f,
									(bool success) => {
									});
							}
						}
						// Any mismatch ends the flipping phase, whether or not it reached twelve
						// cards.
						battleManagerFSM.Fsm.Event("ATTACK");
					}
				}
			}
		} else {
			battleManagerFSM.Fsm.Event("NEXT CARD");
		}
	}

	public void Attack() {
		foreach(GameObject carta in cartas) {
			// CardManager is read from the second child of each card's parent, a sibling of the
			// card object. Every card's scale is eased back over 0.2.
			StartCoroutine(carta.transform.parent.GetChild(1).GetComponent<CardManager>().ResetScale(0.2f));
		}
		// In the tutorial no "DO ATTACK" event is raised here, so the cards reset but the state
		// machine is not advanced by this call.
		if(!isTutorial)
			battleManagerFSM.Fsm.Event("DO ATTACK");
	}

	public void StopCards() {
		foreach(GameObject carta in cartas) {
			StartCoroutine(carta.transform.parent.GetChild(1).GetComponent<CardManager>().ResetScale(0.2f));
		}
	}

	public void EnableCardBlink() {
		foreach(GameObject carta in cartas) {
			carta.transform.parent.GetChild(1).GetComponent<CardManager>().ResumeBlink();
		}
	}

	public void EndTurn() {

		// nextTurn switches between 0 and 1, and any non-zero value becomes 0.
		if(nextTurn==0) {
			nextTurn = 1;
		} else {
			nextTurn = 0;
		}

		infoMain.active = false;

		for(int i=0; i<flippedCards.Count; i++) {
			// Empowerment is cleared only on flipped cards that hold a skill (skill other than
			// -1). The indicator at child 0 of the card's parent is hidden with it.
			if(cartas[flippedCards[i]].GetComponent<CardManager>().empowered && cartas[flippedCards[i]].GetComponent<CardManager>().skill!=-1) {
				cartas[flippedCards[i]].GetComponent<CardManager>().empowered = false;
				cartas[flippedCards[i]].transform.parent.transform.GetChild(0).gameObject.active = false;
			}
			cartas[flippedCards[i]].GetComponent<CardManager>().flipped = false;
			StartCoroutine(cartas[flippedCards[i]].GetComponent<CardManager>().ClickCard(0.1f, false));
			StartCoroutine(EndarkCard(0.2f, cartas[flippedCards[i]], true));
		}

		if(flippedCards.Count>0) {
			PlayVoltearCarta();	
		}

		if(flippedCards.Count>=4) {
			// A copy is kept because flippedCards is cleared just below. A non-empty
			// manualDiscardCards later makes AntiSpamCheck choose MaximumAntiSpam.
			manualDiscardCards = CloneIntList(flippedCards);
		}

		this.sAEIndex = 0;

		this.skillAttack.Clear();
		this.flippedCards.Clear();
		this.combo.Clear();

		this.attackNumber = 0;
		this.lastTicAnim = false;

		this.ResetComboAnnounce();
		this.enemyAnimator.SetBool("Special", false);

		// Defeat is checked before victory. Both events, and the turn event after them, are raised
		// in order, whatever these checks find.
		if(playerCurrentHP<=0 || playerFinished) {
			battleManagerFSM.Fsm.Event("LOSE");
		}

		if(enemyCurrentHP<=0 || enemyFinished) {
			battleManagerFSM.Fsm.Event("WIN");
		}
		
		clicks = 0;
		if(isTutorial) {
			// The tutorial always hands the next turn back to the player, overriding the switch
			// above.
			nextTurn = 0;
			battleManagerFSM.Fsm.Event("PLAYER TURN TUTORIAL");
		} else {
			battleManagerFSM.Fsm.Event("NEXT TURN");
		}
	}

	public void CheckDead() {

		if(playerCurrentHP<=0 || playerFinished) {
			// Every buff and debuff icon of the defeated side is removed by its own coroutine
			// before the result event is raised.
			for(int i=0; i<playerBuffsUI.transform.childCount; i++) {
				StartCoroutine(RemoveBuffs(playerBuffsUI.transform.GetChild(i).transform));
			}
			for(int i=0; i<playerDebuffsUI.transform.childCount; i++) {
				StartCoroutine(RemoveBuffs(playerDebuffsUI.transform.GetChild(i).transform));
			}
			battleManagerFSM.Fsm.Event("LOSE");
		}

		if(enemyCurrentHP<=0 || enemyFinished) {
			for(int i=0; i<enemyBuffsUI.transform.childCount; i++) {
				StartCoroutine(RemoveBuffs(enemyBuffsUI.transform.GetChild(i).transform));
			}
			for(int i=0; i<enemyDebuffsUI.transform.childCount; i++) {
				StartCoroutine(RemoveBuffs(enemyDebuffsUI.transform.GetChild(i).transform));
			}
			battleManagerFSM.Fsm.Event("WIN");
		}

		// "READY" is raised in every case, after any "LOSE" or "WIN".
		battleManagerFSM.Fsm.Event("READY");
	}

	public void EnableClick(bool yes) {
		if(yes) {
			// Enabling clicks has no effect in the tutorial. Disabling them also cancels a pending
			// special-card selection and hides the special-skill highlights, the cursor and board
			// child 2.
			if(!isTutorial)
				canClick = true;
		} else {
			canClick = false;
			specialCardClicked = false;
			specialSkillGO.transform.GetChild(0).transform.GetChild(0).gameObject.active = false;
			specialSkillGO.transform.GetChild(1).transform.GetChild(0).gameObject.active = false;
			playerCursor.active = false;
			tablero.transform.GetChild(2).gameObject.active = false;
		}
	}

	public void TutoState() {
		battleManagerFSM.Fsm.Event("PLAYER TURN TUTORIAL");
	}

	public void CheckPossibleAttacks() {

		// Effect objects tagged "FXAnim" are cleared from the enemy target before a new attack
		// plan is built.
		foreach(Transform child in enemyTarget.transform) {
			if(child.tag == "FXAnim") {
				Destroy(child.gameObject);
			}
		}

		possibleSkillAttacks.Clear();

		// The plan is simulated on a local copy of enemy HP. The real enemyCurrentHP is not
		// changed here.
		int enemyHP = enemyCurrentHP;
		bool hasBuff = false;

		// The simulated pre-hit buffs below write into the live playerBuffs and enemyBuffs lists.
		// These snapshots restore both lists at the end.
		List<Buffs> playerBuffsOriginal = CloneBuffList(playerBuffs);
		List<Buffs> enemyBuffsOriginal = CloneBuffList(enemyBuffs);

		for(int i=0; i<skillAttack.Count; i++) {

			// One entry is added per queued skill and holds the number of hits that skill will
			// actually land.
			possibleSkillAttacks.Add(0);

			if(enemyHP>0) {
				int stateCount = databaseScript.states.Count;

				//Buffs o Debuffs que se generan antes del primer ataque
				int skillIdentificator = databaseScript.gameCharacters[1].equippedSkills[skillAttack[i].skill].equippedSkill;
				if(databaseScript.skills[skillIdentificator].buffsBeforeHit) {
					// Walks databaseScript.states.Count entries of the skill's affectedStates, so
					// the skill must have at least that many entries. Only "Add" changes to state
					// 6 (player list) and state 3 (enemy list, flagged true and ordered among
					// enemy debuff icons) are simulated.
					for(int j=0; j<stateCount; j++) {
						hasBuff = false;
						int positionBuff = 0;

						AffectedStates.ChangeStates change = databaseScript.skills[skillIdentificator].affectedStates[j].stateChange;
						switch(change) {
							case AffectedStates.ChangeStates.Add:
								switch(databaseScript.states[databaseScript.skills[skillIdentificator].affectedStates[j].stateID].stateID) {
									case 6:
										for(int k=0; k<playerBuffs.Count; k++) {
											if(playerBuffs[k].buff==6) {
												hasBuff = true;
												positionBuff = k;
												break;
											}
										}
										if(hasBuff) {
											// A buff that is already present has its duration
											// refreshed to the skill's duration rather than
											// stacked or added twice.
											playerBuffs[positionBuff].duration = databaseScript.skills[skillIdentificator].duration;
										} else {
											// The new buff's order is the current icon count in
											// the player buff UI, so it points at the icon that
											// would be appended next.
											playerBuffs.Add(new Buffs(databaseScript.skills[skillIdentificator].duration, databaseScript.skills[skillIdentificator].effectPower, 0, 6, false, playerBuffsUI.transform.childCount));
										}
									break;
									case 3:
										for(int k=0; k<enemyBuffs.Count; k++) {
											if(enemyBuffs[k].buff==3) {
												hasBuff = true;
												positionBuff = k;
												break;
											}
										}
										if(hasBuff) {
											enemyBuffs[positionBuff].duration = databaseScript.skills[skillIdentificator].duration;
										} else {
											enemyBuffs.Add(new Buffs(databaseScript.skills[skillIdentificator].duration, databaseScript.skills[skillIdentificator].effectPower, databaseScript.skills[skillIdentificator].effectPowerX, 3, true, enemyDebuffsUI.transform.childCount));
										}
									break;
									default:
										break;
								}
								break;
							default:
								break;
						}

					}
				}


				// Hits stop early once the simulated HP reaches zero. For example, times=3 with
				// the enemy dropping to 0 on the second hit records 2.
				for(int j=0; j<skillAttack[i].times; j++) {

					enemyHP = EnemyHpAfterAttack(skillAttack[i].skill, j, enemyHP);
					possibleSkillAttacks[i] = j+1;

					if(enemyHP<=0) {
						break;
					}
				}
			} else {
				// Once the enemy is already down, the placeholder for this skill is removed.
				// possibleSkillAttacks can therefore be shorter than skillAttack, and its Count is
				// where DoAttack stops.
				possibleSkillAttacks.RemoveAt(possibleSkillAttacks.Count-1);
			}
		}

		playerBuffs = CloneBuffList(playerBuffsOriginal);
		enemyBuffs = CloneBuffList(enemyBuffsOriginal);

		battleManagerFSM.Fsm.Event("ATTACK");
	}

	public void DoAttack() {	
		playerBattleMoveAnimScript.idle = false;
		attacking = true;
		// Reaching the end of the plan sends the player back and ends the turn. sAEIndex is
		// advanced only by NextSkill, which re-enters this method through "ATTACK".
		if(sAEIndex==possibleSkillAttacks.Count) {
			ToInitialPosition();
			battleManagerFSM.Fsm.Event("TURN ENDED");
		} else {
			attackNumber++;

			int stateCount = databaseScript.states.Count;

			int skillIdentificator = databaseScript.gameCharacters[1].equippedSkills[skillAttack[sAEIndex].skill].equippedSkill;
			// Pre-hit effects are applied for real here, with their UI icon updated or created and
			// a "Buff" animation. Only state 6 is handled in this pass.
			if(databaseScript.skills[skillIdentificator].buffsBeforeHit) {
				for(int j=0; j<stateCount; j++) {
					bool hasBuff = false;
					int positionBuff = 0;

					AffectedStates.ChangeStates change = databaseScript.skills[skillIdentificator].affectedStates[j].stateChange;
					switch(change) {
						case AffectedStates.ChangeStates.Add:
							int stateID = databaseScript.states[databaseScript.skills[skillIdentificator].affectedStates[j].stateID].stateID;
							switch(stateID) {
								case 6:
									for(int k=0; k<playerBuffs.Count; k++) {
										if(playerBuffs[k].buff==6) {
											hasBuff = true;
											positionBuff = k;
											break;
										}
									}
									if(hasBuff) {
										playerBuffs[positionBuff].duration = databaseScript.skills[skillIdentificator].duration;
										StartCoroutine(UpdateBuff(playerBuffsUI.transform.GetChild(playerBuffs[positionBuff].childOrder).GetChild(0).transform, databaseScript.skills[skillIdentificator].duration));
									} else {
										playerBuffs.Add(new Buffs(databaseScript.skills[skillIdentificator].duration, databaseScript.skills[skillIdentificator].effectPower, 0, 6, false, playerBuffsUI.transform.childCount));
										StartCoroutine(AppearBuff(6, databaseScript.skills[skillIdentificator].duration, true, false, databaseScript.skills[skillIdentificator].effectPower));
									}

									playerAnimator.SetTrigger("Buff");
								break;
								
								default:
									break;
							}
							break;
						default:
							break;
					}
				}
			}

			// Melee and ranged skills choose different "Destination" values from the player's
			// current position. The ranged branch also sets applySkillRanged for later hit
			// handling.
			if(databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skillAttack[sAEIndex].skill].equippedSkill].ranged==false) {
				applySkillRanged = false;
				switch(playerBattleMoveAnimScript.position) {
					case InBattleMovementAnimations.Position.Initial:
						playerAnimator.SetInteger("Destination", 0);
						break;
					case InBattleMovementAnimations.Position.Middle:
						playerAnimator.SetInteger("Destination", 2);
						break;
					case InBattleMovementAnimations.Position.Close:
						playerAnimator.SetInteger("Destination", -1);
						break;
					default:
						break;
				}
			} else {
				applySkillRanged = true;
				switch(playerBattleMoveAnimScript.position) {
					case InBattleMovementAnimations.Position.Initial:
						playerAnimator.SetInteger("Destination", -1);
						break;
					case InBattleMovementAnimations.Position.Middle:
						playerAnimator.SetInteger("Destination", -1);
						break;
					case InBattleMovementAnimations.Position.Close:
						playerAnimator.SetInteger("Destination", 4);
						break;
					default:
						break;
				}
			}
			playerBattleMoveAnimScript.projectile = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skillAttack[sAEIndex].skill].equippedSkill].projectile;
			applySkill = skillAttack[sAEIndex].skill;
			applySkillAttack = 0;
			attackShockwaveFix = 0;
			// The hit count comes from the plan built by CheckPossibleAttacks and is passed to the
			// animator as "AttacksCount".
			applySkillTimes = possibleSkillAttacks[sAEIndex];
			attackShockwaveFix2 = 1;

			// Only skill slots 0–4 set the "Skill" parameter. Any other value leaves it as it was.
			switch(applySkill) {
				case 0:
					playerAnimator.SetInteger("Skill", 0);
					break;
				case 1:
					playerAnimator.SetInteger("Skill", 1);
					break;
				case 2:
					playerAnimator.SetInteger("Skill", 2);
					break;
				case 3:
					playerAnimator.SetInteger("Skill", 3);
					break;
				case 4:
					playerAnimator.SetInteger("Skill", 4);
					break;
				default:
					break;
			}
			playerAnimator.SetInteger("AttacksCount", applySkillTimes);
			playerAnimator.SetBool("Attack", true);

			battleManagerFSM.Fsm.Event("DO ATTACK");
		}
	}

	public void NextSkill() {
		// Called once a skill's hits are done. It moves to the next planned skill and loops back
		// through the "ATTACK" event to DoAttack.
		sAEIndex++;
		battleManagerFSM.Fsm.Event("ATTACK");
	}

	public void ToInitialPosition() {
		switch(playerBattleMoveAnimScript.position) {
			// From the initial position no move is needed, so MovementEnd is started directly. The
			// "Back" trigger is still set in every case.
			case InBattleMovementAnimations.Position.Initial:
				playerAnimator.SetInteger("Destination", -1);
				StartCoroutine(MovementEnd(true));
				break;
			case InBattleMovementAnimations.Position.Middle:
				playerAnimator.SetInteger("Destination", 3);
				break;
			case InBattleMovementAnimations.Position.Close:
				playerAnimator.SetInteger("Destination", 1);
				break;
			default:
				break;
		}
		playerAnimator.SetTrigger("Back");
	}

	public void CastAttack(int skillAux, int attack, int attackTime) {

		// ApplyAttack's result picks the branch: 1 leads to the dodge branch, 0 plays "Damage",
		// and any other value plays "Dead".
		int result = ApplyAttack(skillAux, attack, 1);

		if(result!=1) {
			int animIndex = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skillAux].equippedSkill].skillID;
			// Camera shake is turned on only for skills whose skillID is 9, 10 or 11.
			if(animIndex==9 || animIndex==11 || animIndex==10) {
				Camera.main.GetComponent<CameraShake>().enabled = true;
			}

			if(result==0) {
				enemyAnimator.SetTrigger("Damage");
			} else {
				enemyAnimator.SetTrigger("Dead");
			}

			// Each hit listed in the skill's animation entry starts its own DoAttackHits coroutine
			// and plays its own sound with the configured pitch setting.
			for(int i=0; i<databaseScript.anims[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skillAux].equippedSkill].animationGraphicId].animHits.Count; i++) {
				StartCoroutine(DoAttackHits(databaseScript.anims[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skillAux].equippedSkill].animationGraphicId].animHits[i].animationGraphic, databaseScript.anims[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skillAux].equippedSkill].animationGraphicId].animHits[i].graphicColor, i, databaseScript.anims[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skillAux].equippedSkill].animationGraphicId].animHits[i].frame, databaseScript.anims[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skillAux].equippedSkill].animationGraphicId].animHits[i].hitXY, databaseScript.anims[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skillAux].equippedSkill].animationGraphicId].animHits[i].scale, databaseScript.anims[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skillAux].equippedSkill].animationGraphicId].animHits[i].eulerRot, true, databaseScript.gameCharacters[1].equippedSkills[skillAux].equippedSkill));

				PlayHitSound(databaseScript.anims[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skillAux].equippedSkill].animationGraphicId].animHits[i].sound, databaseScript.anims[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skillAux].equippedSkill].animationGraphicId].animHits[i].randomPitch);
			}
			DoAnimationFX(databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skillAux].equippedSkill].animationGraphicId, true);
		} else {
			enemyAnimator.SetBool("Dodge", true);

			AudioSource sourceM = Instantiate(sE.se, Camera.main.transform, false);
			sourceM.clip = missSound;
			sourceM.enabled = true;
		}

		// attacking is cleared only by the call made with attackTime 0.
		if(attackTime==0)
			attacking = false;
	}

	public void AntiSpamCheck() {

		// A non-empty manualDiscardCards means the last turn flipped at least four cards, because
		// EndTurn fills it only then.
		if(manualDiscardCards.Count>0) {
			MaximumAntiSpam();
		} else {
			MinimumAntiSpam();
		}
	}

	public void MaximumAntiSpam() {

		for(int i=0; i<manualDiscardCards.Count; i++) {
			// A card is discarded only if its skill's count in skillCombo is above 1. It falls
			// with a random third argument between 0 and 1, gets a new skill from 0 to 4
			// (Random.Range with ints excludes 5), and has its repeat counter reset.
			if(skillCombo[cartas[manualDiscardCards[i]].GetComponent<CardManager>().skill]>1) {
				StartCoroutine(FallingRotating(cartas[manualDiscardCards[i]], 0.35f, Random.Range(0, 1.0f)));
				cartas[manualDiscardCards[i]].GetComponent<CardManager>().skill = Random.Range(0, 5);
				repeatedCards[manualDiscardCards[i]] = 0;
			}
		}

		enemyAnimator.SetTrigger("AntiSpam");

		// Clearing the list makes the next check fall back to MinimumAntiSpam unless EndTurn
		// refills it.
		manualDiscardCards.Clear();
		battleManagerFSM.Fsm.Event("DO ANTISPAM");
	}

	public void MinimumAntiSpam() {

		int max = -1;
		int max2Index = -1;
		int max2 = -1;
		int maxIndex = -1;

		// Finds the highest and second-highest repeat counts. Strict > means the earliest index
		// wins a tie, so [3,5,5,1] gives maxIndex 1 and max2Index 2.
		for(int i=0; i<repeatedCards.Count; i++) {
			if(repeatedCards[i]>max) {
				max = repeatedCards[i];
				maxIndex = i;
			}
		}

		for(int i=0; i<repeatedCards.Count; i++) {
			if(i!=maxIndex) {
				if(repeatedCards[i]>max2) {
					max2 = repeatedCards[i];
					max2Index = i;
				}
			}
		}

		// With one card, or with every count at -1 or below, max2Index stays -1 and this index
		// throws.
		if(repeatedCards[maxIndex]>=3 && repeatedCards[max2Index]>=3) {
			// Both cards must have repeated at least three times. They are then discarded, their
			// counters zeroed and their skills rerolled to 0–4; otherwise play moves to the next
			// turn.
			battleManagerFSM.Fsm.Event("DO ANTISPAM");
			DoAntiSpamSkill(enemySkill, maxIndex, max2Index);
			enemyAnimator.SetTrigger("AntiSpam");
			repeatedCards[maxIndex] = 0;
			repeatedCards[max2Index] = 0;
			cartas[maxIndex].GetComponent<CardManager>().skill = Random.Range(0, 5);
			cartas[max2Index].GetComponent<CardManager>().skill = Random.Range(0, 5);
		} else {
			battleManagerFSM.Fsm.Event("NEXT TURN");
		}
	}

	public void DoAntiSpamSkill(int skill, int cardIndexA, int cardIndexB) {

		GameObject discardCard1 = cartas[cardIndexA].gameObject;
		GameObject discardCard2 = cartas[cardIndexB].gameObject;

		// Both cards fall with 0.35 as the second argument. The first card gets 0.5 and the second
		// gets 1 as the third argument.
		StartCoroutine(FallingRotating(discardCard1, 0.35f, 0.5f));
		StartCoroutine(FallingRotating(discardCard2, 0.35f, 1f));
	}
}
