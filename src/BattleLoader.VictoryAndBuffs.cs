/*
 * Runs the end-of-battle victory sequence and the per-turn buff ticks, and moves a PlayMaker state
 * machine on by events once each timed step is done. Win plays the fanfare, opens the rewards
 * window, starts one WinStar coroutine per newly earned star, adds up gold and exp, and launches
 * GoldAndExpLerp, FillXpBar and WinEnd. WinEnd waits on the shared starReady and expReady flags,
 * which the last WinStar and FillXpBar set, before sending READY. ApplyBuffs ticks buffs one at a
 * time, gated by the shared applyBuff flag, then sends PLAYER TURN or ENEMY TURN. The remaining
 * methods spawn floating combat text, choose WIN or LOSE, clear enemy buff icons and reset card
 * UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using HutongGames.PlayMaker;

public partial class BattleLoader : MonoBehaviour {

	/// <summary>
	/// Polls once per frame until the attack animation clears attacking, so READY is never sent
	/// mid-attack.
	/// </summary>
	public IEnumerator RangedWait() {
		while(attacking){
			yield return 0;
		}
		battleManagerFSM.Fsm.Event ("READY");
	}

	public void Win(){
		Camera.main.GetComponent<AudioSource>().enabled = false;
		Camera.main.GetComponent<AudioSource>().clip = fanfare;
		// The fanfare plays once instead of looping like the battle music it replaces.
		Camera.main.GetComponent<AudioSource>().loop = false;
		Camera.main.GetComponent<AudioSource>().enabled = true;
		
		rewards.active = true;
		StartCoroutine(StaticFunctions.AppearWindow(rewards));
		int gold = 0;
		int exp = 0;
		// A tutorial battle always gives the top rank, so rank + 2 = 5 stars.
		if(isTutorial){
			rank = 3;
		}
		// receivedRanks holds the highest star index already earned on this stage, or -1 for none,
		// so adding 1 gives a star count. For example, a stored 2 means 3 stars are owned, and -1
		// means 0.
		int alreadyStars = (betweenScenes.receivedRanks[betweenScenes.battleback] + 1);
		// lastRank becomes the number of new stars minus one. For example, rank 2 (4 stars) with 1
		// star owned gives 4 - 1 - 1 = 2. It is set to 0 instead when it already equals the full
		// star count.
		if(betweenScenes.lastRank != rank + 2){
			betweenScenes.lastRank = rank + 2 - alreadyStars - 1;
		}else{
			betweenScenes.lastRank = 0;
		}
		// Stars owned from earlier clears are shown at once with no reward. Only the new star
		// indices animate and add their rewards[i] gold and exp. For example, rank 1 (3 stars)
		// with 1 owned shows star 0, animates stars 1 and 2 at 1.05 s and 1.35 s, and pays
		// rewards[1] and rewards[2].
		if(alreadyStars > 0){
			starsToFill = rank + 2 - alreadyStars;
			for(int i = 0; i < alreadyStars; i++){
				rewards.transform.GetChild(4).transform.GetChild(i).transform.GetChild(0).gameObject.active = true;
			}
			for(int i = alreadyStars; i < rank + 2; i++){
				starCo = WinStar(0.75f + 0.3f * i, rewards.transform.GetChild(4).transform.GetChild(i).transform.GetChild(0).gameObject, 0.15f, i);
				StartCoroutine(starCo);
				gold += databaseScript.troops[troopId].rewards[i].gold;
				exp += databaseScript.troops[troopId].rewards[i].exp;
			}
			// With no new stars, the loop above starts no WinStar, so nothing would ever set
			// starReady. It is set here so WinEnd is not left waiting.
			if(starsToFill <= 0){
				starReady = true;
			}
		}else{
			// On a first clear, every star from index 0 animates and pays its reward.
			starsToFill = rank + 2;
			for(int i = 0; i < rank + 2; i++){
				starCo = WinStar(0.75f + 0.3f * i, rewards.transform.GetChild(4).transform.GetChild(i).transform.GetChild(0).gameObject, 0.15f, i);
				StartCoroutine(starCo);
				gold += databaseScript.troops[troopId].rewards[i].gold;
				exp += databaseScript.troops[troopId].rewards[i].exp;
			}
		}
		StartCoroutine(GoldAndExpLerp(gold, exp, 0.75f));

		int levels = 0;
		// At level 10, the cap, the character gains no levels and the bar is not
		// filled.
		if(databaseScript.gameCharacters[1].level != 10){
			// Each pass takes one level's threshold out of the pool and loads the next threshold
			// from expLvl, indexed by the level reached so far. exp can go below zero, and
			// currentExp + exp is the leftover. For example, currentExp 80, exp 50 and threshold
			// 100 give one level, exp -50, and a leftover of 30.
			while(currentExp + exp >= expToLevel){
				levels += 1;
				exp -= expToLevel;
				expToLevel = databaseScript.gameCharacters[1].expLvl[databaseScript.gameCharacters[1].level + levels - 1];
			}
		}
		// The bar target is the leftover over the next threshold (the 100f factors cancel). For
		// example, a leftover of 30 with a threshold of 200 gives 0.15. The leftover is also
		// passed as the final counter value.
		StartCoroutine(FillXpBar(rewards.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Image>(), (100f * (exp + currentExp) / expToLevel) / 100f, levels, exp + currentExp, 0.8f));

		StartCoroutine(WinEnd());
		// Gold is added to the saved total at once, while the on-screen counter is still
		// animating.
		databaseScript.gold += gold;  
	}

	IEnumerator WinEnd(){
		while(!expReady || !starReady){
			yield return 0;
		}

		// Adds up the stars over every stage to test the collection achievement.
		int totalStars = 0;
		for(int i = 0; i < betweenScenes.receivedRanks.Count; i++){
			// Only stages with a stored rank of 0 or above are counted, and each adds stored + 1 stars.
			if(betweenScenes.receivedRanks[i] > -1){
				totalStars += betweenScenes.receivedRanks[i] + 1;
			}
		}
		// Progress goes to Google Play Games only when the local user is signed in. The total must
		// equal 35 exactly.
		if(totalStars == 35 && Social.localUser.authenticated){
			GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_1", 100, (bool success)=>{});
		}

		// A second achievement fires once the card count has reached its maximum.
		if(databaseScript.cards == databaseScript.maxCards && Social.localUser.authenticated){
			GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_2", 100, (bool success)=>{});
		}

		// Sent only after both the star and the exp animations have finished.
		battleManagerFSM.Fsm.Event ("READY");
	}

	/// <summary>
	/// iOff is the star index. Each star waits its own delay, plays a chime, grants loot if it is
	/// new, then pops up in scale.
	/// </summary>
	public IEnumerator WinStar(float delay, GameObject star, float duration, int iOff){
		Vector3 startSize = star.transform.localScale;
		Vector3 endSize1 = new Vector3(1.2f, 1.2f, 1.2f);
		Vector3 endSize2 = new Vector3(1f, 1f, 1f);

		Animator starAnim = star.GetComponent<Animator> ();
		if(delay != 0){
			yield return new WaitForSeconds(delay);
		}
		AudioSource aS = Instantiate(sE.se, Camera.main.transform, false);
		aS.clip = pairSound;
		// The pitch rises by 0.1 per star: star 0 plays at 0.9 and star 3 at 1.2.
		aS.pitch = 1f + 0.1f * (iOff - 1);
		aS.enabled = true;

		// Loot is granted only for a star index above the stored rank, which is a star not earned
		// before. The stored rank is then raised to iOff, and since stars start in index order it
		// climbs one step at a time.
		if(iOff > betweenScenes.receivedRanks[betweenScenes.battleback]){
			if(databaseScript.troops[troopId].rewards[iOff].objectRewardType != 0){
				// The loot panel opens with the first star that carries an object reward, and
				// later stars reuse it.
				if(!rewards.transform.GetChild(6).gameObject.active){
					rewards.transform.GetChild(6).gameObject.active = true;
					StartCoroutine(StaticFunctions.AppearWindow(rewards.transform.GetChild(6).gameObject));
				}
				loot.transform.GetChild(iOff).gameObject.active = true;
				StartCoroutine(StaticFunctions.AppearLoot(loot.transform.GetChild(iOff).gameObject));
				Image lootImage = loot.transform.GetChild(iOff).GetComponent<Image>();
				// Type 1 adds a weapon and type 2 an armor to the inventory, each with the current
				// count as its slot. Type 3 adds a top skill card. Type 4 sets a special skill.
				// Equipment icons are 200x200, and skill cards are 155x200.
				switch(databaseScript.troops[troopId].rewards[iOff].objectRewardType){
				case 1:
					// Gaining a weapon also reports an achievement when signed in.
					databaseScript.inventory.equipment.Add(new Equipment(databaseScript.weapons[databaseScript.troops[troopId].rewards[iOff].rewardObjectId].weaponID, databaseScript.inventory.equipment.Count, 1, Equipment.ItemType.Weapon, true));
					lootImage.sprite = databaseScript.weapons[databaseScript.troops[troopId].rewards[iOff].rewardObjectId].weaponImage;
					lootImage.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 200f);
					if(Social.localUser.authenticated){
						GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_3", 100, (bool success)=>{});
					}
					break;
				case 2:
					databaseScript.inventory.equipment.Add(new Equipment(databaseScript.armors[databaseScript.troops[troopId].rewards[iOff].rewardObjectId].armorID, databaseScript.inventory.equipment.Count, 1, Equipment.ItemType.Armor, true));
					lootImage.sprite = databaseScript.armors[databaseScript.troops[troopId].rewards[iOff].rewardObjectId].armorImage;
					lootImage.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 200f);
					break;
				case 3:
					databaseScript.cards += 1;
					databaseScript.gameCharacters[1].learnedTopSkills.Add(new LearnedSkills(databaseScript.gameCharacters[1].learnedTopSkills.Count, databaseScript.troops[troopId].rewards[iOff].rewardObjectId, true));
					lootImage.sprite = databaseScript.skills[databaseScript.troops[troopId].rewards[iOff].rewardObjectId].skillImage;
					lootImage.GetComponent<RectTransform>().sizeDelta = new Vector2(155f, 200f);
					break;
				case 4:
					lootImage.sprite = databaseScript.skills[databaseScript.troops[troopId].rewards[iOff].rewardObjectId].skillImage;
					lootImage.GetComponent<RectTransform>().sizeDelta = new Vector2(155f, 200f);
					// For troop 3 the type 4 reward is only shown: nothing is learned and the card
					// count is unchanged.
					if(troopId != 3){
						// While special slot 6 is locked, the reward fills and unlocks it and is
						// written into learnedSpecSkills[0]. Once unlocked, further special skills
						// are appended as new entries.
						if(databaseScript.gameCharacters[1].equippedSkills[6].lockedSkill){
							databaseScript.gameCharacters[1].equippedSkills[6].equippedSkill = databaseScript.troops[troopId].rewards[iOff].rewardObjectId;
							databaseScript.gameCharacters[1].equippedSkills[6].lockedSkill = false;
							databaseScript.gameCharacters[1].learnedSpecSkills[0].orgSkillID = databaseScript.troops[troopId].rewards[iOff].rewardObjectId;
							databaseScript.gameCharacters[1].learnedSpecSkills[0].newSkill = true;
						}else{
							databaseScript.gameCharacters[1].learnedSpecSkills.Add(new LearnedSkills(databaseScript.gameCharacters[1].learnedSpecSkills.Count, databaseScript.troops[troopId].rewards[iOff].rewardObjectId, true));
						}
						databaseScript.cards += 1;
					}
					break;
				default:
					break;
				}
			}
			betweenScenes.receivedRanks[betweenScenes.battleback] = iOff;
		}


		// The star grows to 1.2 over duration, which is 0.15 s at rate 1/0.15. It then settles
		// back to 1 at rate 6, in about 0.17 s. Each loop ends because Lerp clamps t at 1 and
		// returns the end scale exactly.
		star.active = true;
		float i = 0;
		float rate = 1 / duration;

		while(star.transform.localScale != endSize1){
			i += Time.deltaTime * rate;
			star.transform.localScale = Vector3.Lerp(startSize, endSize1, i);
			yield return 0;
		}

		// The Animator is turned on only after the grow phase, so the scale set here does not
		// fight the animation.
		starAnim.enabled = true;

		i = 0;
		rate = 6f;
		while(star.transform.localScale != endSize2){
			i += Time.deltaTime * rate;
			star.transform.localScale = Vector3.Lerp(endSize1, endSize2, i);
			yield return 0;
		}
		// starCounter counts finished stars across all WinStar runs. When it reaches starsToFill,
		// WinEnd may go on.
		starCounter++;
		if(starCounter == starsToFill){
			starReady = true;
		}
	}

	public IEnumerator FillXpBar(Image barImage, float fillAmount, int levels, int xpWin, float delay){
		float initFill = barImage.fillAmount;
		float i = 0;
		int iExpToLevel = 0;
		int iCurrentXp = 0;

		if(delay != 0){
			yield return new WaitForSeconds(delay);
		}

		// Each gained level fills the bar to full while counting the saved exp up to that level's
		// threshold. It then raises charLevel, refills the HP display and resets the bar and saved
		// exp to zero.
		while(levels > 0){

			iExpToLevel = databaseScript.gameCharacters[1].expLvl[charLevel - 1];
			iCurrentXp = databaseScript.gameCharacters[1].exp;

			offExp = iCurrentXp;
			i = 0;
			if(charLevel != 10){
				// Lerp clamps at 1, so fillAmount reaches exactly 1 after about one second and the
				// loop ends.
				while(barImage.fillAmount != 1){
					i += Time.deltaTime;
					barImage.fillAmount = Mathf.Lerp(initFill, 1f, i);
					offExp = (int)(Mathf.Lerp(iCurrentXp, iExpToLevel, i));
					curExpText.text = offExp + " / " + iExpToLevel;
					yield return 0;
				}
			}

			StartCoroutine(StaticFunctions.LevelUp(rewards.transform.GetChild(3).GetChild(3).gameObject));
			charLevel += 1;

			// Max HP grows by 10 per level gained: the stored base HP already holds the earlier
			// levels. For example, three levels add 30 on top of the base and gear HP.
			playerMaxHP = databaseScript.gameCharacters[1].baseHp + databaseScript.gameCharacters[1].gearHp + 10 * (charLevel - databaseScript.gameCharacters[1].level);
			playerHpBarManager.bar.fillAmount = 1f;
			playerHpBarManager.bar.color = playerHpBarManager.fullColor;
			playerHpNumbers.text = playerMaxHP + " / " + playerMaxHP;

			// Language 1 labels the level "Lv", and any other language labels it "Nv".
			if (databaseScript.systemOptions.language == 1)
			{
				levelText.text = "Lv: " + charLevel;
				charLevelText.GetComponent<TMP_Text>().text = "Lv: " + charLevel;
			} else
			{
				levelText.text = "Nv: " + charLevel;
				charLevelText.GetComponent<TMP_Text>().text = "Nv: " + charLevel;
			}
			curExpText.text = 0 + " / " + databaseScript.gameCharacters[1].expLvl[charLevel-1];
			barImage.fillAmount = 0;
			initFill = 0;
			databaseScript.gameCharacters[1].exp = 0;
			levels--;
			// At level 10 the counter text is blanked and the bar is left full, since there is no
			// next threshold to show.
			if(charLevel == 10){
				curExpText.text = string.Empty;
				barImage.fillAmount = 1f;
			}
		}

			iExpToLevel = databaseScript.gameCharacters[1].expLvl[charLevel - 1];
			iCurrentXp = databaseScript.gameCharacters[1].exp;

			i = 0;

			if(charLevel != 10){
				// The last leg fills from the current fill to the leftover fraction while the
				// counter runs from the saved exp to xpWin. It is skipped at level 10.
				while(barImage.fillAmount != fillAmount){
					i += Time.deltaTime;
					barImage.fillAmount = Mathf.Lerp(initFill, fillAmount, i);
					offExp = (int)(Mathf.Lerp(iCurrentXp, xpWin, i));
					curExpText.text = offExp + " / " + iExpToLevel;
					yield return 0;
				}
			}
		if(charLevel == 10){
			curExpText.text = string.Empty;
			barImage.fillAmount = 1f;
			}

		// expReady lets WinEnd go on, and offExp keeps the leftover exp shown.
		offExp = xpWin;
		expReady = true;
	}

	public IEnumerator GoldAndExpLerp(int gold, int exp, float delay){
		if(delay != 0){
			yield return new WaitForSeconds(delay);
		}

		// The starting values are read back from the on-screen labels, so those labels must hold
		// plain integers.
		int currentGold = int.Parse (goldText.text);
		int currentXp = int.Parse (expText.text);

		int initGold = currentGold;
		int initXp = currentXp;

		float i = 0;

		// Both counters share t, which reaches 1 after about one second, so exp arrives with gold.
		// The loop is keyed on gold alone: if gold already equals the displayed value, neither
		// label changes.
		while(currentGold != gold){
			i += Time.deltaTime;
			currentGold = (int)(Mathf.Lerp(initGold, gold, i));
			currentXp = (int)(Mathf.Lerp(initXp, exp, i));
			goldText.text = currentGold.ToString();
			expText.text = currentXp.ToString();
			yield return 0;
		}
	}

	public void Lose(){
		
	}

	public void ApplyBuffEffect(int appliedBuff, bool player){
		if(player){
			// Effects at expiry, when duration has just reached 0: buff 1 eases the Animator's
			// "Weak" value to 0 over 0.5 s, and buff 15 removes evasion.
			if(playerBuffs[appliedBuff].duration == 0){
				switch(playerBuffs[appliedBuff].buff){
				case 1: //Attack down
					StartCoroutine(AnimatorLerp(0.5f, playerAnimator, "Weak", 0f));
					break;
				case 15: //Demat
					RemoveEvasion();
					break;
				default:
					break;
				}
			}
			// Buff 10 heals by effectPower on every tick, the expiring one included.
			switch(playerBuffs[appliedBuff].buff){
			case 10:
				HPManualRecover(true, playerBuffs[appliedBuff].effectPower);
				break;
			default:
				break;
			}
		}else{
			if(enemyBuffs[appliedBuff].duration == 0){
				switch(enemyBuffs[appliedBuff].buff){
				case 1: //Attack Down
					StartCoroutine(AnimatorLerp(0.5f, enemyAnimator, "Weak", 0f));
					break;
				case 15: //Demat 
					RemoveEvasionEnemy();
					break;
				default:
					break;
				}
			}
			switch(enemyBuffs[appliedBuff].buff){
			case 10:
				HPManualRecover(false, enemyBuffs[appliedBuff].effectPower);
				break;
			default:
				break;
			}
		}
	}

	public IEnumerator ApplyBuffs(int buffCount, bool player){
		if(player){
			
			// Only one buff is handled at a time. Each pass waits for applyBuff to clear, sets it
			// again, and then ticks the duration down.
			for(int i = 0; i < buffCount; i++){
				while(applyBuff){
					yield return 0;
				}
				applyBuff = true;
				playerBuffs[i].duration--;
				if(playerBuffs[i].duration == 0){
					ApplyBuffEffect(i, player);
					if(!playerBuffs[i].debuff){
						StartCoroutine(UpdateBuffAndRemove(playerBuffsUI.transform.GetChild(playerBuffs[i].childOrder).GetChild(0).transform, playerBuffs[i].duration, i, true));
					}else{
						StartCoroutine(UpdateBuffAndRemove(playerDebuffsUI.transform.GetChild(playerBuffs[i].childOrder).GetChild(0).transform, playerBuffs[i].duration, i, true));
					}
					// Stepping i and buffCount back makes the next pass read index i again, with
					// one fewer entry in all. This matches a list from which the expired entry at
					// i has been removed. For example, with 3 buffs where buff 0 expires, the next
					// pass reads index 0 with a count of 2.
					i--;
					buffCount--;
				}else{
					ApplyBuffEffect(i, player);
					if(!playerBuffs[i].debuff){
						StartCoroutine(UpdateBuff(playerBuffsUI.transform.GetChild(playerBuffs[i].childOrder).GetChild(0).transform, playerBuffs[i].duration));
					}else{
						StartCoroutine(UpdateBuff(playerDebuffsUI.transform.GetChild(playerBuffs[i].childOrder).GetChild(0).transform, playerBuffs[i].duration));
					}
				}
			}
			// Waits for the last icon update before giving the turn to the state machine.
			while(applyBuff){
				yield return 0;
			}
			battleManagerFSM.Fsm.Event("PLAYER TURN");
		}else{
			for(int i = 0; i < buffCount; i++){
				while(applyBuff){
					yield return 0;
				}
				applyBuff = true;
				enemyBuffs[i].duration--;
				if(enemyBuffs[i].duration == 0){
					ApplyBuffEffect(i, player);
					if(!enemyBuffs[i].debuff){
						StartCoroutine(UpdateBuffAndRemove(enemyBuffsUI.transform.GetChild(enemyBuffs[i].childOrder).GetChild(0).transform, enemyBuffs[i].duration, i, false));
					}else{
						StartCoroutine(UpdateBuffAndRemove(enemyDebuffsUI.transform.GetChild(enemyBuffs[i].childOrder).GetChild(0).transform, enemyBuffs[i].duration, i, false));
					}
					i--;
					buffCount--;
				}else{
					ApplyBuffEffect(i, player);
					if(!enemyBuffs[i].debuff){
						StartCoroutine(UpdateBuff(enemyBuffsUI.transform.GetChild(enemyBuffs[i].childOrder).GetChild(0).transform, enemyBuffs[i].duration));
					}else{
						StartCoroutine(UpdateBuff(enemyDebuffsUI.transform.GetChild(enemyBuffs[i].childOrder).GetChild(0).transform, enemyBuffs[i].duration));
					}
				}
			}
			while(applyBuff){
				yield return 0;
			}
			battleManagerFSM.Fsm.Event("ENEMY TURN");
		}
	}

	public void CheckCC(){
		bool stunned = false;
		// Only the player's list is checked, and a single buff with id 1 or 14 is enough to skip
		// the attack.
		for(int i = 0; i < playerBuffs.Count;i++){
			switch(playerBuffs[i].buff){
			case 1: //Stun
			case 14: //Fear
				stunned = true;
				break;
			}
		}
		if(stunned){
			ShowMessage(true, "You are stunned!");
			battleManagerFSM.Fsm.Event ("CAN'T ATTACK");
		}else{
			battleManagerFSM.Fsm.Event("READY");
		}
	}

	public void ShowDamageNumbers(bool player, int damage, float delay, int numberColor, bool critical){

		if(player){

			// The shared text anchor is moved to the battler's grandchild, then shifted in local
			// space: +100 in x for the player, or enemyNumbersXY for the enemy, with a fixed
			// height and depth.
			Vector3 playerPos = playerBattler.transform.GetChild(0).GetChild(0).position;
			playerCombatText.transform.position = playerPos;
			playerCombatText.transform.localPosition = new Vector3(playerCombatText.transform.localPosition.x + 100, playerCombatTextHeight, combatTextDepth);
			GameObject damageNumbers = Instantiate(damageTextPrefab, playerCombatText.transform, false);
			// Enemy skill 47 scatters each number by up to 100 units on both axes.
			if(enemySkill == 47){
				damageNumbers.transform.localPosition = new Vector3(damageNumbers.transform.localPosition.x - Random.Range(100, -100),
													damageNumbers.transform.localPosition.y - Random.Range(100, -100), damageNumbers.transform.localPosition.z);
			}
			// Child 0 of the prefab is the critical marker and child 1 holds the number text.
			if(critical){
				damageNumbers.transform.GetChild(0).GetComponent<Image>().enabled = true;
			}
			damageNumbers.transform.GetChild(1).GetComponent<TMP_Text>().text = damage.ToString();

			StartCoroutine(DamageNumbersAnimFade(damageNumbers, 1f, numberColor));
			StartCoroutine(DamageNumbersAnimMovement(damageNumbers, true));

		}else{

			Vector3 enemyPos = enemyBattler.transform.GetChild(0).GetChild(0).position;
			enemyCombatText.transform.position = enemyPos;
			enemyCombatText.transform.localPosition = new Vector3(enemyCombatText.transform.localPosition.x + enemyNumbersXY.x, enemyNumbersXY.y, combatTextDepth);
			GameObject damageNumbers = Instantiate(damageTextPrefab, enemyCombatText.transform, false);
			if(critical){
				damageNumbers.transform.GetChild(0).GetComponent<Image>().enabled = true;
			}
			damageNumbers.transform.GetChild(1).GetComponent<TMP_Text>().text = damage.ToString();

			StartCoroutine(DamageNumbersAnimFade(damageNumbers, 1f, numberColor));
			StartCoroutine(DamageNumbersAnimMovement(damageNumbers, false));

		}

	}

	public void ShowHealNumbers(bool player, int heal, float delay){
		Color color = new Color(0.15f,1f,0.15f,1f);
		if(player){

			Vector3 playerPos = playerBattler.transform.GetChild(0).GetChild(0).position;
			playerCombatText.transform.position = playerPos;
			playerCombatText.transform.localPosition = new Vector3(playerCombatText.transform.localPosition.x + 100, playerCombatTextHeight, combatTextDepth);
			// A heal of zero or less spawns nothing, though the anchor is still moved.
			if(heal > 0){
				GameObject damageNumbers = Instantiate(damageTextPrefab, playerCombatText.transform, false);
				damageNumbers.transform.GetChild(1).GetComponent<TMP_Text>().text = heal.ToString();
				damageNumbers.transform.GetChild(1).GetComponent<TMP_Text>().color = color;

				damageNumbers.GetComponent<NumbersSound>().PlayHealDoT();
				StartCoroutine(HealBattleNumbersAnim(damageNumbers));
			}
		}else{
			Vector3 enemyPos = enemyBattler.transform.GetChild(0).GetChild(0).position;
			enemyCombatText.transform.position = enemyPos;
			enemyCombatText.transform.localPosition = new Vector3(enemyCombatText.transform.localPosition.x + enemyNumbersXY.x, enemyNumbersXY.y, combatTextDepth);
			if(heal > 0){
				GameObject damageNumbers = Instantiate(damageTextPrefab, enemyCombatText.transform, false);
				damageNumbers.transform.GetChild(1).GetComponent<TMP_Text>().text = heal.ToString();
				damageNumbers.transform.GetChild(1).GetComponent<TMP_Text>().color = color;
				damageNumbers.GetComponent<NumbersSound>().PlayHealDoT();
				StartCoroutine(HealBattleNumbersAnim(damageNumbers));
			}
		}

	}

	/// <summary>
	/// Works like ShowDamageNumbers but shows any text, with no critical marker.
	/// </summary>
	public void ShowDamageMessage(bool player, string message, float delay, int numberColor, bool critical){
		
		if(player){
			
			Vector3 playerPos = playerBattler.transform.GetChild(0).GetChild(0).position;
			playerCombatText.transform.position = playerPos;
			playerCombatText.transform.localPosition = new Vector3(playerCombatText.transform.localPosition.x + 100, playerCombatTextHeight, combatTextDepth);
			GameObject damageNumbers = Instantiate(damageTextPrefab, playerCombatText.transform, false);
			damageNumbers.transform.GetChild(1).GetComponent<TMP_Text>().text = message;
			
			StartCoroutine(DamageNumbersAnimFade(damageNumbers, 1f, numberColor));
			StartCoroutine(DamageNumbersAnimMovement(damageNumbers, true));
			
		}else{
			
			Vector3 enemyPos = enemyBattler.transform.GetChild(0).GetChild(0).position;
			enemyCombatText.transform.position = enemyPos;
			enemyCombatText.transform.localPosition = new Vector3(enemyCombatText.transform.localPosition.x + enemyNumbersXY.x, enemyNumbersXY.y, combatTextDepth);
			GameObject damageNumbers = Instantiate(damageTextPrefab, enemyCombatText.transform, false);
			damageNumbers.transform.GetChild(1).GetComponent<TMP_Text>().text = message;
			
			StartCoroutine(DamageNumbersAnimFade(damageNumbers, 1f, numberColor));
			StartCoroutine(DamageNumbersAnimMovement(damageNumbers, false));
			
		}

	}

	public void RecheckDead(){
		// The player's Dead animator flag decides the result. Otherwise the enemy is taken as
		// defeated.
		if(playerAnimator.GetBool ("Dead")){
			battleManagerFSM.Fsm.Event ("LOSE");
		}else{
			battleManagerFSM.Fsm.Event ("WIN");
		}
	}

	public void EntityDead(bool player){
		if(player){

		}else{
			// For an enemy death, every icon in both enemy buff rows is cleared. READY is sent in
			// both cases.
			for(int i = 0; i < enemyBuffsUI.transform.childCount; i++){
				StartCoroutine(RemoveBuffs(enemyBuffsUI.transform.GetChild(i).transform));
			}
			for(int i = 0; i < enemyDebuffsUI.transform.childCount; i++){
				StartCoroutine(RemoveBuffs(enemyDebuffsUI.transform.GetChild(i).transform));
			}
		}
		battleManagerFSM.Fsm.Event ("READY");
	}

	public void AppearDiscardedCards(){
		// Each discarded card sets cardAppear and scales back to its initial scale over 0.15 s.
		foreach (GameObject card in cartas) {
			if(card.GetComponent<CardManager>().discarded){
				cardAppear = true;
				StartCoroutine(CardAppear(card, card.GetComponent<CardManager>().initialScale, 0.15f, 0f));
			}
		}
	}

	public void RevealCardClick(int skill){
		DoCardRevealEffect(false);
		FlipCard(skill);
		// The special skill button is greyed and shows activeSpecialSkillCd on its child 1 text,
		// while child 0 is hidden.
		specialSkillGO.transform.GetChild(skill).GetComponent<Image>().color = new Color(0.35f, 0.35f, 0.35f, 1);
		specialSkillGO.transform.GetChild(skill).transform.GetChild(1).gameObject.active = true;
		specialSkillGO.transform.GetChild(skill).transform.GetChild(1).GetComponent<TMP_Text>().text = activeSpecialSkillCd.ToString();
		specialSkillGO.transform.GetChild(skill).transform.GetChild(0).gameObject.active = false;
		infoMain.active = false;
	}

}
