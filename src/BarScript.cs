/*
 * Sets the fill of a UI image to a current value's share of a total.
 */
using UnityEngine.UI;
using UnityEngine;

public class BarScript : MonoBehaviour
{
    [SerializeField]
    private Image bar;

    void Awake()
    {
        bar = GetComponent<Image>();
    }

    public void LoadBar(int currentValue, int totalValue)
    {
        // The cast avoids integer division: 30 of 120 gives 0.25.
        bar.fillAmount = (float)currentValue / totalValue;
    }
}
