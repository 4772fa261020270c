/*
 * Serializable settings for one flash or screen effect at a given frame, kept in the Animations
 * list.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AnimationFX
{

    [Header("[Animation FX Information]", order = 0)]
    public int animationFxId;
    public float frame;
    public bool flash;
    public bool target;
    public bool screen;
    public bool hideTarget;
    public Color flashColor;
    public float duration;

    //Qui rinizializzo tutti gli elementi con il primo try
    public AnimationFX(int newAnimationFxId, Color newFlashColor)
    {
        // Only the ID and flash colour are set; other fields keep their defaults.
        animationFxId = newAnimationFxId;
        flashColor = newFlashColor;
    }

}
