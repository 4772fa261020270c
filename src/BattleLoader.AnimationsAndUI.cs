/*
 * Animation and UI helpers for the battle scene. Most methods are coroutines that step a color,
 * scale, position or number once per frame with a progress value that grows by Time.deltaTime
 * times a rate, and they rely on Lerp clamping at 1 to land exactly on the target. Several
 * coroutines poll flags or the PlayMaker battle FSM's active state and then fire an FSM event, so
 * the FSM moves on only after the visuals settle. Buff icons are linked to entries of playerBuffs
 * and enemyBuffs through each entry's childOrder, which must equal the icon's sibling index;
 * UpdateBuff reads that link and UpdateBuffAndRemove keeps it in step. The remaining methods
 * toggle windows, audio mixers and scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using HutongGames.PlayMaker;

public partial class BattleLoader : MonoBehaviour
{
    /// <summary>
    /// Shrinks the card to nothing while it drifts 200 units down to a random x and spins to a
    /// random z angle over duration seconds. At the end, position and rotation are put back but the
    /// scale stays at zero, so the card sits invisible at its old place.
    /// </summary>
    public IEnumerator FallingRotating(GameObject card, float duration, float delay)
    {
        Vector3 initPos = card.transform.localPosition;
        Vector3 initScale = card.transform.localScale;
        Vector3 initRotation = card.transform.localEulerAngles;

        // Random.Range with ints excludes the maximum, so x lies in -175..174 and the z target in
        // 180..719 degrees.
        Vector3 finalPos = new Vector3(Random.Range(-175, 175), initPos.y - 200, initPos.z);
        Vector3 finalScale = new Vector3(0, 0, 0);
        Vector3 finalRotation = new Vector3(initRotation.x, initRotation.y, Random.Range(180, 720));

        // The card is marked discarded before the optional delay, so the flag is already set while
        // it waits.
        card.GetComponent<CardManager>().discarded = true;

        if (delay != 0) yield return new WaitForSeconds(delay);

        PlayDiscardCard();

        float i = 0;
        while (i < 1)
        {
            // With duration 0.5 the progress grows by about 2 × deltaTime each frame, so the loop
            // runs for roughly half a second. The last step can overshoot 1, but Lerp clamps it.
            i += Time.deltaTime * (1 / duration);
            card.transform.localScale = Vector3.Lerp(initScale, finalScale, i);
            card.transform.localPosition = Vector3.Lerp(initPos, finalPos, i);
            card.transform.localEulerAngles = Vector3.Lerp(initRotation, finalRotation, i);

            yield return 0;
        }

        card.transform.localPosition = initPos;
        card.transform.localEulerAngles = initRotation;
    }

    /// <summary>
    /// Fades a card's Image between full color and a dim, slightly transparent grey. Darkening
    /// skips flipped cards entirely; lightening always runs.
    /// </summary>
    public IEnumerator EndarkCard(float duration, GameObject card, bool endark)
    {
        Image cardImage = card.GetComponent<Image>();
        Color darkColor = new Color(0.35f, 0.35f, 0.35f, 0.96f);
        Color lightColor = new Color(1, 1, 1, 1);


        if (endark)
        {
            if (!card.GetComponent<CardManager>().flipped)
            {
                // Progress starts at one frame's step rather than 0. The loop stops when the color
                // equals the target, which happens once the progress reaches 1 and Color.Lerp
                // clamps to darkColor.
                for (float i = Time.deltaTime * (1 / duration); cardImage.color != darkColor; i += Time.deltaTime * (1 / duration))
                {
                    cardImage.color = Color.Lerp(lightColor, darkColor, i);
                    yield return 0;
                }

                cardImage.color = darkColor;
            }
        }
        else
        {
            // Before brightening, clears reset and stopBlink on the CardManager of the second
            // child of this card's parent, which may or may not be this card itself.
            card.transform.parent.GetChild(1).GetComponent<CardManager>().reset = false;
            card.transform.parent.GetChild(1).GetComponent<CardManager>().stopBlink = false;

            for (float i = Time.deltaTime * (1 / duration); cardImage.color != lightColor; i += Time.deltaTime * (1 / duration))
            {
                cardImage.color = Color.Lerp(darkColor, lightColor, i);
                yield return 0;
            }

            cardImage.color = lightColor;
        }
    }

    public void EndarkSS(bool endark)
    {
        StartCoroutine(EndarkSpecialSkills(endark, 0));
        StartCoroutine(EndarkSpecialSkills(endark, 1));
    }

    /// <summary>
    /// Fades one special-skill slot dark or back to full color at rate 8, so about an eighth of a
    /// second.
    /// </summary>
    public IEnumerator EndarkSpecialSkills(bool endark, int skillSlot)
    {
        Image slot = specialSkillGO.transform.GetChild(skillSlot).GetComponent<Image>();
        Color fullColor = new Color(1f, 1f, 1f, 1f);
        Color darkColor = new Color(0.35f, 0.35f, 0.35f, 1f);
        // Read once at the start: when the slot's second child is active, the brightening branch
        // does nothing and the slot stays dark.
        bool cd = specialSkillGO.transform.GetChild(skillSlot).GetChild(1).gameObject.active;

        float i = 0;

        if (endark)
        {
            while (slot.color != darkColor)
            {
                i += Time.deltaTime * 8;
                slot.color = Color.Lerp(fullColor, darkColor, i);
                yield return 0;
            }
        }
        else
        {
            if (!cd)
            {
                while (slot.color != fullColor)
                {
                    i += Time.deltaTime * 8;
                    slot.color = Color.Lerp(darkColor, fullColor, i);
                    yield return 0;
                }
            }
        }
    }

    /// <summary>
    /// Moves an Animator float parameter from its current value to value over duration seconds. The
    /// final frame clamps, so the parameter ends exactly on value.
    /// </summary>
    public IEnumerator AnimatorLerp(float duration, Animator animator, string parameter, float value)
    {
        float init = animator.GetFloat(parameter);

        float i = 0;
        while (i < 1)
        {
            i += Time.deltaTime * (1 / duration);
            animator.SetFloat(parameter, Mathf.Lerp(init, value, i));
            yield return 0;
        }
    }

    /// <summary>
    /// Waits until the FSM reaches the player's or the enemy's animation-wait state, then until the
    /// player-side animation script reports no projectile, and only then sends MOVEMENT END.
    /// </summary>
    public IEnumerator MovementEnd(bool player)
    {
        if(player)
            while (battleManagerFSM.Fsm.ActiveStateName != "PlayerAnimationWait")
                yield return 0;
        else
            while (battleManagerFSM.Fsm.ActiveStateName != "EnemyAnimationWait")
                yield return 0;

        while (playerBattleMoveAnimScript.projectileExists)
            yield return 0;

        battleManagerFSM.Fsm.Event("MOVEMENT END");
    }

    /// <summary>
    /// Polls each frame until the enemy animation script clears antiSpam, then tells the FSM with
    /// ANTISPAM END.
    /// </summary>
    public IEnumerator AntiSpamEnd()
    {
        while (enemyBattleMoveAnimScript.antiSpam)
            yield return 0;

        battleManagerFSM.Fsm.Event("ANTISPAM END");
    }

    /// <summary>
    /// Both of these waits end by sending READY, one after the FSM reaches its no-animation state,
    /// the other after cardAppear turns false.
    /// </summary>
    public IEnumerator CoAnimationEnd()
    {
        while (battleManagerFSM.Fsm.ActiveStateName != "No Animations Running")
            yield return 0;

        battleManagerFSM.Fsm.Event("READY");
    }

    public IEnumerator CardAppearAnimationEnd()
    {
        while (cardAppear)
            yield return 0;

        battleManagerFSM.Fsm.Event("READY");
    }

    /// <summary>
    /// The three fade-outs share one pattern: show the black screen, lerp its color from whatever
    /// it currently is to opaque black, and load the named scene only once black is reached.
    /// </summary>
    public IEnumerator FadeOutBattleSelect(float time)
    {
        blackScreen.active = true;

        Image image = blackScreen.GetComponent<Image>();
        Color init = image.color;
        
        for (float i = Time.deltaTime * (1 / time); image.color != Color.black; i += Time.deltaTime * (1 / time))
        {
            image.color = Color.Lerp(init, Color.black, i);
            yield return 0;
        }

        // LoadScene replaces the current scene, so this coroutine and the others running on this
        // object stop here.
        SceneManager.LoadScene("BattleSelect");
    }

    IEnumerator FadeOutMainMenu(float time)
    {
        blackScreen.active = true;

        Image image = blackScreen.GetComponent<Image>();
        Color init = image.color;

        for (float i = Time.deltaTime * (1 / time); image.color != Color.black; i += Time.deltaTime * (1 / time))
        {
            image.color = Color.Lerp(init, Color.black, i);
            yield return 0;
        }

        SceneManager.LoadScene("MainMenu");
    }


    public IEnumerator FadeOutCredits(float time)
    {
        blackScreen.active = true;

        Image image = blackScreen.GetComponent<Image>();
        Color init = image.color;

        for (float i = Time.deltaTime * (1 / time); image.color != Color.black; i += Time.deltaTime * (1 / time))
        {
            image.color = Color.Lerp(init, Color.black, i);
            yield return 0;
        }

        SceneManager.LoadScene("Credits");
    }

    /// <summary>
    /// Counts the shown HP text from initNumber to endNumber over time seconds. For example, going
    /// from 100 to 40, at progress 0.5 Lerp gives 70 and the text reads "70 / maxHp".
    /// </summary>
    IEnumerator NumberLerp(float time, int initNumber, int endNumber, int maxHp, TMP_Text text)
    {
        int usedNumber = initNumber;

        for (float i = Time.deltaTime * (1 / time); usedNumber != endNumber; i += Time.deltaTime * (1 / time))
        {
            // The cast truncates toward zero, and negative values are shown as 0 so the display
            // never goes below zero.
            usedNumber = (int)Mathf.Lerp(initNumber, endNumber, i);
            if (usedNumber < 0) usedNumber = 0;
            text.text = usedNumber + " / " + maxHp;
            yield return 0;
        }
        // Writes endNumber once more after the loop so the final text is exact.
        usedNumber = endNumber;
        text.text = usedNumber + " / " + maxHp;
    }

    public void FlipCard(int sSlot)
    {
        StartCoroutine(StaticFunctions.FlipCard(specialSkillGO.transform.GetChild(sSlot).gameObject));
    }

    /// <summary>
    /// Creates a buff icon under one of four containers, chosen by side and by buff or debuff. It
    /// stores the state id and power on its BuffInfo, takes its sprite from the state database, and
    /// writes the duration on its first child.
    /// </summary>
    public IEnumerator AppearBuff(int buff, int duration, bool player, bool debuff, int power)
    {
        GameObject buffGO;
        if (player)
        {
            if (!debuff)
                buffGO = Instantiate(buffPrefab, playerBuffsUI.transform, false);
            else
                buffGO = Instantiate(buffPrefab, playerDebuffsUI.transform, false);
        }
        else
        {
            if (!debuff)
                buffGO = Instantiate(buffPrefab, enemyBuffsUI.transform, false);
            else
                buffGO = Instantiate(buffPrefab, enemyDebuffsUI.transform, false);
        }

        buffGO.GetComponent<BuffInfo>().buff = buff;
        buffGO.GetComponent<BuffInfo>().buffPower = power;

        Transform bT = buffGO.transform;
        bT.GetComponent<Image>().sprite = databaseScript.states[buff].stateImage;
        bT.GetChild(0).GetComponent<TMP_Text>().text = duration.ToString();

        // Pop-in: the icon grows from zero to 1.5 times its prefab scale, then shrinks back to
        // that scale, each step at rate 8 (about 0.125 s).
        Vector3 initScale = bT.localScale;
        Vector3 pressScale = initScale * 1.5f;
        bT.localScale = Vector3.zero;

        for (float i = Time.deltaTime * 8; bT.localScale != pressScale; i += Time.deltaTime * 8)
        {
            bT.localScale = Vector3.Lerp(Vector3.zero, pressScale, i);

            yield return 0;
        }

        for (float i = Time.deltaTime * 8; bT.localScale != initScale; i += Time.deltaTime * 8)
        {
            bT.localScale = Vector3.Lerp(pressScale, initScale, i);

            yield return 0;
        }
    }


    /// <summary>
    /// bT is the duration text of a buff icon. The hierarchy decides the side and kind: the
    /// great-grandparent's tag marks the player's side, and a grandparent at sibling index 1 marks
    /// a debuff container.
    /// </summary>
    public IEnumerator UpdateBuff(Transform bT, int duration)
    {
        Vector3 initScale = bT.localScale;
        Vector3 pressScale = initScale * 1.5f;
        // initScale was read before this line, so pressScale is 1.5 times the previous scale while
        // the grow step starts from Vector3.one.
        bT.localScale = Vector3.one;

        bool player = false, debuff = false;

        if (bT.parent.parent.parent.tag == "PlayerBuffs")
        {
            player = true;
        }

        if (bT.parent.parent.GetSiblingIndex() == 1)
        {
            debuff = true;
        }

        // The icon's sibling index is matched against childOrder to find its list entry, and that
        // entry's current effectPower is copied onto the icon's BuffInfo. If several entries
        // match, the last one wins; if none match, the power is left as it was.
        int buffOrder = bT.parent.GetSiblingIndex();

        if (player)
        {
            for(int i = 0; i < playerBuffs.Count; i++)
            {
                if(playerBuffs[i].debuff == debuff && playerBuffs[i].childOrder == buffOrder)
                {
                    bT.parent.GetComponent<BuffInfo>().buffPower = playerBuffs[i].effectPower;
                }
            }
        }
        else
        {
            for (int i = 0; i < enemyBuffs.Count; i++)
            {
                if (enemyBuffs[i].debuff == debuff && enemyBuffs[i].childOrder == buffOrder)
                {
                    bT.parent.GetComponent<BuffInfo>().buffPower = enemyBuffs[i].effectPower;
                }
            }
        }

        

        for (float i = Time.deltaTime * 8; bT.localScale != pressScale; i += Time.deltaTime * 8)
        {
            bT.localScale = Vector3.Lerp(Vector3.one, pressScale, i);

            yield return 0;
        }

        // The new duration number is swapped in at the peak of the pop, between the grow and the
        // shrink.
        bT.GetComponent<TMP_Text>().text = duration.ToString();

        for (float i = Time.deltaTime * 8; bT.localScale != initScale; i += Time.deltaTime * 8)
        {
            bT.localScale = Vector3.Lerp(pressScale, initScale, i);
            yield return 0;
        }

        yield return new WaitForSeconds(0.5f);

        // applyBuff is cleared only half a second after the animation ends.
        applyBuff = false;
    }

    /// <summary>
    /// Fades a buff icon and its duration text to transparent while scaling it up, then deactivates
    /// it. raycastTarget is turned off first so the fading icon no longer takes clicks.
    /// </summary>
    public IEnumerator RemoveBuffs(Transform buffT)
    {
        Image icon = buffT.GetComponent<Image>();
        Vector3 initScale = buffT.localScale;
        Vector3 pressScale = initScale * 1.5f;
        Color alpha = new Color(1f, 1f, 1f, 0f);
        Color initColor = icon.color;
        TMP_Text cooldown = buffT.GetChild(0).GetComponent<TMP_Text>();
        Color cdInitColor = cooldown.color;
        icon.raycastTarget = false;

        for (float i = Time.deltaTime * 6; icon.color != alpha; i += Time.deltaTime * 6)
        {
            icon.color = Color.Lerp(initColor, alpha, i);
            buffT.localScale = Vector3.Lerp(Vector3.one, pressScale, i);
            cooldown.color = Color.Lerp(cdInitColor, alpha, i);
            yield return 0;
        }

        buffT.gameObject.active = false;
    }

    /// <summary>
    /// Same pop as UpdateBuff on the duration text, then the same fade as RemoveBuffs on the parent
    /// icon. After that it drops the list entry at index buffOrder and destroys the icon.
    /// </summary>
    public IEnumerator UpdateBuffAndRemove(Transform bT, int duration, int buffOrder, bool player)
    {
        Vector3 initScale = bT.localScale;
        Vector3 pressScale = initScale * 1.5f;
        bT.localScale = Vector3.one;

        for (float i = Time.deltaTime * 8; bT.localScale != pressScale; i += Time.deltaTime * 8)
        {
            bT.localScale = Vector3.Lerp(Vector3.one, pressScale, i);

            yield return 0;
        }

        bT.GetComponent<TMP_Text>().text = duration.ToString();

        for (float i = Time.deltaTime * 8; bT.localScale != initScale; i += Time.deltaTime * 8)
        {
            bT.localScale = Vector3.Lerp(pressScale, initScale, i);

            yield return 0;
        }

        Transform parentT = bT.transform.parent.transform;

        Image icon = parentT.GetComponent<Image>();
        Color alpha = new Color(1f, 1f, 1f, 0f);
        Color initColor = icon.color;
        TMP_Text cooldown = parentT.GetChild(0).GetComponent<TMP_Text>();
        Color cdInitColor = cooldown.color;
        icon.raycastTarget = false;

        for (float i = Time.deltaTime * 6; icon.color != alpha; i += Time.deltaTime * 6)
        {
            icon.color = Color.Lerp(initColor, alpha, i);
            parentT.localScale = Vector3.Lerp(Vector3.one, pressScale, i);
            cooldown.color = Color.Lerp(cdInitColor, alpha, i);
            yield return 0;
        }

        if (player)
        {
            // buffOrder indexes the playerBuffs list itself and is not a childOrder. Every entry of
            // the same kind (buff or debuff) after the removed one's icon moves down by one, so the
            // remaining icons keep matching their UI sibling positions.
            if(playerBuffs[buffOrder].debuff == false)
            {
                for(int i = 0; i < playerBuffs.Count; i++)
                {
                    // The removed entry's own childOrder is not greater than itself, so it is left
                    // unchanged. For example, same-kind childOrders 0, 1, 2 with 1 removed leave 0
                    // and 1.
                    if(playerBuffs[i].debuff == false && playerBuffs[i].childOrder > playerBuffs[buffOrder].childOrder)
                    {
                        playerBuffs[i].childOrder -= 1;
                    }
                }
            }
            else
            {
                for (int i = 0; i < playerBuffs.Count; i++)
                {
                    if (playerBuffs[i].debuff == true && playerBuffs[i].childOrder > playerBuffs[buffOrder].childOrder)
                    {
                        playerBuffs[i].childOrder -= 1;
                    }
                }
            }

            // RemoveAt must come after the loops, because they read the removed entry's childOrder
            // through buffOrder.
            playerBuffs.RemoveAt(buffOrder);
        }
        else
        {
            if (enemyBuffs[buffOrder].debuff == false)
            {
                for (int i = 0; i < enemyBuffs.Count; i++)
                {
                    if (enemyBuffs[i].debuff == false && enemyBuffs[i].childOrder > enemyBuffs[buffOrder].childOrder)
                    {
                        enemyBuffs[i].childOrder -= 1;
                    }
                }
            }
            else
            {
                for (int i = 0; i < enemyBuffs.Count; i++)
                {
                    if (enemyBuffs[i].debuff == true && enemyBuffs[i].childOrder > enemyBuffs[buffOrder].childOrder)
                    {
                        enemyBuffs[i].childOrder -= 1;
                    }
                }
            }

            enemyBuffs.RemoveAt(buffOrder);
        }
        // DestroyImmediate takes the icon out of the hierarchy at once, so the siblings' indices
        // drop in the same frame and match the lowered childOrder values.
        DestroyImmediate(parentT.gameObject);

        yield return new WaitForSeconds(0.5f);

        applyBuff = false;
    }

    /// <summary>
    /// Turns clicking back on and calls EndarkCards with false.
    /// </summary>
    public void GetEvasion()
    {
        canClick = true;
        EndarkCards(false);
    }

    public void GetEvasionEnemy()
    {

    }

    public void RemoveEvasion()
    {

    }

    public void RemoveEvasionEnemy()
    {

    }

    /// <summary>
    /// Waits in sequence for both sides to be idle, both projectile flags to clear, and both target
    /// transforms to have no children, with a final recheck of enemy idle. Each earlier condition
    /// is not checked again once passed. Then it sends END EVENT.
    /// </summary>
    public IEnumerator ReadyToNextTurn()
    {
        while (!playerBattleMoveAnimScript.idle)
            yield return 0;

        while (!enemyBattleMoveAnimScript.idle)
            yield return 0;

        while (playerBattleMoveAnimScript.projectileExists)
            yield return 0;

        while (enemyBattleMoveAnimScript.projectileExists)
            yield return 0;

        // Leech projectiles are created as children of these targets, so these waits also cover
        // those particles until they are destroyed.
        while (playerTarget.transform.childCount != 0)
            yield return 0;

        while (enemyTarget.transform.childCount != 0)
            yield return 0;

        while (!enemyBattleMoveAnimScript.idle)
            yield return 0;

        battleManagerFSM.Fsm.Event("END EVENT");
    }

    /// <summary>
    /// Launches two leech particles with a random speed of 1.7–1.9 and an arc of -0.33–0.33 each.
    /// The leech parameter is used only by the HP recovery, which is applied after 0.33 s and does
    /// not wait for the particles to land.
    /// </summary>
    void LeechParticle(bool player, int leech)
    {
        for (int i = 0; i < 2; i++)
        {
            StartCoroutine(CastLeechParticle(player, Random.Range(1.7f, 1.9f), Random.Range(-0.33f, 0.33f), 0));
        }
        StartCoroutine(LeechRecover(player, leech));
    }

    public IEnumerator LeechRecover(bool player, int leech)
    {
        yield return new WaitForSeconds(0.33f);
        HPManualRecover(player, leech);
    }

    /// <summary>
    /// For the player the particle starts at the enemy target and flies to the player target;
    /// otherwise it flies the other way. The end position is read once, so later movement of the
    /// target is not followed.
    /// </summary>
    public IEnumerator CastLeechParticle(bool player, float speed, float arc, float delay)
    {
        GameObject projectile = null;
        Transform endT = null;
        Vector3 endPosition = Vector3.zero;

        if (delay != 0) yield return new WaitForSeconds(delay);

        if (player)
        {
            projectile = Instantiate(leechProjectile, enemyTarget.transform, false);
            endT = playerTarget.transform;
        }
        else
        {
            projectile = Instantiate(leechProjectile, playerTarget.transform, false);
            endT = enemyTarget.transform;
        }

        SpriteRenderer sP = projectile.GetComponent<SpriteRenderer>();
        ParticleSystem ps = projectile.transform.GetChild(0).GetComponent<ParticleSystem>();

        Vector3 startPos = projectile.transform.position;
        endPosition = endT.transform.position;

        // The flight ends when x is within 0.02 of the end. Because the loop is skipped when the
        // start is already that close, dist is never zero inside it.
        while (Mathf.Abs((projectile.transform.position - endPosition).x) >= 0.02f)
        {
            float x0 = startPos.x;
            float x1 = endPosition.x;
            float dist = x1 - x0;
            float nextX = Mathf.MoveTowards(projectile.transform.position.x, x1, speed * Time.deltaTime);
            float baseY = Mathf.Lerp(startPos.y, endPosition.y, (nextX - x0) / dist);
            // Parabolic offset that is zero at both ends and equals arc at the midpoint. For
            // example, with x0 = 0 and x1 = 2, at x = 1 it is arc × (1 × -1) / (-0.25 × 4) = arc.
            float arcHeight = arc * (nextX - x0) * (nextX - x1) / (-0.25f * dist * dist);
            Vector3 nextPos = new Vector3(nextX, baseY + arcHeight, projectile.transform.position.z);

            // The particle is turned to face its step direction before it moves.
            projectile.transform.rotation = LookAt2D(nextPos - projectile.transform.position);
            projectile.transform.position = nextPos;

            yield return 0;
        }

        Color initColor = ps.startColor;
        Color alpha = new Color(initColor.r, initColor.g, initColor.b, 0f);
        Color sPcolor = sP.color;

        float i = 0;
        while (i < 1)
        {
            // After landing, the particle start color and the sprite fade to transparent over half
            // a second, and the object is then destroyed.
            i += Time.deltaTime * 2;
            ps.startColor = Color.Lerp(initColor, alpha, i);
            sP.color = Color.Lerp(sPcolor, alpha, i);

            yield return 0;
        }

        Destroy(projectile);
    }

    /// <summary>
    /// Fills the buff window with the state's localized name, its duration and its icon. language 1
    /// gets the English strings and any other value the Spanish ones; a duration of 1 or less uses
    /// the singular, so 0 reads "0 turn".
    /// </summary>
    public void OpenBuffInfo(int buff, int power, int duration)
    {
        buffWindow.active = true;
        StartCoroutine(StaticFunctions.AppearWindow(buffWindow));

        buffWindow.transform.GetChild(1).gameObject.active = true;
        buffWindow.transform.GetChild(2).gameObject.active = true;

        buffWindow.transform.GetChild(0).GetComponent<TMP_Text>().text = databaseScript.states[buff].name[databaseScript.systemOptions.language];

        TMP_Text t = buffWindow.transform.GetChild(1).GetChild(0).GetComponent<TMP_Text>();

        if(databaseScript.systemOptions.language == 1)
        {
            if (duration > 1) t.text = duration + " turns";
            else t.text = duration + " turn";
        }
        else
        {
            if (duration > 1) t.text = duration + " turnos";
            else t.text = duration + " turno";
        }

        t = buffWindow.transform.GetChild(2).GetChild(0).GetComponent<TMP_Text>();

        buffWindow.transform.GetChild(2).GetComponent<Image>().sprite = databaseScript.states[buff].stateImage;

        Color red = new Color(1f, 0.25f, 0.25f, 1f);
        Color yellow = new Color(1f, 1f, 0.25f, 1f);
        Color green = new Color(0.15f, 1f, 0.15f, 1f);

        // Only the state ids 6, 3, 10 and 15 get a value line (a colored percent, an HP amount or
        // the dodge label); any other id clears the text.
        switch (buff)
        {
            case 6:
                t.color = yellow;
                t.text = "+" + power + "%";
                break;
            case 3:
                t.color = red;
                t.text = "-" + power + "%";
                break;
            case 10:
                t.color = green;
                t.text = power + " HP";
                break;
            case 15:
                t.color = Color.white;
                if(databaseScript.systemOptions.language == 1)
                {
                    t.text = "Dodge";
                }
                else
                {
                    t.text = "Esquivar";
                }
                break;
            default:
                t.color = Color.white;
                t.text = string.Empty;
                break;
        }
    }

    /// <summary>
    /// Hides the window's two info rows and the window itself through StaticFunctions.Disappear,
    /// all started in the same frame.
    /// </summary>
    public void CloseBuffWindow()
    {
        StartCoroutine(StaticFunctions.Disappear(buffWindow.transform.GetChild(1).transform));
        StartCoroutine(StaticFunctions.Disappear(buffWindow.transform.GetChild(2).transform));
        StartCoroutine(StaticFunctions.Disappear(buffWindow.transform));
    }

    public void ShowMessage(bool on, string message)
    {
        // The text is written even when hiding, so the next show reuses it unless it is replaced.
        infoMainText.text = message;
        if (on)
        {
            infoMain.active = true;
        }
        else
        {
            infoMain.active = false;
        }
    }

    /// <summary>
    /// Follows nested AnimatorOverrideController wrappers down to the first controller that is not
    /// an override and returns it.
    /// </summary>
    public RuntimeAnimatorController GetEffectiveController(Animator animator)
    {
        RuntimeAnimatorController rac = animator.runtimeAnimatorController;
        AnimatorOverrideController overrideController = rac as AnimatorOverrideController;
        while (overrideController != null)
        {
            rac = overrideController.runtimeAnimatorController;
            overrideController = rac as AnimatorOverrideController;
        }
        return rac;
    }

    /// <summary>
    /// Draws from min up to max, excluding max, until it finds a value not in list. The range must
    /// hold at least one value that is not in list, or the loop never ends.
    /// </summary>
    public int UniqueRandomInt(int min, int max, List<int> list)
    {
        int random = Random.Range(min, max);

        while (list.Contains(random))
        {
            random = Random.Range(min, max);
        }

        return random;
    }

    /// <summary>
    /// Builds a new Buffs from each entry's six fields instead of adding the same entry objects to
    /// the new list.
    /// </summary>
    public List<Buffs> CloneBuffList(List<Buffs> list)
    {
        List<Buffs> newList = new List<Buffs>();

        for (int i = 0; i < list.Count; i++)
        {
            newList.Add(new Buffs(list[i].duration, list[i].effectPower, list[i].effectPowerX, list[i].buff, list[i].debuff, list[i].childOrder));
        }

        return newList;
    }

    public List<int> CloneIntList(List<int> list)
    {
        List<int> newList = new List<int>();

        for (int i = 0; i < list.Count; i++)
        {
            newList.Add(list[i]);
        }

        return newList;
    }

    /// <summary>
    /// Sets touch only when exactly one finger lifts this frame; nothing here clears it.
    /// </summary>
    public void Touch()
    {
        if(Input.touchCount == 1)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                touch = true;
            }
        }
    }

    /// <summary>
    /// Turns a 2D direction into a z rotation. For example, (0, 1) gives 90 degrees and (-1, 0)
    /// gives 180.
    /// </summary>
    public Quaternion LookAt2D(Vector2 forward)
    {
        return Quaternion.Euler(0, 0, Mathf.Atan2(forward.y, forward.x) * Mathf.Rad2Deg);
    }

    /// <summary>
    /// Toggles the exit window; the appear animation runs only when the window opens.
    /// </summary>
    public void OpenExitWindow()
    {
        if (!exitWindow.active)
        {
            exitWindow.active = true;
            StartCoroutine(StaticFunctions.AppearPaused(exitWindow));
        }
        else
        {
            exitWindow.active = false;
        }
    }

    /// <summary>
    /// When noNewGame is false, this returns to the main menu. Otherwise, if the character at index
    /// 1 has skill 50 in equipped slot 5, it is swapped back to normalSskill before fading to
    /// battle select.
    /// </summary>
    public void ReloadLevel()
    {
        if (!betweenScenes.noNewGame)
            StartCoroutine(FadeOutMainMenu(1f));
        else
        {
            if (databaseScript.gameCharacters[1].equippedSkills[5].equippedSkill == 50)
            {
                databaseScript.gameCharacters[1].equippedSkills[5].equippedSkill = normalSskill;
            }
            StartCoroutine(FadeOutBattleSelect(1f));
        }
    }

    /// <summary>
    /// The first child's active state is the mute marker. Muting sets the mixer to -80 dB, the
    /// lowest level a Unity mixer allows, and unmuting sets it to 0 dB. Unlike the sound-effect
    /// toggle, this one changes no sprite.
    /// </summary>
    public void MuteBGM()
    {
        if (bgm.transform.GetChild(0).gameObject.active)
        {
            bgm.transform.GetChild(0).gameObject.active = false;
            betweenScenes.BGMmixer.SetFloat("musicVolume", 0f);
            betweenScenes.bgmMuted = false;
        }
        else
        {
            bgm.transform.GetChild(0).gameObject.active = true;
            betweenScenes.BGMmixer.SetFloat("musicVolume", -80f);
            betweenScenes.bgmMuted = true;
        }
    }

    public void MuteSE()
    {
        if (se.transform.GetChild(0).gameObject.active)
        {
            se.transform.GetChild(0).gameObject.active = false;
            betweenScenes.SEmixer.SetFloat("sfxVolume", 0f);
            se.GetComponent<Image>().sprite = se.GetComponent<SoundOff>().sound;
            betweenScenes.seMuted = false;
        }
        else
        {
            se.transform.GetChild(0).gameObject.active = true;
            betweenScenes.SEmixer.SetFloat("sfxVolume", -80f);
            se.GetComponent<Image>().sprite = se.GetComponent<SoundOff>().muteSound;
            betweenScenes.seMuted = true;
        }
    }

    /// <summary>
    /// Applies a given mute state to the sound-effect marker, mixer and sprite without writing
    /// seMuted, unlike MuteSE.
    /// </summary>
    public void xMuteSE(bool muted)
    {
        if(muted == false)
        {
            se.transform.GetChild(0).gameObject.active = false;
            betweenScenes.SEmixer.SetFloat("sfxVolume", 0f);
            se.GetComponent<Image>().sprite = se.GetComponent<SoundOff>().sound;
        }
        else
        {
            se.transform.GetChild(0).gameObject.active = true;
            betweenScenes.SEmixer.SetFloat("sfxVolume", -80f);
            se.GetComponent<Image>().sprite = se.GetComponent<SoundOff>().muteSound;
        }
    }
}
