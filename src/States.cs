/*
 * Serializable status definition with an ID, an image, an elementToChange value, a list of
 * Elements and a two-slot name array; GameDatabase lists them, and Enemies use them for
 * statesEfficiency.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class States
{

    //##################################################################################################
    [Header("[States/Statuses Installation]", order = 0)]
    public int stateID;
    public Sprite stateImage;
    public int elementToChange;

    [SerializeField]
    public List<Elements> elements;

    //##################################################################################################
    [Header("[States/Statuses Settings]", order = 1)]
    public string[] name = new string[2];


    //Qui rinizializzo tutti gli elementi con il primo try
    public States(int newStateID, string[] newName)
    {
        // Only ID and name are set; elements stays null.
        stateID = newStateID;
        name = newName;
    }

}
