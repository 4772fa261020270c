/*
 * Serializable options holding one language integer, whose header names 0 as default and 1 as
 * Italian; GameDatabase keeps one instance.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SystemOptions
{

    //##################################################################################################
    [Header("[Locale - 0 Default - 1 Italian Language]", order = 0)]
    public int language;
    //##################################################################################################

}
