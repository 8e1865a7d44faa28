/*
 * Tracks the player's exchange-coin balance and a saved log of reward entries. A lazily created
 * singleton loads the log from the PlayerPrefs key "CONVERCOIN" and loads the RedTotal band table.
 * It then takes the starting balance from UserBaseInfoControl's user info and publishes it on
 * Sender.ConverCoin. Reward grants go through MUpdateCoins, which picks the shown amount by
 * version and button type, then opens ConvertCoinGetPanel. On the panel's result it adds gold or
 * exchange coins, records and saves the entry, shows a tip and sends an analytics event.
 * ServerUpdateCoins overwrites the local balance with a server value.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class ConverCoin
{
    /// <summary>
    /// Created on first access of Instace; the constructor reads UserBaseInfoControl's user info,
    /// so that controller must exist before the first access.
    /// </summary>
    private static ConverCoin mInstace;
    public static ConverCoin Instace
    {
        get
        {
            if (mInstace == null)
            {
                mInstace = new ConverCoin();
            }
            return mInstace;
        }
    }
    /// <summary>
    /// One reward entry; Data defaults to the game clock's time string when the object is built and
    /// is the key used to store the entry in mDic.
    /// </summary>
    [Serializable]
    public class ConverCoinInfo
    {
        /// <summary>
        /// 奖励 描述
        /// </summary>
        public string Describe;
        /// <summary>
        /// 奖励兑换币数值 
        /// </summary>
        public double number;
        /// <summary>
        /// 奖励时间 年月日时分
        /// </summary>
        public string Data = GameClock.GetGameTime.ToString();
        /// <summary>
        /// 统计响应事件需要的参数 币
        /// </summary>
        /// 目标任务id
        public string TaskId;
        /// <summary>
        /// Event name that PushRedLogToServer switches on to choose which analytics parameters to
        /// send.
        /// </summary>
        public string CountDescribe;
        /// <summary>
        /// 达成目标时当前的宝箱等级
        /// </summary>
        public int BoxLv;
    }

    /// <summary>
    /// Reward log keyed by each entry's Data string; GetData replaces it with the stored or a fresh
    /// dictionary when the instance is built.
    /// </summary>
    public Dictionary<string, ConverCoinInfo> mDic = new Dictionary<string, ConverCoinInfo>();

    /// <summary>
    /// 获得的兑换币
    /// 换算比例为10000：1
    /// </summary>
    private double Coin;
    
    /// <summary>
    /// GetData runs first so the log and band table are ready; the balance is then read from user
    /// info and published so subscribers start from the stored value.
    /// </summary>
    public ConverCoin()
    {
        GetData();
        Coin = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.ConverCoin;
        Sender.ConverCoin.Value = GetCoin;
    }

    public void Init()
    {

    }
    /// <summary>
    /// 更新转换币
    /// </summary>
    /// <param name="info"></param>
    public void UpdateCoins(ConverCoinInfo info)
    {
        Debug.LogError("禁告....");
        // Adds or uploads the amount, stores the entry under its Data key, then saves; the coin
        // animation plays only for a positive amount, otherwise Sender.ConverCoin is refreshed
        // directly.
        UpdateCoverCoins(info.number);

        mDic.AddData(info.Data, info);
        SaveData(info.number > 0);
    }

    /// <summary>
    /// Sends one analytics event per granted reward; with isTwo, known names switch to their
    /// doubled form, e.g. "synup" becomes "syndoub", while names such as "inve", "carup" or
    /// "seniorcar" keep their own name.
    /// </summary>
    void PushRedLogToServer(ConverCoinInfo info, bool isTwo = false)
    {
        string event_name = info.CountDescribe;
        if (isTwo)
        {
            switch (event_name)
            {
                case "packrain":
                    event_name = "packraindoub";
                    break;
                case "synup":
                    event_name = "syndoub";
                    break;
                case "signpack":
                    event_name = "signpackdoub";
                    break;
                case "line":
                    event_name = "linedoub";
                    break;
                case "ballnoon":
                    event_name = "ballnoondoub";
                    break;
                case "levelbox":
                    event_name = "levelboxdoub";
                    break;
                case "luckturn":
                    event_name = "luckturndoub";
                    break;
                case "task":
                    event_name = "taskdoub";
                    break;
            }
        }

        // Every event carries player level and coin amount; depending on the name it adds car max
        // level and unlocked car level, box level, or task id, and any unlisted name is reported
        // as "other".
        switch (event_name)
        {
            case "packrain":
            case "packraindoub":
                Wechat.Instance.CountEvent(event_name, Wechat.Instance.playerLv,
                    Sender.PlayerLv.Value.ToString(), Wechat.Instance.CreatCoins,
                    info.number.ToString(), Wechat.Instance.CarMaxLv,
                    Sender.UnlockCarLv.ToString());
                break;
            case "synup":
            case "syndoub":
                Wechat.Instance.CountEvent(event_name, Wechat.Instance.playerLv,
                                       Sender.PlayerLv.Value.ToString(), Wechat.Instance.CreatCoins,
                                       info.number.ToString(), Wechat.Instance.CarMaxLv, Sender.UnlockCarLv.ToString());
                break;
            case "signpack":
            case "signpackdoub":
            case "line":
            case "linedoub":
            case "inve":
            case "ballnoon":
            case "ballnoondoub":
            case "gppack":
            case "asspack":
            case "luckturn":
            case "luckturndoub":
            case "carup":
                Wechat.Instance.CountEvent(event_name, Wechat.Instance.playerLv,
                                     Sender.PlayerLv.Value.ToString(), Wechat.Instance.CreatCoins,
                                     info.number.ToString());
                break;
            case "levelbox":
            case "levelboxdoub":
            case "seniorcar":
                Wechat.Instance.CountEvent(event_name, Wechat.Instance.playerLv,
                                      Sender.PlayerLv.Value.ToString(), Wechat.Instance.CreatCoins,
                                      info.number.ToString(), Wechat.Instance.Expand4, info.BoxLv.ToString());
                break;
            case "task":
            case "taskdoub":
                Wechat.Instance.CountEvent(event_name, Wechat.Instance.playerLv,
                                      Sender.PlayerLv.Value.ToString(), Wechat.Instance.CreatCoins,
                                      info.number.ToString(),Wechat.Instance.TaskID,info.TaskId);
                break;
            default:
                Wechat.Instance.CountEvent("other", Wechat.Instance.playerLv,
                                     Sender.PlayerLv.Value.ToString(), Wechat.Instance.CreatCoins,
                                     info.number.ToString(),Wechat.Instance.CarMaxLv, Sender.UnlockCarLv.ToString());
                break;
        }

    }

    /// <summary>
    /// 转换币
    /// </summary>
    public double GetCoin
    {
        get
        {
            return Coin;
        }
        set
        {
            // Only the field changes here; callers copy the value into user info and
            // Sender.ConverCoin themselves.
            Coin = value;
            Debug.Log("ConverCoin:" + Coin);
        }
    }
    public float GetCoin_Yuan {
        get {
            // 10000 coins make one yuan, e.g. a balance of 25000 gives 2.5f.
            return (float)(GetCoin / 10000.0);
        }
    }

    /// <summary>
    /// The server value replaces the local balance and is mirrored into user info when that
    /// controller exists. It is then published and saved without the coin animation, and the
    /// general save manager writes last.
    /// </summary>
    public void ServerUpdateCoins(int value)
    {
        Debug.Log("本地数据跟从服务器:" + value);
        GetCoin = value;
        if (ControlsBase<UserBaseInfoControl>.Instance!=null)
        {
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.ConverCoin = Coin;
        }
        Sender.ConverCoin.Value = Coin;
        SaveData(false);
        Util.Singleton<SaveDataManager>.Instance.SaveDate();
    }

    /// <summary>
    /// In CashOut mode the amount is uploaded, truncated to int (12.7 is sent as 12), and the local
    /// balance is left unchanged; the result callback only logs. In other modes the amount is added
    /// locally and copied into user info.
    /// </summary>
    private void UpdateCoverCoins(double addValue)
    {
        if (VersionSwitch.Instance.GetWithdraw == VersionSwitch.Withdraw.CashOut)
        {
            WeChatContral.Instance.PushCoins((int)addValue, ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv(), (bool isPushed) =>
            {
                if (isPushed)
                {
                    Debug.Log("上传兑换币成功");
                }
                else
                {
                    Debug.Log("上传兑换币失败");
                }
            });
        }
        else
        {
            GetCoin += addValue;
            if (ControlsBase<UserBaseInfoControl>.Instance!=null)
            {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.ConverCoin = Coin;
            }
        }
    }
    
    #region 是选择丢失服务器请求 执行动画 还是请求服务器之后在做动画 

    /// <summary>
    /// 更新转换币
    /// </summary>
    public void UpdateCoins(ConvertCoinGetPanel.ButtonType buttontype, ConvertCoinGetPanel.ShowType showType, PanelType type, ConverCoinInfo info,  Action<bool> callback, bool isBanClose = false)
    {
        // The four UpdateCoins overloads only fill defaults, an AddValue of 0 and null ad keys,
        // and forward everything to MUpdateCoins.
        MUpdateCoins(buttontype, showType, type, info, 0, null, null, callback, isBanClose);
    }
    /// <summary>
    /// 更新转换币
    /// </summary>
    public void UpdateCoins(ConvertCoinGetPanel.ButtonType buttontype, ConvertCoinGetPanel.ShowType showType, PanelType type, ConverCoinInfo info, double addValue, Action<bool> callback, bool isBanClose = false)
    {
        MUpdateCoins(buttontype, showType, type, info, addValue, null, null, callback, isBanClose);
    }
    /// <summary>
    /// 更新转换币
    /// </summary>
    /// <param name="buttontype"></param>
    /// <param name="showType"> 显示方式</param>
    /// <param name="type">面板类型面板</param>
    /// <param name="info"></param>
    /// <param name="addValue"></param>
    /// <param name="videoADKey"></param>
    /// <param name="initADKey"></param>
    /// <param name="callback"></param>
    public void UpdateCoins(ConvertCoinGetPanel.ButtonType buttontype, ConvertCoinGetPanel.ShowType showType, PanelType type, ConverCoinInfo info, double addValue, string videoADKey, string initADKey, Action<bool> callback, bool isBanClose = false)
    {
        MUpdateCoins(buttontype, showType, type, info, addValue, videoADKey, initADKey, callback, isBanClose);
    }
    /// <summary>
    /// 更新转换币
    /// </summary>
    /// <param name="buttontype"></param>
    /// <param name="showType"></param>
    /// <param name="type"></param>
    /// <param name="info"></param>
    /// <param name="videoADKey"></param>
    /// <param name="initADKey"></param>
    /// <param name="callback"></param>
    public void UpdateCoins(ConvertCoinGetPanel.ButtonType buttontype, 
                            ConvertCoinGetPanel.ShowType showType, 
                            PanelType type, ConverCoinInfo info, 
                            string videoADKey, string initADKey, 
                            Action<bool> callback, bool isBanClose = false)
    {
        MUpdateCoins(buttontype, showType, type, info, 0, videoADKey, initADKey, callback, isBanClose);
    }
    /// <summary>
    /// 获取奖励
    /// </summary>
    /// <param name="buttontype"></param>
    /// <param name="type"></param>
    /// <param name="info"></param>
    /// <param name="AddValue"></param>
    /// <param name="videADKey"></param>
    /// <param name="initADKey"></param>
    /// <param name="callback"></param>
    private void MUpdateCoins(ConvertCoinGetPanel.ButtonType buttontype, 
                              ConvertCoinGetPanel.ShowType showType, 
                              PanelType type, 
                              ConverCoinInfo info, 
                              double AddValue, 
                              string videADKey, string initADKey, 
                              Action<bool> callback, bool isBanClise = false)
    {

        // The shown amount starts as the entry's base amount and is changed below by version and
        // button.
        double value = info.number;
        // In the Coin version only buttons Four and Five change the amount; any other version
        // always shows double the base.
        if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Coin)
        {
            switch (buttontype)
            {
                case ConvertCoinGetPanel.ButtonType.One:
                    break;
                case ConvertCoinGetPanel.ButtonType.Two:
                    break;
                case ConvertCoinGetPanel.ButtonType.Three:
                    break;
                case ConvertCoinGetPanel.ButtonType.Four:
                    // Under CashOut, button Four shows double the base and is handled as button
                    // Three from here on, including inside the result callback below.
                    if (VersionSwitch.Instance.GetWithdraw == VersionSwitch.Withdraw.CashOut)
                    {
                        buttontype = ConvertCoinGetPanel.ButtonType.Three;
                        value = info.number * 2;
                    }
                    else
                    {
                        Range range = GetRedValue();
                        // The band comes from the current balance, and Unity's int Range excludes
                        // the maximum, so a band of 10 to 50 gives 10 to 49.
                        value = UnityEngine.Random.Range(range.Min, range.Max);
                    }
                    break;
                case ConvertCoinGetPanel.ButtonType.Five:
                    // Button Five shows the caller's AddValue, which the result callback later
                    // adds to the base.
                    value = AddValue;
                    break;
            }
        }
        else
        {
            value = info.number * 2;
        }

        // The panel reports 0 when the ad was not watched, 1 for the plain grant of the base
        // amount and 4 for the boosted grant of the shown value. Any other code only reaches the
        // statistics switch. The caller's callback runs before the balance and log change, so
        // reading the balance inside it gives the old value.
        ConvertCoinGetPanel.SetInfo(showType, buttontype, type, info, value,videADKey,initADKey, (int n) =>
        {
            switch (n)
            {
                case 0:
                    //广告未观看，暂时不领取奖励
                    callback(false);
                    break;
                case 1:    //广告观看正常领取
                    callback(true);
                    if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Coin)
                    {
                        ControlsBase<UserBaseInfoControl>.Instance.addGold(info.number);
                    }
                    else
                    {
                        UpdateCoverCoins(info.number);
                    }
                    mDic.AddData(info.Data, info);
                    SaveData(true);
                    ShowTip(info.number);
                    PushRedLogToServer(info, false);
                    break;
                case 4:
                    callback(true);
                    // This changes the passed entry, which is then granted and stored: with button
                    // Five a base of 100 and AddValue 50 give 150, otherwise the shown value
                    // replaces the base.
                    if (buttontype == ConvertCoinGetPanel.ButtonType.Five)
                    {
                        info.number += value;
                    }
                    else
                    {
                        info.number = value;
                    }

                    if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Coin)
                    {
                        ControlsBase<UserBaseInfoControl>.Instance.addGold(info.number);
                    }
                    else
                    {
                        UpdateCoverCoins(info.number);
                    }
                    mDic.AddData(info.Data, info);
                    SaveData(true);
                    ShowTip(info.number);
                    PushRedLogToServer(info, true);
                    break;
            }

            // Ad statistics depend only on panel type and the result code. WealPanel counts n
            // equal to 1 as SignReward_Ad and any other code as SignInReward_Ad, and TaskView
            // splits on n equal to 0. Each "2" event fires only while its Today_ flag is false and
            // then sets the flag; other panel types send nothing.
            switch (type)
            {
                case PanelType.WealPanel:
                    if (n == 1)
                    {
                        Util.Singleton<AdControl>.Instance.UMStatistics("SignReward_Ad");

                        if (!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_SignReward_Ad2)
                        {
                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_SignReward_Ad2 = true;
                            Util.Singleton<AdControl>.Instance.UMStatistics("SignReward_Ad2");
                        }
                    }
                    else
                    {
                        Util.Singleton<AdControl>.Instance.UMStatistics("SignInReward_Ad");

                        if (!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_SignInReward_Ad2)
                        {
                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_SignInReward_Ad2 = true;
                            Util.Singleton<AdControl>.Instance.UMStatistics("SignInReward_Ad2");
                        }
                    }

                    break;

                case PanelType.TaskView:
                    if (n == 0)
                    {
                        Util.Singleton<AdControl>.Instance.UMStatistics("TaskReward_noAd");
                        if (!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_TaskReward_noAd2)
                        {
                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_TaskReward_noAd2 = true;
                            Util.Singleton<AdControl>.Instance.UMStatistics("TaskReward_noAd2");
                        }
                    }
                    else
                    {
                        Util.Singleton<AdControl>.Instance.UMStatistics("TaskReward_Ad");
                        if (!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_TaskReward_Ad2)
                        {
                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_TaskReward_Ad2 = true;
                            Util.Singleton<AdControl>.Instance.UMStatistics("TaskReward_Ad2");
                        }
                    }
                    break;
            }

        },isBanClise);

        // Opened after SetInfo, so the panel's values and result handler are passed in first.
        UIPanelManager.Instance.PushPanel(PanelType.ConvertCoinGetPanel);
    }
    #endregion

    #region 数据

    /// <summary>
    /// Band table from config: the list keeps file order, which GetRedValue relies on, and the
    /// dictionary is keyed by redTotal.
    /// </summary>
    private Dictionary<int, RedTotal> mDic_RedTotal;
    private List<RedTotal> mList_RedTotal;

    [SerializeField]
    public class RedTotal
    {
        public int redTotal { get; set; }
        public int min { get; set; }
        public int max { get; set; }
    }
    private void GetData()
    {
        // A missing or empty string starts a fresh log with room for 10 entries; otherwise the
        // JSON wrapper is turned back into the dictionary.
        string jsonStr = PlayerPrefsExtension.GetPlayerPrefsString("CONVERCOIN");
        if (jsonStr.IsNullOrEmpty())
        {
            mDic = new Dictionary<string, ConverCoinInfo>(10);
        }
        else
        {
            mDic = JsonUtility.FromJson<Serialization<string, ConverCoinInfo>>(jsonStr).ToDictionary();
        }
        // Loads the band table here so GetRedValue can use it as soon as the instance exists.
        InitRedTotal();
    }
    private void SaveData(bool isPlayAni = true)
    {
        // Either the coin animation plays or the balance is pushed to Sender.ConverCoin; in both
        // cases the whole log is then serialized and stored under "CONVERCOIN".
        if (isPlayAni)
        {
            Coins_Flower.Instance.PlayConvertCoinAni();
        }
        else
        {
            Sender.ConverCoin.Value = GetCoin;
        }

        string jsonStr = JsonUtility.ToJson(new Serialization<string, ConverCoinInfo>(mDic));

        PlayerPrefsExtension.SetPlayerPrefsString("CONVERCOIN", jsonStr);

    }
    #endregion
    private void ShowTip(double number)
    {
        // Tips appear only in the Coin version; other versions show no popup.
        if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Coin)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView(string.Format("奖励兑换币:{0}", number));
        }
    }
    private void InitRedTotal()
    {
        mList_RedTotal = Util.Singleton<ConfigDataManager>.Instance.LoadJson<RedTotal>("RedTotal");
        mDic_RedTotal = new Dictionary<int, RedTotal>(mList_RedTotal.Count);
        foreach (var redtotal in mList_RedTotal)
        {
            // Dictionary.Add throws if two bands share the same redTotal.
            mDic_RedTotal.Add(redtotal.redTotal, redtotal);
        }
    }
    public class Range
    {
        public int Max;
        public int Min;
    }
    /// <summary>
    /// A positive coins argument replaces the current balance, while 0 or the default -1 uses the
    /// balance. An empty band table leaves index at -1, and the list access then throws.
    /// </summary>
    public Range GetRedValue(int coins = -1)
    {
        double coin = Instace.GetCoin;
        if (coins > 0)
        {
            coin = coins;
        }
        int index = mList_RedTotal.Count - 1;
        // Takes the first entry whose redTotal exceeds the balance, or the last entry when none
        // does, so table order decides the band. Example: with entries 1000 then 5000, a balance
        // of 3000 picks 5000.
        for (int i = 0; i < mList_RedTotal.Count; i++)
        {
            if (coin < mList_RedTotal[i].redTotal)
            {
                index = i;
                break;
            }
        }
        RedTotal band = mList_RedTotal[index];
        return new Range()
        {
            Max = band.max,
            Min = band.min
        };
    }
}
