/*
 * Drives a filled UI bar for a capacity value and flashes its parent background image when the
 * value takes damage or is healed. Start fetches the BattleLoader from a PlayMaker global and
 * records the starting colors used later. ApplyBarChange updates the value and animates the fill;
 * BarColorReaction runs the flash. Both are coroutines and must be started with StartCoroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BarManager : MonoBehaviour
{
    public Image bar;
    Image backgroundBar;
    private BattleLoader initScript;
    public int maxCapacity;
    public int currentCapacity;
    /// <summary>
    /// initialColor and parentInitialColor are captured in Start; the flash returns to
    /// parentInitialColor.
    /// </summary>
    public Color initialColor, parentInitialColor, damageColor, healColor, fullColor, lowColor;
    bool loaded;

    void Start()
    {
        initScript = (BattleLoader)HutongGames.PlayMaker.FsmVariables.GlobalVariables.FindFsmObject("BattleLoader").Value;
        bar = GetComponent<Image>();
        backgroundBar = transform.parent.GetComponent<Image>();
        currentCapacity = maxCapacity;
        initialColor = bar.color;
        parentInitialColor = backgroundBar.color;
    }

    void Update()
    {
        // Runs once, so a maxCapacity set after Start but before the first Update still starts the
        // bar full.
        if(!loaded)
        {
            currentCapacity = maxCapacity;
            loaded = true;
        }
    }

    /// <summary>
    /// A positive capacityToRemove lowers the value and a negative one raises it; the result is
    /// clamped to 0..maxCapacity before the fill is worked out.
    /// </summary>
    public IEnumerator ApplyBarChange(int capacityToRemove, float time)
    {
        currentCapacity -= capacityToRemove;
        if (currentCapacity < 0)
            currentCapacity = 0;
        if (currentCapacity > maxCapacity)
            currentCapacity = maxCapacity;

        float endFillAmout = (float)currentCapacity / (float)maxCapacity;
        // Keeps a small non-zero value visible: 5 of 100 gives 0.05, shown as 0.07.
        if (endFillAmout > 0.0f && endFillAmout < 0.1)
            endFillAmout += 0.02f;
        float initFillAmount = bar.fillAmount;

        float i = 0;
        // The loop ends once i passes 1, after about time seconds, with the fill on endFillAmout.
        while (i < 1)
        {
            i += Time.deltaTime * (1 / time);
            bar.fillAmount = Mathf.Lerp(initFillAmount, endFillAmout, i);
            // The color follows the fill, from lowColor when empty to fullColor when full.
            bar.color = Color.Lerp(lowColor, fullColor, bar.fillAmount);
            yield return 0;
        }
    }

    /// <summary>
    /// Fades the background toward damageColor or healColor over time seconds, then back to
    /// parentInitialColor over the same time, about twice time in all.
    /// </summary>
    public IEnumerator BarColorReaction(bool damage, float time)
    {
        // Starts from the current color, so a flash that overlaps another begins mid-fade.
        Color initBackColor = backgroundBar.color;
        if(damage)
        {
            float i = 0;
            while (i < 1.0f)
            {
                i += Time.deltaTime * (1 / time);
                backgroundBar.color = Color.Lerp(initBackColor, damageColor, i);
                yield return 0;
            }
            // Snaps to the exact color, since the last Lerp step may stop short of it.
            backgroundBar.color = damageColor;

            initBackColor = backgroundBar.color;
            i = 0;
            while (i < 1.0f)
            {
                i += Time.deltaTime * (1 / time);
                backgroundBar.color = Color.Lerp(initBackColor, parentInitialColor, i);
                yield return 0;
            }
            backgroundBar.color = parentInitialColor;
        }
        else
        {
            float i = 0;
            while (i < 1.0f)
            {
                i += Time.deltaTime * (1 / time);
                backgroundBar.color = Color.Lerp(initBackColor, healColor, i);
                yield return 0;
            }
            backgroundBar.color = healColor;

            initBackColor = backgroundBar.color;
            i = 0;
            while (i < 1.0f)
            {
                i += Time.deltaTime * (1 / time);
                backgroundBar.color = Color.Lerp(initBackColor, parentInitialColor, i);
                yield return 0;
            }
            backgroundBar.color = parentInitialColor;
        }
    }
}
