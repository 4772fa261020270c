/*
 * Describes one skill attack: its order, skill id, how many times it hits, and the focused attacks
 * that empower it. Sorting a list of these puts them in ascending order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SkillAttack : IComparable<SkillAttack>
{
    public int order, skill, times;
    public List<FocusedAttacks> focusedAttacks;
    /// <summary>
    /// The order given at construction; lists of attacks sort by it.
    /// </summary>
    int sortOrder;

    public SkillAttack(int newOrder, int newSkill, int newTimes, List<FocusedAttacks> newFocusedAttacks)
    {
        order = newOrder;
        sortOrder = newOrder;
        skill = newSkill;
        times = newTimes;
        // The list is kept by reference, so later changes through either reference are shared.
        focusedAttacks = newFocusedAttacks;
    }

    public int CompareTo(SkillAttack other)
    {
        if (other == null)
        {
            return 1;
        }

        // A negative result sorts this first: orders 2 and 5 give -3, so 2 comes before 5.
        return sortOrder - other.sortOrder;
    }
}
