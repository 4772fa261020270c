/*
 * Serializable set of animation clips under one ID and name, listed both per character in
 * GameCharacters and in GameDatabase.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CharacterAnimations
{

    [Header("[Character Animations Data]", order = 1)]
    public string name;
    public int animationId;
    public AnimationClip[] animation;

    //Qui rinizializzo tutti gli elementi con il primo try
    public CharacterAnimations(int newAnimationId, string newName, AnimationClip[] newAnimation)
    {
        animationId = newAnimationId;
        name = newName;
        animation = newAnimation;
    }

}
