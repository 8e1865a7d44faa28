using System;

/// <summary>
/// Plain data record. Its public fields let serializers fill it directly.
/// </summary>
public class Secretary
{
    public int ID;

    /// <summary>
    /// 目标值
    /// </summary>
    public int TargetValue;
    public int Type;

    /// <summary>
    /// 限制点
    /// </summary>
    public double rewardNmber;

    public int video;

    public bool IsGetReward;
}
