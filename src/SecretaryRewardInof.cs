/*
 * Reward record for a secretary points target whose values are set only by the constructor, plus a
 * serializable pair of an ID and a claimed flag.
 */
using System;

/// <summary>
/// 秘书积分奖励
/// </summary>
public class SecretaryRewardInof
{
    /// <summary>
    /// 目标值
    /// </summary>
    public int TargetValue { get; private set; }
    /// <summary>
    /// 奖励数量，单位：个
    /// </summary>
    public int RewardNumber { get; private set; }  
    /// <summary>
    /// 奖励名称
    /// </summary>
    public string RewradName { get; private set; }

    public SecretaryRewardInof(int target,int numebr,string rewardName)
    {
        TargetValue = target;
        RewardNumber = numebr;
        RewradName = rewardName;
    }
}

/// <summary>
/// Marked Serializable, so Unity can serialize its two public fields.
/// </summary>
[Serializable]
public class  GetSecretaryRewardInfo
{
    public int ID;
    public bool IsGetReward;
}
