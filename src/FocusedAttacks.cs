/*
 * Pairs an empower order with an empower effect, comparable by a private sort key.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FocusedAttacks : IComparable<FocusedAttacks>
{
    public int empowerOrder, empowerEffect;
    int sortOrder;

    public FocusedAttacks(int newEmpowerOrder, int newEmpowerEffect)
    {
        empowerOrder = newEmpowerOrder;
        empowerEffect = newEmpowerEffect;
    }

    public int CompareTo(FocusedAttacks other)
    {
        if (other == null)
        {
            // A null compares lower, so it sorts before any instance.
            return 1;
        }

        return sortOrder - other.sortOrder;
    }
}
