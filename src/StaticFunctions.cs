using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Coroutines for UI tweens. Each one advances i by a rate per second. Lerp clamps i to 1, so every
/// loop ends exactly on its target, and each `while (x != target)` loop ends once i reaches 1.
/// </summary>
public static class StaticFunctions
{
    /// <summary>
    /// Starts the window at 110% of its current scale and shrinks it back in about 0.1 s. For
    /// example, scale 1 starts at 1.1.
    /// </summary>
    public static IEnumerator AppearWindow(GameObject window)
    {
        //GetComponent is a Function Costly on a loop, we can not use it constantly. We store it in one Transform and use it always instead
        Transform t = window.transform;
        //We store the initial scale of the window for use it later
        Vector3 initScale = t.localScale;
        //This is for the little "press" that the GJ do with each new window open
        Vector3 pressScale = initScale * 0.1f;
        //And here is the Scale where the Window go at the start
        Vector3 startScale = initScale + pressScale;
        //Once all set up, we proceed to change the scale
        t.localScale = startScale;
        //This is the i who wil allow the Smooth Effect
        float i = 0f;

        //This couroutine is who Lerp the first "press"
        while (t.localScale != initScale)
        {
            //We add i something that depends in the time and the scale generosity
            i += (Time.deltaTime * 10f);
            //Here go the magic, we Lerp the start and end point using "i" to generate the movement, that it has been previously cutted
            t.localScale = Vector3.Lerp(startScale, initScale, i);
            yield return null;
        }
    }


    /// <summary>
    /// Adds a fixed 0.1 to i each frame instead of using Time.deltaTime. That way it still plays
    /// while Time.timeScale is 0 (deltaTime is then 0), and it always takes 10 frames.
    /// </summary>
    public static IEnumerator AppearPaused(GameObject window)
    {
        //GetComponent is a Function Costly on a loop, we can not use it constantly. We store it in one Transform and use it always instead
        Transform t = window.transform;
        //We store the initial scale of the window for use it later
        Vector3 initScale = t.localScale;
        //This is for the little "press" that the GJ do with each new window open
        Vector3 pressScale = initScale * 0.1f;
        //And here is the Scale where the Window go at the start
        Vector3 startScale = initScale + pressScale;
        //Once all set up, we proceed to change the scale
        t.localScale = startScale;
        //This is the i who wil allow the Smooth Effect
        float i = 0f;

        //This couroutine is who Lerp the first "press"
        while (t.localScale != initScale)
        {
            //We add i something that depends in the time and the scale generosity
            i += (0.1f);
            //Here go the magic, we Lerp the start and end point using "i" to generate the movement, that it has been previously cutted
            t.localScale = Vector3.Lerp(startScale, initScale, i);
            yield return null;
        }
    }

    /// <summary>
    /// Same as AppearWindow but starts at 150%. The loop is bounded by i, and the last pass clamps
    /// to initScale.
    /// </summary>
    public static IEnumerator AppearWindowExtra(GameObject window)
    {
        //GetComponent is a Function Costly on a loop, we can not use it constantly. We store it in one Transform and use it always instead
        Transform t = window.transform;
        //We store the initial scale of the window for use it later
        Vector3 initScale = t.localScale;
        //This is for the little "press" that the GJ do with each new window open
        Vector3 pressScale = initScale * 0.5f;
        //And here is the Scale where the Window go at the start
        Vector3 startScale = initScale + pressScale;
        //Once all set up, we proceed to change the scale
        t.localScale = startScale;
        //This is the i who wil allow the Smooth Effect
        float i = 0f;

        //This couroutine is who Lerp the first "press"
        while (i < 1)
        {
            //We add i something that depends in the time and the scale generosity
            i += (Time.deltaTime * 10f);
            //Here go the magic, we Lerp the start and end point using "i" to generate the movement, that it has been previously cutted
            t.localScale = Vector3.Lerp(startScale, initScale, i);
            yield return null;
        }
    }

