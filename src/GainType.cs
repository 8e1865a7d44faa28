/// <summary>
/// 增益类型 (GainDefine.type)
/// </summary>
public enum GainType
{
    GainGold = 1,   //离线金币
}
