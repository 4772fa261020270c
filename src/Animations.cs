/*
 * Serializable animation entry bundling a list of AnimationFX effects and a list of AnimHits
 * graphics under one ID and name; GameDatabase stores these in its anims list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Animations
{

    //##################################################################################################
    [Header("[Graphic FX\\Keyframes]", order = 0)]
    [SerializeField]
    public List<AnimationFX> animationFX;
    [SerializeField]
    public List<AnimHits> animHits;

    public int animationId;
    //##################################################################################################

    [Header("[Display Information Editor - Only for We]", order = 1)]
    public string name;

    //Qui rinizializzo tutti gli elementi con il primo try
    public Animations(int newAnimationId, string newName, List<AnimationFX> newAnimationFx, List<AnimHits> newAnimHits, Color newGraphicColor)
    {
        // The lists are stored by reference, not copied, so later changes to the passed lists show
        // up here.
        animationId = newAnimationId;
        name = newName;
        animationFX = newAnimationFx;
        animHits = newAnimHits;
    }

}
