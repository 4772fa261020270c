/*
 * Serializable record pairing a state ID and name with a ChangeStates choice; Skills keeps a list
 * of these, and GameDatabase keeps its own list.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AffectedStates
{

    //##################################################################################################
    public enum ChangeStates
    {
        /// <summary>
        /// The members take the default underlying values Nothing = 0, Add = 1 and Remove = 2, so
        /// reordering them changes their numbers.
        /// </summary>
        Nothing,
        Add,
        Remove
    }
  
    [Header("[States/Statuses Installation Ancillary]", order = 0)]
    public int stateID;
    public string name;
    public ChangeStates stateChange;

    //##################################################################################################

    //Qui rinizializzo tutti gli elementi con il primo try
    public AffectedStates(int newStateID, string newName, ChangeStates newStateChange)
    {
        stateID = newStateID;
        name = newName;
        stateChange = newStateChange;
    }

}
