using System;
using UnityEngine;

[System.Serializable]
public class Elements
{

    [Header("[States/Statuses Elements Effects]", order = 0)]
    public int elementID;
    public string[] name = new string[2];

    //Qui rinizializzo tutti gli elementi con il primo try
    public Elements(int newElementID, string[] newName)
    {
        elementID = newElementID;
        name = newName;
    }
}
