/*
 * Sets up a card battle from the shared database, then runs either a ready/go countdown or a
 * scripted tutorial, and records card flips into a combo. LoadBattle fills HP, sprites, animation
 * overrides, gear visibility and tutorial layout, and Countdown then picks the countdown or the
 * tutorial; both end by sending START to the battle state machine. The tutorial is a chain driven
 * by tutoStrings: each entry's text is typed out, a tap advances tutoStringIndex, and an entry's
 * coToActive names a coroutine of this class that is started by name, does one scripted step and
 * shows the next text. The coroutines share the touch flag, which is cleared before each wait and
 * ends the wait when it turns true, and canClick, which is raised while a card or the special
 * skill may be pressed. LoadCartas deals skills and empty cards, and VoltearCarta and
 * AddSkillToCombo record each flip, grow skillAttack and redraw the announce icons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using HutongGames.PlayMaker;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class BattleLoader : MonoBehaviour
{
    /// <summary>
    /// Reads only gameCharacters[1] as the player and only the first enemy ID of the troop, so
    /// every player and enemy value below comes from those two entries.
    /// </summary>
    public void LoadBattle()
    {
        // Face images are numbered from armor 1, so equippedArmor must be at least 1; armor 3, for
        // example, shows faceImage[2].
        playerFace = databaseScript.gameCharacters[1].faceImage[databaseScript.gameCharacters[1].equippedArmor - 1];
        // The battle starts at full health: base plus gear HP, for example 120 + 30 = 150, becomes
        // both current and max HP.
        playerCurrentHP = databaseScript.gameCharacters[1].baseHp + databaseScript.gameCharacters[1].gearHp;
        playerMaxHP = playerCurrentHP;
        playerHpBarManager.maxCapacity = playerMaxHP;
        playerHpNumbers.text = playerCurrentHP + " / " + playerMaxHP;
        this.enemyFace = databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].enemyImage;
        enemyCurrentHP = databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].maxHP;
        enemyMaxHP = enemyCurrentHP;
        enemyHpBarManager.maxCapacity = enemyMaxHP;
        enemyHpNumbers.text = enemyCurrentHP + " / " + enemyMaxHP;
        battlebackSprite.sprite = databaseScript.battlebacks[battlebackId].battleback;
        playerSprite.sprite = playerFace;
        playerName.text = databaseScript.gameCharacters[1].name;
        enemySprite.sprite = enemyFace;
        enemyName.text = databaseScript.troops[troopId].name[databaseScript.systemOptions.language];

        // Each entry pairs an animator float parameter name with a speed, so the enemy's animation
        // speeds are set per parameter before the battle starts.
        for (int i = 0; i < databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].animSpeed.Count; i++)
        {
            enemyAnimator.SetFloat(databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].animSpeed[i].name, databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].animSpeed[i].speed);
        }

        // Each of the five skill slots 0 to 4 gets four clips (First, Mid, Mid2, Final). They are
        // taken from the player's animation set that the equipped skill's characterAnim selects,
        // so that set needs at least four clips.
        AnimatorOverrideController animOverrider = new AnimatorOverrideController();
        animOverrider.runtimeAnimatorController = GetEffectiveController(playerAnimator);
        animOverrider["Skill0-First"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[0].equippedSkill].characterAnim].animation[0];
        animOverrider["Skill0-Mid"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[0].equippedSkill].characterAnim].animation[1];
        animOverrider["Skill0-Mid2"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[0].equippedSkill].characterAnim].animation[2];
        animOverrider["Skill0-Final"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[0].equippedSkill].characterAnim].animation[3];
        animOverrider["Skill1-First"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[1].equippedSkill].characterAnim].animation[0];
        animOverrider["Skill1-Mid"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[1].equippedSkill].characterAnim].animation[1];
        animOverrider["Skill1-Mid2"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[1].equippedSkill].characterAnim].animation[2];
        animOverrider["Skill1-Final"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[1].equippedSkill].characterAnim].animation[3];
        animOverrider["Skill2-First"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[2].equippedSkill].characterAnim].animation[0];
        animOverrider["Skill2-Mid"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[2].equippedSkill].characterAnim].animation[1];
        animOverrider["Skill2-Mid2"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[2].equippedSkill].characterAnim].animation[2];
        animOverrider["Skill2-Final"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[2].equippedSkill].characterAnim].animation[3];
        animOverrider["Skill3-First"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[3].equippedSkill].characterAnim].animation[0];
        animOverrider["Skill3-Mid"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[3].equippedSkill].characterAnim].animation[1];
        animOverrider["Skill3-Mid2"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[3].equippedSkill].characterAnim].animation[2];
        animOverrider["Skill3-Final"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[3].equippedSkill].characterAnim].animation[3];
        animOverrider["Skill4-First"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[4].equippedSkill].characterAnim].animation[0];
        animOverrider["Skill4-Mid"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[4].equippedSkill].characterAnim].animation[1];
        animOverrider["Skill4-Mid2"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[4].equippedSkill].characterAnim].animation[2];
        animOverrider["Skill4-Final"] = databaseScript.gameCharacters[1].animations[databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[4].equippedSkill].characterAnim].animation[3];
        // The override is assigned only after all twenty clips are filled, which swaps the skill
        // animations on the player in one step.
        playerAnimator.runtimeAnimatorController = animOverrider;

        // The tags are built from the equipped IDs, so weapon 2 and armor 3 turn on children
        // tagged Sword2 and Armor3.
        weaponTag = "Sword" + databaseScript.gameCharacters[1].equippedWeapon;
        armorTag = "Armor" + databaseScript.gameCharacters[1].equippedArmor;

        // The gear objects are the children of the first child of the battler's first child.
        Transform gear = playerBattler.transform.GetChild(0).transform.GetChild(0).transform;
        for (int i = 0; i < gear.childCount; i++)
        {
            // A child matching either tag is shown. Any other tagged child is hidden, while
            // Untagged and Target children are left as they are.
            if (gear.GetChild(i).tag == this.weaponTag || gear.GetChild(i).tag == this.armorTag)
            {
                gear.GetChild(i).gameObject.active = true;
            }
            else if (gear.GetChild(i).tag != "Untagged" && gear.GetChild(i).tag != "Target")
            {
                gear.GetChild(i).gameObject.active = false;
            }
        }
        playerAttack = databaseScript.weapons[databaseScript.gameCharacters[1].equippedWeapon].physicalAttack;
        playerArmor = databaseScript.armors[databaseScript.gameCharacters[1].equippedArmor].physicalArmor;

        // The troop decides tutorial mode, and Countdown and StartCombo later read and change this
        // flag.
        isTutorial = databaseScript.troops[troopId].isTutorial;
        if(isTutorial)
        {
            // Tutorial mode hides the second UI root child and widens the info window and its text
            // for top-left aligned multi-line instructions.
            UIRoot.transform.GetChild(1).gameObject.active = false;
            infoMain.GetComponent<RectTransform>().sizeDelta = new Vector3(1400, 220);
            infoMainText.GetComponent<RectTransform>().sizeDelta = new Vector3(1250, 200);
            infoMainText.transform.localPosition = new Vector3(-45, 110, 0);
            infoMainText.alignment = TextAlignmentOptions.TopLeft;
            // Skill 50 is the tutorial's special skill. Its damage is 75% of the player's max HP,
            // so with 200 max HP it deals 150, the same amount SmoothWeak later removes.
            databaseScript.skills[50].damage = (int)(playerMaxHP * 0.75f);
            // Both special skill children stay hidden until SpecialSkillTuto shows child 0.
            specialSkillGO.transform.GetChild(0).gameObject.active = false;
            specialSkillGO.transform.GetChild(1).gameObject.active = false;
        }
        else
        {
            infoMainText.alignment = TextAlignmentOptions.Center;
        }

        // Damage number placement comes from the first enemy of the troop, like the other enemy
        // values.
        enemyNumbersXY = databaseScript.enemies[databaseScript.troops[troopId].enemyID[0]].dmgNumbersXY;

        // The second-chance window is kept only when slot 5 or 6 holds skill 18. Its five images
        // show the skills in slots 0 to 4.
        if (databaseScript.gameCharacters[1].equippedSkills[5].equippedSkill == 18 || databaseScript.gameCharacters[1].equippedSkills[6].equippedSkill == 18)
        {
            // Child i of the window's first child receives the image of the skill in slot i.
            for (int i = 0; i < 5; i++)
            {
                secondChanceWindow.transform.GetChild(0).GetChild(i).GetComponent<Image>().sprite = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[i].equippedSkill].skillImage;
            }
        }
        else
        {
            // Without skill 18 the window is removed for the rest of the scene.
            Destroy(secondChanceWindow);
        }
    }

    /// <summary>
    /// A normal battle waits 1.25 s on the ready image. The tutorial waits 0.75 s before its first
    /// text.
    /// </summary>
    public void Countdown()
    {
        if (!isTutorial)
        {
            StartCoroutine(this.StartCountdown(1.25f));
        }
        else
        {
            StartCoroutine(StartTuto(0.75f));
        }
    }

    private IEnumerator StartTuto(float delay)
    {
        // Slot 5 is replaced by skill 50 for the tutorial. The original skill is kept in
        // normalSskill and put back by VictoryTuto.
        normalSskill = databaseScript.gameCharacters[1].equippedSkills[5].equippedSkill;
        databaseScript.gameCharacters[1].equippedSkills[5].equippedSkill = 50;
        specialSkillGO.transform.GetChild(0).GetComponent<Image>().sprite =
            databaseScript.skills[50].skillImage;
        // A zero delay skips the wait, so the window appears in the same frame.
        if (delay != 0) yield return new WaitForSeconds(delay);

            // The combo window's first child is hidden so that only the instruction window shows
            // at the start.
            infoMain.active = true;
            infoCombo.transform.GetChild(0).gameObject.active = false;
            StartCoroutine(StaticFunctions.AppearWindow(infoMain));
            StartCoroutine(TutoTextArrow(0, 0.02f, false));
            startTime = true;
            // startTime is raised before START is sent, and the first tutorial text is already
            // typing when the state machine starts.
            battleManagerFSM.Fsm.Event("START");
    }

    /// <summary>
    /// Shows the current tutoStrings entry in the player's language, types it out and then waits on
    /// the arrow. The coroutine flag is passed to ArrowNextText and decides whether the tap
    /// advances the text or starts the entry's named coroutine.
    /// </summary>
    private IEnumerator TutoTextArrow(float delay, float revealDelay, bool coroutine)
    {
        // The appear animation plays only when the window was hidden. A window already on screen
        // is switched off and back on without it.
        bool appear = false;
        if (!infoMain.active) appear = true;
        else infoMain.active = false;

        infoMainText.text = tutoStrings[tutoStringIndex].tutoStrings[databaseScript.systemOptions.language];
        // The mesh is rebuilt at once so the text and zero visible characters apply before the
        // window shows.
        infoMainText.ForceMeshUpdate();
        var visibleCount = 0;
        infoMainText.maxVisibleCharacters = visibleCount;

        infoMain.active = true;

        if (appear)
            StartCoroutine(StaticFunctions.AppearWindow(infoMain));

        if (delay != 0) yield return new WaitForSeconds(delay);

        // Rebuilding again after the delay makes characterCount reflect the new text, which the
        // reveal needs as its end point.
        infoMainText.ForceMeshUpdate();
        var totalVisibleCharacters = infoMainText.textInfo.characterCount;
        var counter = 0;
        // Clearing touch first means only a touch that lands during the reveal cuts it short. The
        // line after the loop then shows the full text at once.
        touch = false;
        while (!touch)
        {

            // counter runs 0, 1, 2 and so on, and the loop breaks when it reaches the total, so
            // the modulo never wraps. A three-character text shows 0, 1, 2, then 3, one step every
            // revealDelay, and an empty text ends at once.
            visibleCount = counter % (totalVisibleCharacters + 1);
            infoMainText.maxVisibleCharacters = visibleCount;

            if (visibleCount >= totalVisibleCharacters)
            {
                infoMainText.maxVisibleCharacters = totalVisibleCharacters;
                break;
            }

            counter += 1;
            yield return new WaitForSeconds(revealDelay);
        }
        // Whether the reveal finished or a touch cut it short, the whole text is visible from
        // here.
        infoMainText.maxVisibleCharacters = totalVisibleCharacters;

        // The arrow is shown only after the reveal, and ArrowNextText waits 0.25 s before it
        // listens for a tap, so the touch that ended the reveal does not also skip the text.
        textArrow.active = true;
        StartCoroutine(this.ArrowNextText(0.25f, true, coroutine));
    }

    /// <summary>
    /// Same reveal as TutoTextArrow, but it ends with the text on screen and no arrow. The caller
    /// starts the coroutine that moves the tutorial on.
    /// </summary>
    private IEnumerator TutoTextNoArrow(float delay, float revealDelay)
    {
        bool appear = false;
        if (!infoMain.active) appear = true;
        else infoMain.active = false;

        infoMainText.text = tutoStrings[tutoStringIndex].tutoStrings[databaseScript.systemOptions.language];
        infoMainText.ForceMeshUpdate();
        var visibleCount = 0;
        infoMainText.maxVisibleCharacters = visibleCount;
        

        infoMain.active = true;

        if (appear)
            StartCoroutine(StaticFunctions.AppearWindow(infoMain));

        if (delay != 0) yield return new WaitForSeconds(delay);

        infoMainText.ForceMeshUpdate();
        var totalVisibleCharacters = infoMainText.textInfo.characterCount;
        var counter = 0;
        // touch is cleared here too, so only a touch during this reveal shortens it.
        touch = false;
        while (!touch)
        {

            visibleCount = counter % (totalVisibleCharacters + 1);
            infoMainText.maxVisibleCharacters = visibleCount;

            if (visibleCount >= totalVisibleCharacters)
            {
                infoMainText.maxVisibleCharacters = totalVisibleCharacters;
                break;
            }

            counter += 1;
            yield return new WaitForSeconds(revealDelay);
        }
        infoMainText.maxVisibleCharacters = totalVisibleCharacters;
    }

    /// <summary>
    /// Waits for a fresh tap and then decides what follows from the current entry. With coroutine
    /// set, it starts that entry's named coroutine and leaves the index as it is. Otherwise it
    /// advances when next is set and shows the new entry.
    /// </summary>
    private IEnumerator ArrowNextText(float delay, bool next, bool coroutine)
    {
        if (delay != 0) yield return new WaitForSeconds(delay);

        // Clearing touch before the loop makes any earlier touch not count as this tap.
        touch = false;
        while (!touch)
        {
            yield return null;
        }

        textArrow.active = false;
        if (!coroutine)
        {
            if (next)
                tutoStringIndex++;

            // A noArrow entry shows its text and starts its named coroutine at the same time. The
            // named coroutine has to move the tutorial on, because no arrow will.
            if (tutoStrings[tutoStringIndex].noArrow)
            {
                StartCoroutine(TutoTextNoArrow(0, 0.02f));
                StartCoroutine(tutoStrings[tutoStringIndex].coToActive);
            }
            else if (tutoStrings[tutoStringIndex].coToActive == string.Empty)
            {
                // An entry with no coroutine name just shows its text with an arrow. An entry with
                // a name waits on its arrow and then runs that coroutine.
                StartCoroutine(TutoTextArrow(0, 0.02f, false));
            }
            else
            {
                StartCoroutine(TutoTextArrow(0, 0.02f, true));
            }
        }
        else
        {
            // StartCoroutine with a name string only finds coroutine methods on this component, so
            // coToActive must match one of the methods here.
            StartCoroutine(tutoStrings[tutoStringIndex].coToActive);
        }
    }

    /// <summary>
    /// Forces card 0 to skill slot 0, holds it still, makes it blink and lets the player click only
    /// until it is flipped.
    /// </summary>
    private IEnumerator FirstClickCardTutorial()
    {
        // Each call spawns a new sound object under the main camera with the discard sound as its
        // clip.
        var aS =
            Instantiate(
                this.sE.se, Camera.main.transform, false);
        aS.clip = this.discardCardSound;
        aS.enabled = true;
        cartas[0].GetComponent<CardManager>().skill = 0;
        this.StartCoroutine(EndarkCard(0.2f, cartas[0], false));
        cartas[0].GetComponent<CardManager>().moveSpeed = 0;
        this.StartCoroutine(StaticFunctions.AppearWindowExtraCard(cartas[0]));
        cartas[0].GetComponent<CardManager>().ResumeBlink();
        this.canClick = true;
        // Polls once per frame until the card's flipped flag turns true.
        while (!cartas[0].GetComponent<CardManager>().flipped)
        {
            yield return null;
        }

        // After the short wait clicking is turned off again before the next text appears.
        yield return new WaitForSeconds(0.01f);
        this.canClick = false;
        tutoStringIndex++;
        this.StartCoroutine(this.TutoTextArrow(0, 0.02f, false));
    }

    /// <summary>
    /// Like the first card step but for card 1 and slot 1. canClick stays raised, and the next text
    /// is shown with the coroutine flag set, so its tap starts the next entry's named coroutine.
    /// </summary>
    private IEnumerator SecondClickCardTutorial()
    {
        var aS =
            Instantiate(
                this.sE.se, Camera.main.transform, false);
        aS.clip = this.discardCardSound;
        aS.enabled = true;
        cartas[1].GetComponent<CardManager>().skill = 1;
        this.StartCoroutine(EndarkCard(0.2f, cartas[1], false));
        cartas[1].GetComponent<CardManager>().moveSpeed = 0;
        this.StartCoroutine(StaticFunctions.AppearWindowExtraCard(cartas[1]));
        cartas[1].GetComponent<CardManager>().ResumeBlink();
        this.canClick = true;
        while (!cartas[1].GetComponent<CardManager>().flipped)
        {
            yield return null;
        }

        tutoStringIndex++;
        this.StartCoroutine(this.TutoTextArrow(0, 0.02f, true));
    }

    /// <summary>
    /// Hides the instructions, shows the combo window, sends DO ATTACK and stops the two tutorial
    /// cards blinking.
    /// </summary>
    private IEnumerator FirstTutoAttack()
    {
        StartCoroutine(StaticFunctions.Disappear(infoMain.transform));
        infoCombo.transform.GetChild(0).gameObject.active = true;
        battleManagerFSM.Fsm.Event("DO ATTACK");
        cartas[0].GetComponent<CardManager>().stopBlink = true;
        cartas[1].GetComponent<CardManager>().stopBlink = true;
        // Waits until the state machine is back in Player Turn, then advances one entry and starts
        // its text and its named coroutine together.
        while (battleManagerFSM.Fsm.ActiveStateName != "Player Turn")
        {
            yield return null;
        }
        infoCombo.transform.GetChild(0).gameObject.active = false;
        infoMain.active = true;
        StartCoroutine(StaticFunctions.AppearWindow(infoMain));
        tutoStringIndex++;
        StartCoroutine(TutoTextNoArrow(0, 0.02f));
        StartCoroutine(tutoStrings[tutoStringIndex].coToActive);
    }

    /// <summary>
    /// Second turn: card 5 is forced to skill slot 0 and is the only card the step waits on.
    /// </summary>
    private IEnumerator SecondTutoTurn()
    {
        var aS =
            Instantiate(
                this.sE.se, Camera.main.transform, false);
        aS.clip = this.discardCardSound;
        aS.enabled = true;
        cartas[5].GetComponent<CardManager>().skill = 0;
        cartas[5].GetComponent<CardManager>().moveSpeed = 0;
        this.StartCoroutine(StaticFunctions.AppearWindowExtraCard(cartas[5]));
        this.StartCoroutine(EndarkCard(0.2f, cartas[5], false));
        cartas[5].GetComponent<CardManager>().ResumeBlink();
        this.canClick = true;
        while (!cartas[5].GetComponent<CardManager>().flipped)
        {
            yield return null;
        }

        tutoStringIndex++;
        this.StartCoroutine(this.TutoTextArrow(0, 0.02f, false));
    }

    /// <summary>
    /// Card 0 is forced to slot 0 again. The text after the flip is shown with the coroutine flag,
    /// so the tap starts that entry's named coroutine.
    /// </summary>
    private IEnumerator SecondTurnLastClick()
    {
        var aS =
            Instantiate(
                this.sE.se, Camera.main.transform, false);
        aS.clip = this.discardCardSound;
        aS.enabled = true;
        cartas[0].GetComponent<CardManager>().skill = 0;
        cartas[0].GetComponent<CardManager>().moveSpeed = 0;
        this.StartCoroutine(StaticFunctions.AppearWindowExtraCard(cartas[0]));
        this.StartCoroutine(EndarkCard(0.2f, cartas[0], false));
        cartas[0].GetComponent<CardManager>().ResumeBlink();
        this.canClick = true;
        while (!cartas[0].GetComponent<CardManager>().flipped)
        {
            yield return null;
        }

        tutoStringIndex++;
        this.StartCoroutine(this.TutoTextArrow(0, 0.02f, true));
    }

    /// <summary>
    /// Lets the player build a combo freely. Cards are lit, blinking and clickable, and isTutorial
    /// is off until the state machine reaches PlayerAnimationWait, so code reading the flag treats
    /// this part as a normal turn.
    /// </summary>
    private IEnumerator StartCombo()
    {
        StartCoroutine(StaticFunctions.Disappear(infoMain.transform));
        isTutorial = false;
        EndarkCards(false);
        EnableCardBlink();
        this.canClick = true;
        infoCombo.transform.GetChild(0).gameObject.active = true;
        while (battleManagerFSM.Fsm.ActiveStateName != "PlayerAnimationWait")
        {
            yield return null;
        }

        // Tutorial mode is back on before the attack plays, and the next text waits for the return
        // to Player Turn.
        isTutorial = true;
        while (battleManagerFSM.Fsm.ActiveStateName != "Player Turn")
        {
            yield return null;
        }

        tutoStringIndex++;
        StartCoroutine(TutoTextArrow(0, 0.02f, false));
    }

    /// <summary>
    /// Hides the instructions and restores the normal face, then calls HPManualRecover with a
    /// negative amount of 75% of max HP, for example -150 at 200 max HP.
    /// </summary>
    private IEnumerator SmoothWeak()
    {
        StartCoroutine(StaticFunctions.Disappear(infoMain.transform));
        NormalFace();
        HPManualRecover(true, -(int)(playerMaxHP * 0.75f));
        yield return new WaitForSeconds(1);
        tutoStringIndex++;
        this.StartCoroutine(this.TutoTextArrow(0, 0.02f, false));
    }

    /// <summary>
    /// Shows the first special skill child with its highlight and the appear animation. Clicks are
    /// allowed only after a 0.01 s wait.
    /// </summary>
    private IEnumerator SpecialSkillTuto()
    {
        var aS =
            Instantiate(
                this.sE.se, Camera.main.transform, false);
        aS.clip = this.discardCardSound;
        aS.enabled = true;
        specialSkillGO.transform.GetChild(0).gameObject.active = true;
        StartCoroutine(StaticFunctions.AppearWindowExtra(specialSkillGO.transform.GetChild(0).gameObject));
        specialSkillGO.transform.GetChild(0).GetComponent<TutoHighlight>().enabled = true;
        yield return new WaitForSeconds(0.01f);
        this.canClick = true;
    }

    /// <summary>
    /// Turns clicking off and shows the next entry.
    /// </summary>
    public void SeeEffect()
    {
        this.canClick = false;
        tutoStringIndex++;
        StartCoroutine(TutoTextArrow(0, 0.02f, false));
    }

    /// <summary>
    /// Language 1 gets the English header and any other language index the Spanish one.
    /// </summary>
    private IEnumerator VictoryTuto()
    {
        if (databaseScript.systemOptions.language == 1)
        {
            rewardsHeaderText.text = "Good job!";
        }
        else
        {
            rewardsHeaderText.text = "¡Buen trabajo!";
        }
        // The battle ends only after a tap and one more second.
        touch = false;
        while (!touch)
        {
            yield return null;
        }
        yield return new WaitForSeconds(1);
        StartCoroutine(StaticFunctions.Disappear(infoMain.transform));
        // Puts back the slot 5 skill that StartTuto saved, so skill 50 does not stay equipped
        // after the tutorial.
        databaseScript.gameCharacters[1].equippedSkills[5].equippedSkill = normalSskill;
        // The achievement is reported with 100 progress only while the player is signed in. The
        // result callback does nothing.
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100, (bool success) =>
            {
            });
        }
        battleManagerFSM.Fsm.Event("TUTO INSTA WIN");
    }
    
    /// <summary>
    /// Plays the ready sound and shows the ready image for delay seconds, then the go image with
    /// its sound for one second. START is sent after that, followed by startTime.
    /// </summary>
    public IEnumerator StartCountdown(float delay)
    {
        var aS =
            Instantiate(
                this.sE.se, Camera.main.transform, false);
        aS.clip = this.readySound;
        aS.enabled = true;
        readyRoot.transform.GetChild(0).gameObject.active = true;
        if (delay != 0) yield return new WaitForSeconds(delay);
        
        readyRoot.transform.GetChild(0).gameObject.active = false;
        readyRoot.transform.GetChild(1).gameObject.active = true;
        aS =
            Instantiate(
                this.sE.se, Camera.main.transform, false);
        aS.clip = this.goSound;
        aS.enabled = true;
        yield return new WaitForSeconds(1);
        readyRoot.transform.GetChild(1).gameObject.active = false;
        this.battleManagerFSM.Fsm.Event("START");
        this.startTime = true;
    }

    /// <summary>
    /// Marks up to miss cards as empty with skill -1 and gives every other card a random skill
    /// slot.
    /// </summary>
    public void LoadCartas(int miss)
    {
        int missLimit = miss;
        var missCards = new List<int>();
        var emptyCards = new List<int>();

        // Clamping keeps the number of empty cards between zero and 15, so a negative or
        // oversized miss count cannot ask for more distinct positions than the pool below holds.
        missLimit = Mathf.Clamp (missLimit, 0, 15);
        // The pool holds card positions 0 through 15 inclusive. Each draw removes its
        // pick, so the empty positions never repeat.
        for(int i = 0; i <= 15; i++)
        {
            missCards.Add(i);
        }

        for(int i = 0; i < missLimit; i++)
        {
            int rand = UnityEngine.Random.Range (0, missCards.Count);
            emptyCards.Add(missCards[rand]);
            missCards.RemoveAt(rand);
        }
        

        // skill is the value for the current card, vacios counts empty cards placed so far, and p
        // is the card's position in cartas.
        int skill = 0;
        int vacios = 0;
        int p = 0;
        
        foreach (GameObject carta in cartas)
        {
            // The integer overload of Random.Range excludes the upper bound, so slots 0 to 4 are
            // drawn.
            skill = UnityEngine.Random.Range(0, 5);
            // Once all empty cards are placed, the position scan is skipped. Positions past 15 can
            // never be empty.
            if (vacios < missLimit)
            {
                for (int j = 0; j < emptyCards.Count; j++)
                {
                    // The picks are distinct, so at most one matches a position. With picks {4, 9,
                    // 12}, only the cards at positions 4, 9 and 12 get -1.
                    if (p == emptyCards[j]) 
                    {
                        skill = -1;
                        vacios++;
                    }
                }
            }
            

            
            carta.GetComponent<CardManager>().skill = skill;
            p++;
        }
    }

    /// <summary>
    /// A card holding a skill shows its slot's skill image. An empty card (-1) keeps its sprite,
    /// and repeatedCards for that position is counted either way.
    /// </summary>
    public void VoltearCarta(int carta, int skill)
    {
        if (skill >= 0)
        {
            cartas[carta].GetComponent<Image>().sprite = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skill].equippedSkill].skillImage;
        }
        repeatedCards[carta]++;
    }

    /// <summary>
    /// Records one flipped card and keeps skillAttack as one entry per distinct skill slot with its
    /// count in times.
    /// </summary>
    public void AddSkillToCombo(int carta, int skill)
    {
        var cardImage = cartas[carta].GetComponent<Image>();
        int index = 0;
        // clicks counts the cards of this combo and picks the branch below, and skillCombo[skill]
        // counts how often each slot was flipped.
        clicks += 1;
        flippedCards.Add(carta);
        combo.Add(skill);
        skillCombo[skill]++;

        // The first card opens one entry with times 1. When the card is empowered, its effect is
        // tied to repetition 0.
        if (clicks < 2)
        {
            skillAttack.Insert(skillAttack.Count, new SkillAttack(skillAttack.Count, skill, 1, new List<FocusedAttacks>()));
            if (cartas[carta].GetComponent<CardManager>().empowered)
            {
                skillAttack[skillAttack.Count - 1].focusedAttacks.Add(new FocusedAttacks(0, cartas[carta].GetComponent<CardManager>().empoweredEffect));
                index = skillAttack.FindIndex(c => c.skill == skill);
            }
        }
        else
        {
            // From the second card on, each slot with a nonzero count is matched to its entry and
            // times is set to the count. A slot with no entry is appended, so new entries follow
            // slot order.
            for (int i = 0; i < skillCombo.Count; i++)
            {
                if (skillCombo[i] != 0)
                {
                    bool exists = false;
                    for (int j = 0; j < skillAttack.Count; j++)
                    {
                        if (skillAttack[j].skill == i)
                        {
                            skillAttack[j].times = skillCombo[i];
                            exists = true;
                            // An empowered card's effect is tied to times - 1, the repetition just
                            // added. Flipping slot 2 a second time gives order 1.
                            if (cartas[carta].GetComponent<CardManager>().empowered && skillAttack[j].skill == skill)
                            {
                                skillAttack[j].focusedAttacks.Add(new FocusedAttacks (skillAttack[j].times - 1 ,cartas[carta].GetComponent<CardManager>().empoweredEffect));
                                index = skillAttack.FindIndex(c => c.skill == skill);
                            }
                        }
                    }
                    // A newly appended entry starts with the full count and, when the card is
                    // empowered, an effect at order 0.
                    if (!exists)
                    {
                        skillAttack.Insert(skillAttack.Count, new SkillAttack(skillAttack.Count, i, skillCombo[i], new List<FocusedAttacks>()));
                        if (cartas[carta].GetComponent<CardManager>().empowered)
                        {
                            skillAttack[skillAttack.Count - 1].focusedAttacks.Add(new FocusedAttacks(0, cartas[carta].GetComponent<CardManager>().empoweredEffect));
                            index = skillAttack.FindIndex(c => c.skill == skill);
                        }
                    }
                }
            }
        }
        // Announce slot i mirrors skillAttack[i]. Each repetition j fills child 11 - j,
        // so the icons fill from the last child backwards.
        for (int i = 0; i < skillAttack.Count; i++)
        {
            for (int j = 0; j < skillAttack[i].times; j++)
            {
                cardAnnounceSlot[i].active = true;
                for (int h = 0; h < skillAttack[i].focusedAttacks.Count; h++)
                {
                    // An icon's empower mark (its child 0) is switched on when a focused attack of
                    // that entry has this repetition's order. With times 3, children 11, 10 and 9
                    // are used and order 1 marks child 10.
                    if (skillAttack[i].focusedAttacks[h].empowerOrder == j)
                    {
                        cardAnnounceSlot[i].transform.GetChild(11 - j).GetChild(0).GetComponent<Image>().enabled = true;
                    }
                }
                // The icon image is that of the skill equipped in the entry's slot.
                cardAnnounceSlot[i].transform.GetChild(11 - j).transform.GetChild(1).GetComponent<Image>().sprite = databaseScript.skills[databaseScript.gameCharacters[1].equippedSkills[skillAttack[i].skill].equippedSkill].skillImage;
                cardAnnounceSlot[i].transform.GetChild(11 - j).gameObject.active = true;
            }
        }
        infoCombo.active = true;
        // After one card the state machine is asked for the next card. From the second card on
        // CheckIfCombo runs instead.
        if (clicks < 2)
        {
            battleManagerFSM.Fsm.Event("NEXT CARD");
        }
        else
        {
            CheckIfCombo();
        }
    }
}