    /// <summary>
    /// Needs a CardManager on the window.
    /// </summary>
    public static IEnumerator AppearWindowExtraCard(GameObject window)
    {
        //GetComponent is a Function Costly on a loop, we can not use it constantly. We store it in one Transform and use it always instead
        Transform t = window.transform;
        //We store the initial scale of the window for use it later
        Vector3 initScale = t.localScale;
        //This is for the little "press" that the GJ do with each new window open
        Vector3 pressScale = initScale * 0.5f;
        //And here is the Scale where the Window go at the start
        Vector3 startScale = initScale + pressScale;
        //Once all set up, we proceed to change the scale
        t.localScale = startScale;
        //This is the i who wil allow the Smooth Effect
        float i = 0f;

        //This couroutine is who Lerp the first "press"
        while (i < 1)
        {
            //We add i something that depends in the time and the scale generosity
            i += (Time.deltaTime * 10f);
            //Here go the magic, we Lerp the start and end point using "i" to generate the movement, that it has been previously cutted
            t.localScale = Vector3.Lerp(startScale, initScale, i);
            yield return null;
        }
        // moveSpeed is only set after the scale has settled.
        window.GetComponent<CardManager>().moveSpeed = 3f;
    }

    /// <summary>
    /// Starts at 150% and settles in about 1/12 s.
    /// </summary>
    public static IEnumerator AppearWindowAnimHack(GameObject window)
    {
        //GetComponent is a Function Costly on a loop, we can not use it constantly. We store it in one Transform and use it always instead
        Transform t = window.transform;
        //We store the initial scale of the window for use it later
        Vector3 initScale = t.localScale;
        //This is for the little "press" that the GJ do with each new window open
        Vector3 pressScale = initScale * 0.5f;
        //And here is the Scale where the Window go at the start
        Vector3 startScale = initScale + pressScale;
        //Once all set up, we proceed to change the scale
        t.localScale = startScale;
        //This is the i who wil allow the Smooth Effect
        float i = 0f;

        //This couroutine is who Lerp the first "press"
        while (t.localScale != initScale)
        {
            //We add i something that depends in the time and the scale generosity
            i += (Time.deltaTime * 12f);
            //Here go the magic, we Lerp the start and end point using "i" to generate the movement, that it has been previously cutted
            t.localScale = Vector3.Lerp(startScale, initScale, i);
            yield return null;
        }
        // Forces unit scale no matter what the starting scale was.
        t.localScale = Vector3.one;
    }

    /// <summary>
    /// Counts the text from initNumber to endNumber over `time` seconds. If the two are equal, the
    /// loop is skipped and only the final write runs.
    /// </summary>
    public static IEnumerator NumberLerp(float time,int initNumber, int endNumber, TMP_Text text)
    {
        int usedNumber = initNumber;
        float i = 0f;
        // A time of 0 gives an infinite rate. Lerp then clamps to endNumber on the first frame.
        float rate = 1f / time;

        while(usedNumber!=endNumber)
        {
            i += Time.deltaTime * rate;
            // The cast truncates toward zero. Counting 0 to 10, i = 0.95 shows 9, and 10 only
            // appears when i reaches 1.
            usedNumber = (int)Mathf.Lerp(initNumber, endNumber, i);
            text.text = usedNumber.ToString();
            yield return null;
        }
        usedNumber = endNumber;
        text.text = usedNumber.ToString();
    }

    /// <summary>
    /// Squeezes the card's x scale to 0.1 and back, about 1/7 s each way. The y and z scales are
    /// kept.
    /// </summary>
    public static IEnumerator FlipCard(GameObject card)
    {
        //I declare the Image component!
        Image cardImage = card.GetComponent<Image>();
        //This is the thing that we wanted to change Single Time to make it on a coroutine. The initial values of scale
        Vector3 flippedScale = new Vector3(0.1f, card.transform.localScale.y, card.transform.localScale.z);
        //Get the Initial Scale!
        Vector3 initScale = card.transform.localScale;

        float i = 0f;
        //First lerp to make the card smaller
        while (i < 1)
        {   //Move i
            i += (Time.deltaTime * 7f);
            //Change the Scale where i is the point between init and flipped at the moment
            card.transform.localScale = Vector3.Lerp(initScale, flippedScale, i);
            yield return null;
        }

        //Direction change, we start to increase the initScale again, so we need to pass the I to 0
        i = 0f;
        //Second lerp to "Open" the card again
        while (i < 1)
        {
            i += (Time.deltaTime * 7f);
            card.transform.localScale = Vector3.Lerp(flippedScale, initScale, i);
            yield return null;
        }
    }

