/*
 * Holds one buff or debuff on a target: its duration, two effect powers, a buff id and a child
 * order, comparable by a private sort key.
 */
using System;
using UnityEngine;

/// <summary>
/// Unity serializes the public fields; the private sortOrder is not serialized.
/// </summary>
[System.Serializable]
public class Buffs : IComparable<Buffs>
{
    public int duration, effectPower, effectPowerX, buff, childOrder;
    public bool debuff;
    int sortOrder;

    public Buffs(int newDuration, int newEffectPower, int newEffectPowerX, int newBuff, bool newDebuff, int newChildOrder)
    {
        duration = newDuration;
        effectPower = newEffectPower;
        effectPowerX = newEffectPowerX;
        buff = newBuff;
        debuff = newDebuff;
        childOrder = newChildOrder;
    }

    public int CompareTo(Buffs other)
    {
        // A null compares lower, so it sorts before any instance.
        if (other == null)
        {
            return 1;
        }

        // Nothing in this class assigns sortOrder.
        return sortOrder - other.sortOrder;
    }
}
