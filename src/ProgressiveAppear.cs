/*
 * Starts an appear coroutine on this transform at the set speed on every enable.
 */
using UnityEngine;
 
public class ProgressiveAppear : MonoBehaviour 
{
    public float speed;

    private void OnEnable () 
    {
        StartCoroutine(StaticFunctions.SmoothAppear(transform, speed));
    }
}