    /// <summary>
    /// Needs `number` to have a parent with an Image, because the card flip acts on that parent.
    /// </summary>
    public static IEnumerator ReduceNumber(GameObject number, TMP_Text text, int cd)
    {
        // The number is always reset to unit scale first, so the 1.4 bump is absolute rather than
        // relative to any earlier bump.
        Vector3 initScale = Vector3.one;
        number.transform.localScale = initScale;
        Vector3 pressScale = initScale * 1.4f;

        Transform cardT = number.transform.parent;
        Vector3 flippedScale = new Vector3(0.1f, cardT.localScale.y, cardT.localScale.z);
        Vector3 initScaleCard = cardT.localScale;

        Color whiteColor = new Color(1f, 1f, 1f, 1f);
        Color alphaColor = new Color(1f, 1f, 1f, 0f);
        float i = 0f;
        //Start!
        while (i < 1)
        {
            //Me gusta como fuciona la variable en este caso tan plana
            i += (Time.deltaTime * 6f);
            // The text is only changed once the number is at full size, so the change is hidden by
            // the bump.
            number.transform.localScale = Vector3.Lerp(initScale, pressScale, i);
            yield return null;
        }
        //Cambiamos el numero maximo, la ganancia ya la hemos notificado
        text.text = cd.ToString();
        
        //Y de vuelta
        i = 0f;
        while (i < 1)
        {
            i += (Time.deltaTime * 6f);
            number.transform.localScale = Vector3.Lerp(pressScale, initScale, i);
            yield return null;
        }
        //Fin
        if (cd == 0)
        {
            //Significa que se ha acabado el contador y por ende se cierra el circulo y se hace flip a la carta
            yield return new WaitForSeconds(0.25f);

            //Fade away
            i = 0f;
            // Grows the number again while fading the text to alpha 0, over about 1/6 s.
            while (number.transform.localScale != pressScale)
            {
                i += (Time.deltaTime * 6f);
                number.transform.localScale = Vector3.Lerp(initScale, pressScale, i);
                text.color = Color.Lerp(whiteColor, alphaColor, i);
                yield return null;
            }

            //resetamos
            number.active = false;
            // The scale and color are restored after hiding, so the next activation starts from a
            // clean state.
            number.transform.localScale = initScale;
            text.color = whiteColor;

            //Il primo FLIPpazzo
            i = 0f;
            while (i < 1)
            {   //Move i
                // The parent card flips at 10 per second, a little faster than the number's 6.
                i += (Time.deltaTime * 10f);
                //Change the Scale where i is the point between init and flipped at the moment
                cardT.localScale = Vector3.Lerp(initScaleCard, flippedScale, i);
                yield return null;
            }

            //Direction change, we start to increase the initScale again, so we need to pass the I to 0
            i = 0f;
            //Second lerp to "Open" the card again
            while (i < 1)
            {
                i += (Time.deltaTime * 10f);
                cardT.localScale = Vector3.Lerp(flippedScale, initScaleCard, i);
                yield return null;
            }
            //Change back the green color from pos FLIP
            cardT.GetComponent<Image>().color = whiteColor;
        }
    }

    /// <summary>
    /// Shows the object at local y 0, rises to 80, then settles back to 65. The x and z positions
    /// are kept.
    /// </summary>
    public static IEnumerator LevelUp(GameObject levelUp)
    {
        levelUp.active = true;
        Transform t = levelUp.transform;
        t.localPosition = new Vector3(t.localPosition.x, 0f, t.localPosition.z);
        Vector3 initPos = t.localPosition;
        Vector3 endPos = new Vector3(t.localPosition.x, 80f, t.localPosition.z);
        Vector3 endPos2 = new Vector3(t.localPosition.x, 65f, t.localPosition.z);

        float i = 0f;
        while(t.localPosition!=endPos)
        {
            i += (Time.deltaTime * 6f);
            t.localPosition = Vector3.Lerp(initPos, endPos, i);
            yield return null;
        }
        i = 0f;
        while (t.localPosition != endPos2)
        {
            i += Time.deltaTime * 8f;
            t.localPosition = Vector3.Lerp(endPos, endPos2, i);
            yield return null;
        }
    }

