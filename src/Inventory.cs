/*
 * Serializable wrapper around a list of Equipment; GameDatabase holds one instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Inventory
{

    [SerializeField]
    public List<Equipment> equipment;

}
