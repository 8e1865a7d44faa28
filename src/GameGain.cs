/// <summary>
/// 助手奖励的增益
/// </summary>
public class GameGain : Util.Singleton<GameGain>
{
    /// <summary>
    /// 金币奖励增益
    /// </summary>
    public int GetGain_coin { get; set; }
}
