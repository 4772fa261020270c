/*
 * Drives one special-skill control in battle. While enabled, the cursor variant pulses the
 * brightness of the player model's weapon, armor and head and bobs itself up and down; the board
 * variant instead fades its selector image in and out. Pressing shrinks the control to 80%.
 * Releasing restores its scale and fires the skill, which copies its stats to the player's
 * movement script, triggers an effect-specific animation, greys its slot with the cooldown shown,
 * and deactivates this object. The database and the loader are found by tag on wake, so both must
 * exist by then.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;
using System.Collections.Generic;

public class SpecialSkillData : MonoBehaviour {

    GameDatabase dB;
    BattleLoader bL;

    /// <summary>
    /// Child index of this skill's slot under the loader's special-skill object; it is also the
    /// card index passed to FlipCard.
    /// </summary>
    public int specialSkillSlot;
    /// <summary>
    /// Index into the database skill list, used to fetch the projectile.
    /// </summary>
    public int skillId;
    public int duration;
    /// <summary>
    /// Shown as text on the slot after use.
    /// </summary>
    public int cooldown;
    public int mainPower;
    public int effectPower;
    /// <summary>
    /// Selects the branch in UseSpecialSkill: only 6, 10, 12 and 15 have cases, and any other value
    /// only copies stats.
    /// </summary>
    public int effectState;
    /// <summary>
    /// Chooses which idle coroutines OnEnable starts and whether OnDisable resets brightness.
    /// </summary>
    public bool isBoard;

    Vector3 pressScale;
    Vector3 initScale;
    Vector3 initPos;
    Vector3 endPos;
    Image selector;

    void Awake()
    {
        dB = GameObject.FindWithTag("Database").GetComponent<GameDatabase>();
        bL = GameObject.FindWithTag("Loader").GetComponent<BattleLoader>();
        initScale = transform.localScale;
        // Scale while the control is held down: 80% of the resting scale captured on wake.
        pressScale = transform.localScale * 0.8f;
        initPos = transform.localPosition;
        // Target of the cursor bob: the same X and Z at local Y 4.1.
        endPos = new Vector3(transform.localPosition.x, 4.1f, transform.localPosition.z);
        selector = GetComponent<Image>();
    }

    void OnEnable()
    {
        if(!isBoard)
        {
            // Path to the model root is the player battler's first child's first child; both the
            // pulse and its reset expect this transform.
            StartCoroutine(Parpadeo(bL.playerBattler.transform.GetChild(0).GetChild(0).transform));
            StartCoroutine(CursorIdle());
        }
        else
        {
            StartCoroutine(BoardIdle());
        }
    }

    void OnDisable()
    {
        if(!isBoard)
        {
            // Deactivating the object stops its coroutines mid-fade, so brightness is set back to
            // 1 here.
            ResetParpadeo(bL.playerBattler.transform.GetChild(0).GetChild(0).transform);
        }
    }

    void OnMouseDown()
    {
        transform.localScale = pressScale;
    }

    void OnMouseUp()
    {
        transform.localScale = initScale;
        UseSpecialSkill();
    }

    /// <summary>
    /// These public wrappers let UI events trigger the same press and release handling as mouse
    /// clicks on a collider.
    /// </summary>
    public void MouseDown()
    {
        OnMouseDown();
    }

    public void MouseUp()
    {
        OnMouseUp();
    }

    public void UseSpecialSkill()
    {
        // Stats are copied before the switch, so any call made in a case already sees this skill's
        // values on the player's movement script.
        bL.playerBattleMoveAnimScript.mainPower = mainPower;
        bL.playerBattleMoveAnimScript.effectPower = effectPower;
        bL.playerBattleMoveAnimScript.duration = duration;
        bL.playerBattleMoveAnimScript.effectState = effectState;
        bL.playerBattleMoveAnimScript.projectile = dB.skills[skillId].projectile;

        // Cases 10, 12 and 15 block clicks, darken and stop the cards before their trigger; case 6
        // triggers the buff animation and applies the buff.
        switch (effectState)
        {
            case 10: //Hide Selector | HIGH END RED POTION
                bL.specialSkillGO.transform.GetChild(0).GetComponent<TutoHighlight>().Disable();
                bL.canClick = false;
                bL.EndarkCards(true);
                bL.StopCards();
                bL.playerAnimator.SetTrigger("UseItem");
                break;
            case 12: //Hide Selector | HIGH END BLUE POTION
                bL.canClick = false;
                bL.EndarkCards(true);
                bL.StopCards();
                bL.playerAnimator.SetTrigger("Concentration");
                break;
            case 15: //Hide Selector | WEAK EVADE
                bL.canClick = false;
                bL.EndarkCards(true);
                bL.StopCards();
                bL.playerAnimator.SetTrigger("Concentration");
                break;
            case 6: //Buffs (Attack and Defense)
                bL.playerAnimator.SetTrigger("Buff");
                bL.playerBattleMoveAnimScript.ApplyBuff();
                break;
            default:
                break;
        }
        
        // The slot is greyed to 35% brightness, its second child shows the cooldown, and its first
        // child is hidden; then the info panel, the board's third child and this object are
        // deactivated.
        bL.FlipCard(specialSkillSlot);
        bL.specialSkillGO.transform.GetChild(specialSkillSlot).GetComponent<Image>().color = new Color(0.35f, 0.35f, 0.35f, 1);
        bL.specialSkillGO.transform.GetChild(specialSkillSlot).transform.GetChild(1).gameObject.active = true;
        bL.specialSkillGO.transform.GetChild(specialSkillSlot).transform.GetChild(1).GetComponent<TMP_Text>().text = cooldown.ToString();
        bL.specialSkillGO.transform.GetChild(specialSkillSlot).transform.GetChild(0).gameObject.active = false;
        bL.infoMain.active = false;
        bL.tablero.transform.GetChild(2).gameObject.active = false;
        // Deactivating this object fires OnDisable, which resets the brightness pulse for the
        // cursor variant.
        gameObject.active = false;
    }

    IEnumerator Parpadeo(Transform t)
    {
        //////////SUBIDA DE DATOS////////////////
        float i = 0.0f;
        // _Brightness goes from 1 up to this value and back down, on each material of children
        // tagged as weapon or armor and on child 16, the head.
        float endBrightness = 3;
        while (i < 1.0f)
        {
            // At speed 3, each half takes about 1/3 s; at 60 fps, i grows about 0.05 per frame.
            // Lerp clamps i once it passes 1.
            i += Time.deltaTime * 3;
            for (int j = 0; j < t.childCount; j++)
            {
                if (t.GetChild(j).tag == bL.weaponTag || t.GetChild(j).tag == bL.armorTag)
                {
                    // Renderer.materials returns this renderer's own instances, so only this
                    // model's copies change.
                    for (int k = 0; k < t.GetChild(j).gameObject.GetComponent<Renderer>().materials.GetLength(0); k++)
                    {
                        t.GetChild(j).gameObject.GetComponent<Renderer>().materials[k].SetFloat("_Brightness", Mathf.Lerp(1, endBrightness, i));
                    }
                }
            }
            //Head
            t.GetChild(16).gameObject.GetComponent<Renderer>().material.SetFloat("_Brightness", Mathf.Lerp(1, endBrightness, i));
            yield return 0;
        }
        i = 0.0f;

        ///////////BAJADA DE DATOS//////////////////
        while (i < 1.0f)
        {
            i += Time.deltaTime * 3;
            for (int j = 0; j < t.childCount; j++)
            {
                if (t.GetChild(j).tag == bL.weaponTag || t.GetChild(j).tag == bL.armorTag)
                {
                    for (int k = 0; k < t.GetChild(j).gameObject.GetComponent<Renderer>().materials.GetLength(0); k++)
                    {
                        t.GetChild(j).gameObject.GetComponent<Renderer>().materials[k].SetFloat("_Brightness", Mathf.Lerp(endBrightness, 1, i));
                    }
                }

            }
            //Head
            t.GetChild(16).gameObject.GetComponent<Renderer>().material.SetFloat("_Brightness", Mathf.Lerp(endBrightness, 1, i));
            yield return 0;
        }
        // Restarts as a new coroutine, so the pulse never ends while the object stays active.
        StartCoroutine(Parpadeo(t));
    }

    /// <summary>
    /// Sets the same weapon, armor and head materials back to brightness 1.
    /// </summary>
    void ResetParpadeo(Transform t)
    {
        for (int j = 0; j < t.childCount; j++)
        {
            if (t.GetChild(j).tag == bL.weaponTag || t.GetChild(j).tag == bL.armorTag)
            {
                for (int k = 0; k < t.GetChild(j).gameObject.GetComponent<Renderer>().materials.GetLength(0); k++)
                {
                    t.GetChild(j).gameObject.GetComponent<Renderer>().materials[k].SetFloat("_Brightness", 1);
                }
            }

        }
        //Head
        t.GetChild(16).gameObject.GetComponent<Renderer>().material.SetFloat("_Brightness", 1);
    }

    IEnumerator CursorIdle()
    {
        float i = 0.0f;
        // Vector3.Lerp clamps i at 1, so the position lands exactly on endPos and this exact
        // comparison ends the loop.
        while (this.transform.localPosition != endPos)
        {
            // At 2.75 per second, each leg of the bob lasts about 0.36 s.
            i += Time.deltaTime * 2.75f;
            this.transform.localPosition = Vector3.Lerp(initPos, endPos, i);
            yield return 0;
        }

        i = 0.0f;

        while (this.transform.localPosition != initPos)
        {
            i += Time.deltaTime * 2.75f;
            this.transform.localPosition = Vector3.Lerp(endPos, initPos, i);
            yield return 0;
        }

        StartCoroutine(CursorIdle());
    }

    IEnumerator BoardIdle()
    {
        // The selector stays white while its alpha fades between 0 and 0.2.
        Color colorOne = new Color(1, 1, 1, 0);
        Color colorTwo = new Color(1, 1, 1, 0.2f);
        float i = 0.0f;
        // Color.Lerp clamps as well, so the color eventually equals colorTwo exactly and the loop
        // exits.
        while (selector.color != colorTwo)
        {
            i += Time.deltaTime * 2.75f;
            selector.color = Color.Lerp(colorOne, colorTwo, i);
            yield return 0;
        }
        i = 0.0f;
        while (selector.color != colorOne)
        {
            i += Time.deltaTime * 2.75f;
            selector.color = Color.Lerp(colorTwo, colorOne, i);
            yield return 0;
        }
        // Starts the next fade cycle as a new coroutine.
        StartCoroutine(BoardIdle());
    }
}
