using System;
using UnityEngine;

[System.Serializable]
public class Rewards
{

    [Header("[Rewards Reward Settings]", order = 0)]
    public int rewardId;
    public int gold;
    public int exp;
    public int objectRewardType;
    public int rewardObjectId;

    //Qui rinizializzo tutti gli elementi con il primo try
    public Rewards(int newRewardId)
    {
        rewardId = newRewardId;
    }

}
