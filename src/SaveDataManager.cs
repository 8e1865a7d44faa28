/*
 * Saves and restores the whole game state as one SaveData object under a single key. SaveDate has
 * CarControl record its cars, carries the running theme's speed-up countdown forward, stamps the
 * save time, then writes user info and both car dictionaries together. LoadDate reads the object
 * back and puts a fresh default in place of each missing piece, so a first launch starts from
 * empty data.
 */
using System;
using System.Collections.Generic;
using BayatGames.SaveGamePro;

/// <summary>
/// 存档: 玩家信息和两个主题停车格上的车辆, 用 SaveGame 存在键 GAME_USERINFO
/// (不放 PlayerPrefs: 第一次进入引导时 GuidePanel 会清空 PlayerPrefs)
/// </summary>
public class SaveDataManager : Util.Singleton<SaveDataManager>
{
    const string SaveKey = "GAME_USERINFO";

    public class SaveData
    {
        public UserInfo m_UserInfo;
        public Dictionary<int, CarInfo> m_dictCarInfo;
        public Dictionary<int, CarInfo> m_dictBeachCarInfo;
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveDate()
    {
        UserInfo info = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo;
        CarControl carControl = ControlsBase<CarControl>.Instance;
        // SaveCarInfo runs first, and the theme id it returns picks whose speed-up time and
        // timestamp are updated below.
        int themeId = carControl.SaveCarInfo();
        //记录正在运行的主题的剩余加速时间和存档时间
        long now = TimeUtil.GetTimeStamp(true);
        if (themeId == 0)
        {
            info.SpeedUpTime = GetSpeedUpTime(info.SpeedUpTime, now - info.RealTimeStamp);
            info.RealTimeStamp = now;
        }
        else
        {
            info.BeachSpeedUpTime = GetSpeedUpTime(info.BeachSpeedUpTime, now - info.BeachRealTimeStamp);
            info.BeachRealTimeStamp = now;
        }
        SaveData data = new SaveData
        {
            m_UserInfo = info,
            m_dictCarInfo = carControl.m_dictCarInfo,
            m_dictBeachCarInfo = carControl.m_dictBeachCarInfo
        };
        SaveGame.Save(SaveKey, data);
    }

    /// <summary>
    /// 加速中是界面上的剩余时间; 没在加速时, 上次存下的剩余时间随经过的时间减少
    /// </summary>
    int GetSpeedUpTime(int lastSpeedUpTime, long passTime)
    {
        GameView view = ViewBase<GameView>.Instance;
        if (view != null && view.m_IsSpeedUp)
        {
            return (int)view.m_SpeedUpTime;
        }
        // Example: 300 seconds left at the last save and 120 seconds passed gives 180; 400 seconds
        // passed is clamped to 0 instead of going negative.
        return (int)Math.Max(0, lastSpeedUpTime - passTime);
    }

    /// <summary>
    /// 读取存档到 UserBaseInfoControl 和 CarControl, 没有存档时为初始值
    /// </summary>
    public void LoadDate()
    {
        SaveData data = SaveGame.Load<SaveData>(SaveKey) ?? new SaveData();
        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo = data.m_UserInfo ?? new UserInfo();
        ControlsBase<CarControl>.Instance.m_dictCarInfo = data.m_dictCarInfo ?? new Dictionary<int, CarInfo>();
        ControlsBase<CarControl>.Instance.m_dictBeachCarInfo = data.m_dictBeachCarInfo ?? new Dictionary<int, CarInfo>();
    }
}
