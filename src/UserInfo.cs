/*
 * Holds one player's save as public fields, with the field initializers serving as new-game
 * defaults, and is marked Serializable so a serializer can write and restore it whole. Most
 * progress fields exist twice: an unprefixed set and a Beach-prefixed set, with ThemeId recording
 * which theme is active. Per-level counters are fixed 90-slot arrays, and the daily region groups
 * per-day counters and once-a-day flags.
 */
using System;

/// <summary>
/// 玩家存档数据（普通主题与海滩主题各一份），由 SaveDataManager 存取
/// </summary>
[Serializable]
public class UserInfo
{
    #region 等级 金币 钻石
    public int Lv = 1;                     //玩家等级
    public int Exp;                        //当前等级的经验
    public double Gold = 207;              //金币: 新玩家够引导第1、2步买两辆1级车 (100+107)
    public double Diamond;                 //钻石
    public double CarGold;                 //商店兑换金币
    public int UnlockCarLv = 1;            //已解锁的最高车辆等级
    public double SecondGold;              //每秒收益
    /// <summary>
    /// Each 90-slot array fixes how many car levels it can count; an index outside 0..89 throws
    /// IndexOutOfRangeException, and a new save starts with every count at zero.
    /// </summary>
    public int[] BuyCarCount = new int[90];//每个车辆等级的购买次数
    public int[] GainLv = new int[3];      //增益等级: 0离线金币 1速度 2兑换
    public int TrackLv;                    //回收设备等级

    /// <summary>
    /// The Beach-prefixed fields mirror the ones above for the beach theme, but their defaults
    /// differ: BeachGold starts at 0 while Gold starts at 207, so a fresh beach save has no
    /// starting gold.
    /// </summary>
    public int BeachLv = 1;
    public int BeachExp;
    public double BeachGold;
    public double BeachDiamond;
    public double BeachCarGold;
    public int BeachUnlockCarLv = 1;
    public double BeachSecondGold;
    public int[] BeachBuyCarCount = new int[90];
    public int[] BeachGainLv = new int[3];
    public int BeachTrackLv;

    public int ThemeId;                    //主题 0普通 1海滩
    public long RealTimeStamp;             //存档时间(秒)
    public int SpeedUpTime;                //存档时剩余加速时间(秒)
    /// <summary>
    /// Each theme has its own timestamp and remaining speed-up pair, so the two themes' saved times
    /// can differ.
    /// </summary>
    public long BeachRealTimeStamp;
    public int BeachSpeedUpTime;
    public bool VibrationState = true;     //震动开关
    public double ConverCoin;              //兑换币 10000:1元
    public bool NoFristEnterLoading;       //不是第一次进入游戏
    public int MapID = 1;                  //使用中的地图
    public int UsingHelperID = 1;          //使用中的助手
    public int AddSecretaryProp;           //助手道具(花)
    #endregion

    #region 任务与统计
    public string LastTaskTime = "";       //最后一次刷新每日任务的日期
    public string BeachLastTaskTime = "";
    public int LoginGameDays;
    public int[] DailyTask = new int[2];
    public int[] BeachDailyTask = new int[2];
    public int[] TaskState = new int[90];
    public int[] BeachTaskState = new int[90];
    public int[] GetCarCount = new int[90];        //每个等级获得车辆的次数
    public int[] BeachGetCarCount = new int[90];
    public int CountAds;
    public int CountMergeCar;
    public int DayTaskCompletes;
    public int GetLvRewardIndex;
    public int SignInDays;
    /// <summary>
    /// These unlock-reward and unlock-car counters exist only once, with no Beach copy.
    /// </summary>
    public int GetUnlockRewardLv_10;
    public int GetUnlockRewardLv_20;
    public int GetUnlockRewardLv_50;
    public int GetUnlockRewardLv_90;
    public int UnlockCar_10;
    public int UnlockCar_20;
    public int UnlockCar_30;
    public int UnlockCar_40;
    public int UnlockCar_50;
    public int UnlockCar_60;
    public int UnlockCar_70;
    public int UnlockCar_80;
    public int UnlockCar_90;
    public int UnlockCar_100;
    #endregion

    #region 每日数据 (GameView.InitGame 每天重置)
    public int TodayWatchAd;
    public int TodayMergeCar;
    public int TodayFreeLottery;
    public int TodayUnlockNewCar;
    public int TodayShopBuyCar;
    public int TodayCoinCar;
    public int TodayBallom;
    public int TodayAdHelperProp;
    /// <summary>
    /// Unlike the other daily fields, this flag starts true on a new save.
    /// </summary>
    public bool TodayAdCoinsIsShowPanel = true;
    public int TodayCreatPigNumber;
    public int TodayCompleteInest;
    public int BeachTodayWatchAd;
    public int BeachTodayMergeCar;
    public int BeachTodayFreeLottery;

    /// <summary>
    /// These once-per-day flags all start false.
    /// </summary>
    public bool Today_DAU;
    public bool Today_SurpriseBox_Ad2;
    public bool Today_SurpriseBox_noAd2;
    public bool Today_Turntable_noAd2;
    public bool Today_Turntable_AD2;
    public bool Today_CarUpLevel_noAd2;
    public bool Today_CarUpLevel_Ad2;
    public bool Today_OnLine_Ad2;
    public bool Today_OnLine_noAd2;
    public bool Today_SignInReward_Ad2;
    public bool Today_SignReward_Ad2;
    public bool Today_TaskReward_Ad2;
    public bool Today_TaskReward_noAd2;
    public bool Today_SpeedUp2;
    public bool Today_Invest2;
    public bool Today_MainPanel_TiXian2;
    public bool Today_QB_TiXian2;
    public bool Today_RBY_Click2;
    #endregion
}
