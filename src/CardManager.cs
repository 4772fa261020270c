/*
 * Controls one battle card: its idle blink, its click handling and its flip animations. It reads
 * shared battle state from the BattleLoader held in a PlayMaker global, and writes the clicked
 * card number and skill into the battle FSM's CurrentCard and ClickedSkill ints. A click either
 * briefly reveals the card (ShowCard), swaps its skill (ChangeCard), or flips it to play its
 * skill, which sends CLICK to the FSM mid-flip. ShowCard and ChangeCard set resetRunning, call
 * StopCards and wait until ResetScale on this card clears it.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine.UI;

public class CardManager : MonoBehaviour
{
    BattleLoader initScript;
    Image cardImage;
    public Vector3 initialScale = new Vector3(0,0,0);
    public Vector3 blinkScale = new Vector3(0, 0, 0);
    public int skill; //Guarda el número de la habilidad seleccionada
    public int skillClick; //Se encarga de sincronizar los números de las habilidades equipadas con las habilidades disponibles
    public int thisCard;
    public FsmInt currentCard;
    public FsmInt currentSkill;
    public bool flipped;
    public bool discarded;
    public float time; //Control de tiempo
    public bool reset;
    public bool stopBlink;
    public float moveSpeed = 1.5f;
    public bool empowered;
    public int empoweredEffect;
    public int newCard;
    /// <summary>
    /// True while ShowCard or ChangeCard waits for ResetScale to return this card to rest scale.
    /// </summary>
    bool resetRunning;

    private void Start()
    {
        initScript = (BattleLoader)FsmVariables.GlobalVariables.FindFsmObject("BattleLoader").Value;
        cardImage = GetComponent<Image>();
        currentCard = initScript.battleManagerFSM.FsmVariables.FindFsmInt("CurrentCard");
        currentSkill = initScript.battleManagerFSM.FsmVariables.FindFsmInt("ClickedSkill");
        initialScale = transform.localScale;
        blinkScale = new Vector3(transform.localScale.x * 1.1f, transform.localScale.y * 1.1f, transform.localScale.z);

        // Card number = index within the row + 4 × row index; e.g. indices 2 in row 1 give 6. A
        // row index above 3 leaves thisCard unchanged.
        switch (transform.parent.parent.GetSiblingIndex()) { //Asigna el número de la carta
            case 0:
                thisCard = transform.parent.GetSiblingIndex();
                break;

            case 1:
                thisCard = transform.parent.GetSiblingIndex()+4;
                break;

            case 2:
                thisCard = transform.parent.GetSiblingIndex() + 8;
                break;

            case 3:
                thisCard = transform.parent.GetSiblingIndex() + 12;
                break;

            default:
                break;
        }
    }

    public void Update()
    {
        // The blink phase follows this card's own time, which counts only while startTime is set
        // and is held at 0 while reset is true.
        if (!flipped && !stopBlink)
        {
            transform.localScale = Vector3.Lerp(initialScale, blinkScale, Mathf.PingPong(time * moveSpeed, 1));
        }

        if (reset) {
            time = 0;
        }
        else
        {
            if (initScript.startTime)
            {
                time += Time.deltaTime; //Tiempo de la jugada
            }
        }
    }

    public void OnClick () //Se llama al clickar una carta
    {
        // A click counts only in the Player Turn state, while clicks are allowed, on an unflipped
        // card that is still blinking.
        if (!stopBlink && initScript.canClick && !flipped && initScript.battleManagerFSM.Fsm.ActiveStateName == "Player Turn")
        {
            // An active child 0 makes the click reveal the card briefly, an active child 1 makes
            // it swap the skill; with neither, the card is played.
            if (transform.GetChild(0).gameObject.active)
            {
                StartCoroutine(ShowCard(0.1f, 0.75f));
            }

            else if (transform.GetChild(1).gameObject.active)
            {
                StartCoroutine(ChangeCard(0.1f, 0.75f));
            }
            else if (!initScript.isTutorial)
            {
                if (initScript.secondChanceWindow)
                {
                    initScript.secondChanceWindow.active = false;
                }
                initScript.infoMain.active = false;

                skillClick = initScript.skillCombo[skill]; //Convierte el número de la carta al equivalente de la tabla de skills de los personajes

                // canClick is cleared at once so no other card starts. CurrentCard and
                // ClickedSkill are written after StartCoroutine but still before CLICK, which is
                // sent only after the coroutine's first yield.
                initScript.canClick = false;
                flipped = !flipped;
                initScript.PlayVoltearCarta();
                StartCoroutine(ClickCard(0.1f, true));
                currentCard.Value = thisCard;
                currentSkill.Value = skill;
            }
            else
            {
                // The tutorial path leaves the info and second-chance windows alone and sets
                // flipped to true instead of toggling it.
                initScript.PlayVoltearCarta();
                skillClick = initScript.skillCombo[skill];
                initScript.canClick = false;
                flipped = true;
                StartCoroutine(ClickCard(0.1f, true));
                currentCard.Value = thisCard;
                currentSkill.Value = skill;
            }
        }
    }

    public IEnumerator DiscardAnimation(float time) //Animación de descarte de carta
    {
        // Shows the back and shrinks to half scale (i × 0.5 tops out at 0.5) while sliding one
        // unit down. It then snaps to zero scale at the start position and grows back.
        cardImage.sprite = initScript.databaseScript.dorsoCarta;
        Vector3 initialScale = transform.localScale;
        Vector3 endScale = new Vector3(0, 0, 0);
        Vector3 initialPos = transform.position;
        Vector3 endPos = new Vector3(transform.position.x, transform.position.y-1, transform.position.z);
        Transform thisTransform = transform;
        float i = 0;
        float rate = 1 / time;

        while (i<1)
        {
            i += Time.deltaTime * rate;
            thisTransform.localScale = Vector3.Lerp(initialScale, endScale, i*0.5f);
            transform.position = Vector3.Lerp(initialPos, endPos, i);
            yield return 0;
        }

        transform.localScale = endScale;
        transform.position = initialPos;
        i = 0;
        rate = 1 / time;

        while (i<1)
        {
            i += Time.deltaTime * rate;
            // Lerping from the current scale with a rising i eases out and lands on initialScale
            // when i reaches 1.
            thisTransform.localScale = Vector3.Lerp(transform.localScale, initialScale, i);
            yield return 0;
        }
    }

    public IEnumerator ClickCard(float time, bool flip) { //Animación de clickar la carta
        Vector3 unflippedScale = new Vector3(initialScale.x*1.1f, initialScale.y * 1.1f, initialScale.z * 1.1f);
        // A third of the width and 1.2 times the height gives the edge-on look at mid-flip.
        Vector3 endScale = new Vector3(transform.localScale.x / 3, transform.localScale.y*1.2f, transform.localScale.z);
        Transform thisTransform = transform;
        float i = 0;
        float rate = 1/time;

        while (i<1)
        {
                i += Time.deltaTime * rate;
                thisTransform.localScale = Vector3.Lerp(thisTransform.localScale, endScale, i);
                yield return 0;
        }

        // With flip true, CLICK reaches the FSM at the narrowest point and the card opens to 1.1
        // times rest scale; otherwise it turns to its back at rest scale.
        if (flip)
        {
            initScript.battleManagerFSM.Fsm.Event("CLICK");
        }
        else
        {
            cardImage.sprite = initScript.databaseScript.dorsoCarta;
            unflippedScale = initialScale;
        }


        i = 0;
        rate = 1 / time;

        while (i<1)
        {
            i += Time.deltaTime * rate;
            thisTransform.localScale = Vector3.Lerp(transform.localScale, unflippedScale, i);
            yield return 0;
        }

        transform.localScale = unflippedScale;
    }


    public IEnumerator ResetScale(float time) { //Se llama cuando hay que resetear la carta a la posición original
        Vector3 currentScale = transform.localScale;
        // Stopping the blink first keeps Update from fighting this ease back to initialScale.
        stopBlink = true;
        float i = 0;
        float rate = 1 / time;

        while (transform.localScale != initialScale)
        {
            i += Time.deltaTime * rate;
            transform.localScale = Vector3.Lerp(currentScale, initialScale, i);
            yield return 0;
        }

        // reset holds time at 0 in Update, and clearing resetRunning releases a waiting ShowCard
        // or ChangeCard.
        reset = true;
        resetRunning = false;


    }

    public void ResumeBlink() { //Se activa cuando hay que reactivar la señal
        stopBlink = false;
        // With reset cleared, time counts again from 0, so the blink restarts at rest scale.
        reset = false;
    }

    public IEnumerator ShowCard(float time, float showTime) {
        // The flip runs between the rest scale and edge-on, whatever the blink's scale now.
        Vector3 endScale = new Vector3(0.1f, initialScale.y, initialScale.z);
        // Clicks are locked, every other card darkened and the cards stopped; the flip waits for
        // this card's ResetScale.
        initScript.RevealCardClick(initScript.activeSpecialSkill);
        initScript.EndarkExceptCards(true, thisCard);
        initScript.canClick = false;
        resetRunning = true;
        initScript.StopCards();

        while (resetRunning)
        {
            yield return 0;
        }

        float i = 0;
        float rate = 1 / time;

        while (transform.localScale != endScale)
        {
            i += Time.deltaTime * rate;
            transform.localScale = Vector3.Lerp(initialScale, endScale, i);
            yield return 0;
        }

        // The face shown is the skill in this card's equipped slot for game character 1.
        cardImage.sprite = initScript.databaseScript.skills[initScript.databaseScript.gameCharacters[1].equippedSkills[skill].equippedSkill].skillImage;

        i = 0;

        while (transform.localScale != initialScale)
        {
            i += Time.deltaTime * rate;
            transform.localScale = Vector3.Lerp(endScale, initialScale, i);
            yield return 0;
        }
        // A showTime of 0 skips the pause and flips straight back.
        if (showTime != 0)
        {
            yield return new WaitForSeconds(showTime);
        }
        i = 0;

        while (transform.localScale != endScale)
        {
            i += Time.deltaTime * rate;
            transform.localScale = Vector3.Lerp(initialScale, endScale, i);
            yield return 0;
        }

        cardImage.sprite = initScript.databaseScript.dorsoCarta;

        i = 0;

        while (transform.localScale != initialScale)
        {
            i += Time.deltaTime * rate;
            transform.localScale = Vector3.Lerp(endScale, initialScale, i);
            yield return 0;
        }

        // Restores clicks, the blink and the normal brightness once the card shows its back again.
        initScript.canClick = true;
        initScript.EnableCardBlink();
        initScript.EndarkCards(false);
    }

    public IEnumerator ChangeCard(float time, float showTime)
    {
        
        Vector3 flippedScale = new Vector3(0.1f, initialScale.y, initialScale.z);
        initScript.SecondChanceCooldown(initScript.activeSpecialSkill);
        
        // Child 1 of every other card is passed to SmoothDisappear, leaving this card's overlay
        // for the flip below.
        for (int a = 0; a < initScript.cartas.GetLength(0); a++)
        {
            if (a != thisCard)
            {
                StartCoroutine(StaticFunctions.SmoothDisappear(initScript.cartas[a].transform.GetChild(1).transform));
            }
        }
        
        initScript.canClick = false;
        initScript.StopCards();
        resetRunning = true;
        initScript.StopCards();

        while (resetRunning)
        {
            yield return 0;
        }
        // An extra half-second pause follows the reset before the flip.
        yield return new WaitForSeconds(0.5f);

        float i = 0;

        // At 12 per second each half-flip takes about 0.08 s.
        while (i < 1)
        {
            i += Time.deltaTime * 12;
            transform.localScale = Vector3.Lerp(initialScale, flippedScale, i);
            yield return 0;
        }

        // At edge-on the overlay is hidden and skill becomes newCard, so the next play of this
        // card uses the new skill.
        transform.GetChild(1).gameObject.active = false;
        skill = newCard;
        i = 0;


        while (i < 1)
        {
            i += Time.deltaTime * 12;
            transform.localScale = Vector3.Lerp(flippedScale, initialScale, i);
            yield return 0;
        }

        // Unlike ShowCard, the card brightness is not reset here.
        initScript.canClick = true;
        initScript.EnableCardBlink();
    }
}
