/// <summary>
/// 广告位的逻辑名 (AdKeyInfo 按它们取视频/插屏广告位). 调用处直接传同名字符串, 故值与名相同.
/// </summary>
public static class PanelVideoKey
{
    //视频
    public const string Riqiqiu = "Riqiqiu";
    /// <summary>
    /// Callers pass the literal strings rather than these constants, so changing a value here
    /// without changing them splits one slot into two keys.
    /// </summary>
    public const string NewCar = "NewCar";
    public const string OnLine = "OnLine";
    public const string FreeUpCar = "FreeUpCar";
    public const string PigVideo = "PigVideo";
    public const string Gift_coin_video = "Gift_coin_video";
    public const string SpeedUp_video = "SpeedUp_video";
    public const string TaskVide_Video = "TaskVide_Video";
    public const string Invest_video = "Invest_video";
    public const string TurnTabel_video = "TurnTabel_video";
    public const string TurantableReward_video = "TurantableReward_video";
    public const string CarShop_video = "CarShop_video";
    public const string GetGold_video = "GetGold_video";
    public const string RedPack_video = "RedPack_video";
    public const string HelperPanel_video = "HelperPanel_video";
    public const string LvBox_vide = "LvBox_vide";
    public const string outLine_video = "outLine_video";
    public const string Sign_video = "Sign_video";
    //插屏
    public const string HuangXing = "HuangXing";
    public const string Turantable_init = "Turantable_init";
    public const string HelperPanel_init = "HelperPanel_init";
    /// <summary>
    /// QuitGame sits below the 插屏 marker, so it names an interstitial slot rather than a rewarded
    /// video, like the other keys in this group.
    /// </summary>
    public const string QuitGame = "QuitGame";
    public const string LvBox_Init = "LvBox_Init";
    public const string Sign_init = "Sign_init";
    public const string InvestPanel_init = "InvestPanel_init";
}
