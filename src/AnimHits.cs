/*
 * Serializable settings for one hit graphic shown during an animation, grouped with others in the
 * Animations list.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AnimHits
{

    [Header("[Animation Hits Information]", order = 0)]
    public int animHitsId;
    public GameObject animationGraphic;
    public Color graphicColor;
    public float frame;
    public Vector3 hitXY;
    public bool randomPos;
    public Vector3 hitXYtwo;
    public Vector3 scale;
    public bool randomScale;
    public Vector3 scaleTwo;
    public Vector3 eulerRot;
    public AudioClip sound;
    public bool randomPitch;

    //Qui rinizializzo tutti gli elementi con il primo try
    public AnimHits(int newAnimHitsId, GameObject newAnimationGraphic, Vector3 newScale, Vector3 newScaleTwo, Color newGraphicColor)
    {
        // Only the ID, graphic, both scales and colour are set here; frame, positions, rotation,
        // sound and the random flags keep their default zero, false or null values.
        animHitsId = newAnimHitsId;
        animationGraphic = newAnimationGraphic;
        scale = newScale;
        scaleTwo = newScaleTwo;
        graphicColor = newGraphicColor;
    }

}
