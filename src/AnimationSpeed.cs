/*
 * Serializable name and speed pair; Enemies keeps a list of these.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AnimationSpeed
{

    [Header("[Animation Clip Speed Information]")]
    public string name;
    public float speed;

    public AnimationSpeed(string newName, float newSpeed)
    {
        name = newName;
        speed = newSpeed;
    }

}