    /// <summary>
    /// Pops from zero to 120% and back to the original scale, about 1/8 s per leg. For example, 1
    /// goes to 1.2 and then back to 1.
    /// </summary>
    public static IEnumerator AppearLoot(GameObject loot)
    {
        Transform t = loot.transform;
        Vector3 initScale = t.localScale;
        Vector3 zeroScale = Vector3.zero;
        Vector3 bumpScale = t.localScale * 1.2f;
        t.localScale = zeroScale;

        float i = 0f;
        while (t.localScale != bumpScale)
        {
            i += Time.deltaTime * 8f;
            t.localScale = Vector3.Lerp(zeroScale,bumpScale, i);
            yield return null;
        }
        i = 0f;
        while (t.localScale != initScale)
        {
            i += Time.deltaTime * 8f;
            t.localScale = Vector3.Lerp(bumpScale, initScale, i);
            yield return null;
        }
    }

    /// <summary>
    /// The color is set to plain white, so any tint on the Image is replaced. It fades in over
    /// about 1/8 s.
    /// </summary>
    public static IEnumerator AppearSmooth(Transform t)
    {
        Image image = t.GetComponent<Image>();
        Color alpha = new Color(1f, 1f, 1f, 0f);
        Color full = new Color(1f, 1f, 1f, 1f);
        image.color = alpha;

        float i = 0f;
        while (image.color != full)
        {
            i += Time.deltaTime * 8f;
            image.color = Color.Lerp(alpha, full, i);
            yield return null;
        }
    }

    /// <summary>
    /// Fades from full white, not from the current color. It leaves the Image at alpha 0, so
    /// showing it again needs something that restores alpha, as AppearSmooth does.
    /// </summary>
    public static IEnumerator SmoothDisappear(Transform t)
    {
        Image image = t.GetComponent<Image>();
        Color alpha = new Color(1f, 1f, 1f, 0f);
        Color full = new Color(1f, 1f, 1f, 1f);

        float i = 0f;
        while (image.color != alpha)
        {
            i += Time.deltaTime * 8f;
            image.color = Color.Lerp(full, alpha, i);
            yield return null;
        }
        t.gameObject.active = false;
    }

    /// <summary>
    /// Grows to 150% while fading the Image out, keeping its RGB, and then hides the object. It
    /// needs at least one child.
    /// </summary>
    public static IEnumerator Disappear(Transform t)
    {
        Image image = t.GetComponent<Image>();
        Color full = image.color;
        Color alpha = new Color(full.r, full.g, full.b, 0f);

        Vector3 pressScale = t.localScale * 1.5f;
        Vector3 initScale = t.localScale;

        TMP_Text textPro = null;
        Color initColorText = new Color(0f, 0f, 0f, 0f);

        bool hasText = false;
        // A TMP_Text is only looked for on the first child.
        if (t.GetChild(0).GetComponent<TMP_Text>())
        {
            textPro = t.GetChild(0).GetComponent<TMP_Text>();
            hasText = true;
            initColorText = textPro.color;
        }

        float i = 0f;
        while (image.color != alpha)
        {
            i += Time.deltaTime * 8f;
            t.localScale = Vector3.Lerp(initScale, pressScale, i);
            image.color = Color.Lerp(full, alpha, i);
            if (hasText)
            {
                // The text fades using the Image's colors. Its own color is restored afterwards.
                textPro.color = Color.Lerp(full, alpha, i);
            }
            yield return null;
        }
        t.gameObject.active = false;
        // Scale and colors are put back after hiding, so re-enabling shows the object as it was.
        t.localScale = initScale;
        image.color = full;
        if (hasText)
        {
            textPro.color = initColorText;
        }
    }


    /// <summary>
    /// Lifts both cards 25 units and drops them back, about 0.1 s per leg.
    /// </summary>
    public static IEnumerator PairAnnounceCards(Transform card1, Transform card2)
    {
        Vector3 card1InitPos = card1.localPosition;
        Vector3 card1MidPos = new Vector3(card1InitPos.x,card1InitPos.y + 25f, card1InitPos.z);
        Vector3 card2InitPos = card2.localPosition;
        Vector3 card2MidPos = new Vector3(card2InitPos.x, card2InitPos.y + 25f, card2InitPos.z);

        float i = 0f;
        while (i<1)
        {
            i += Time.deltaTime * 10f;
            card1.localPosition = Vector3.Lerp(card1InitPos, card1MidPos, i);
            card2.localPosition = Vector3.Lerp(card2InitPos, card2MidPos, i);
            yield return null;
        }
        i = 0f;
        while (i < 1)
        {
            i += Time.deltaTime * 10f;
            card1.localPosition = Vector3.Lerp(card1MidPos, card1InitPos, i);
            card2.localPosition = Vector3.Lerp(card2MidPos, card2InitPos, i);
            yield return null;
        }
    }

    public static IEnumerator PairAnnounce(Transform pairT)
    {
        // The object is hidden while its color and position are reset, so it never flashes in its
        // old state.
        pairT.gameObject.active = false;
        Color alpha = new Color(1f, 1f, 1f, 0f);
        Color full = new Color(1f, 1f, 1f, 1f);
        TMP_Text pairText = pairT.GetComponent<TMP_Text>();
        pairText.color = full;

        // Rises from y -300 to -250, settles at -275, then fades out over 0.5 s.
        Vector3 pairInitPos = new Vector3(0f,-300f,0f);
        Vector3 pairMidPos = new Vector3(pairInitPos.x, pairInitPos.y + 50f, pairInitPos.z);
        Vector3 pairEndPos = new Vector3(pairInitPos.x, pairInitPos.y + 25f, pairInitPos.z);
        pairT.localPosition = pairInitPos;
        pairT.gameObject.active = true;
        float i = 0f;
        while(pairT.localPosition!= pairMidPos)
        {
            i += (Time.deltaTime * 6f);
            pairT.localPosition = Vector3.Lerp(pairInitPos, pairMidPos, i);
            yield return null;
        }
        i = 0f;
        while (pairT.localPosition != pairEndPos)
        {
            i += (Time.deltaTime * 4f);
            pairT.localPosition = Vector3.Lerp(pairMidPos, pairEndPos, i);
            yield return null;
        }
        i = 0f;
        while (i<1)
        {
            i += (Time.deltaTime * 2f);
            pairText.color = Color.Lerp(full, alpha, i);
            yield return null;
        }
        pairT.gameObject.active = false;
    }

    /// <summary>
    /// Puts the blocker just before the window in sibling order. UI siblings drawn later sit on
    /// top, so the blocker covers everything earlier but not the window.
    /// </summary>
    public static void BlockClick(GameObject clickBlocker, GameObject currentWindow)
    {
        clickBlocker.active = true;
        int forRest = 0;
        // Only forRest++ belongs to this if, for a blocker already before the window. SetParent
        // below always runs.
        if (clickBlocker.transform.parent == currentWindow.transform.parent && clickBlocker.transform.GetSiblingIndex() < currentWindow.transform.GetSiblingIndex())
            forRest++;
                clickBlocker.transform.SetParent(currentWindow.transform.parent);
        // After SetParent from another parent, the blocker is last. Giving it the window's index
        // pushes the window one slot later.
        clickBlocker.transform.SetSiblingIndex(currentWindow.transform.GetSiblingIndex() - forRest);
    }

    /// <summary>
    /// The caller chooses the offset. With 0, the blocker takes the window's index and sits just
    /// before it.
    /// </summary>
    public static void ForceBlockClick(GameObject clickBlocker, GameObject currentWindow, int resta)
    {
        clickBlocker.active = true;
        clickBlocker.transform.SetParent(currentWindow.transform.parent);
        clickBlocker.transform.SetSiblingIndex(currentWindow.transform.GetSiblingIndex() - resta);
    }

    /// <summary>
    /// Grows from zero to 1.1 times the scale at the call and stays there. A second call starts
    /// from that larger scale. speed must be positive or the loop never ends.
    /// </summary>
    public static IEnumerator SmoothAppear(Transform t, float speed)
    {
        Vector3 initScale = t.localScale;
        Vector3 endScale = t.localScale * 1.1f;

        float i = 0f;
        while (i < 1f)
        {
            i += Time.deltaTime * speed;
            t.localScale = Vector3.Lerp(Vector3.zero, endScale, i);
            yield return null;
        }

    }
}
