using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 存档: 玩家信息和两个主题停车格上的车辆, 以 JSON 存在 PlayerPrefs 的 GAME_USERINFO
/// </summary>
public class SaveDataManager : Util.Singleton<SaveDataManager>
{
    const string SaveKey = "GAME_USERINFO";

    public class SaveData
    {
        public UserInfo m_UserInfo;
        public List<CarInfo> m_CarInfo;
        public List<CarInfo> m_BeachCarInfo;
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveDate()
    {
        UserInfo info = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo;
        CarControl carControl = ControlsBase<CarControl>.Instance;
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
            m_CarInfo = new List<CarInfo>(carControl.m_dictCarInfo.Values),
            m_BeachCarInfo = new List<CarInfo>(carControl.m_dictBeachCarInfo.Values)
        };
        PlayerPrefs.SetString(SaveKey, JsonMapper.ToJson(data));
        PlayerPrefs.Save();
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
        return (int)Math.Max(0, lastSpeedUpTime - passTime);
    }

    /// <summary>
    /// 读取存档到 UserBaseInfoControl 和 CarControl, 没有存档时为初始值
    /// </summary>
    public void LoadDate()
    {
        string json = PlayerPrefs.GetString(SaveKey, "");
        SaveData data = string.IsNullOrEmpty(json) ? new SaveData() : JsonMapper.ToObject<SaveData>(json);
        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo = data.m_UserInfo ?? new UserInfo();
        CarControl carControl = ControlsBase<CarControl>.Instance;
        carControl.m_dictCarInfo.Clear();
        carControl.m_dictBeachCarInfo.Clear();
        foreach (CarInfo item in data.m_CarInfo ?? new List<CarInfo>())
        {
            carControl.m_dictCarInfo[item.Id] = item;
        }
        foreach (CarInfo item in data.m_BeachCarInfo ?? new List<CarInfo>())
        {
            carControl.m_dictBeachCarInfo[item.Id] = item;
        }
    }
}
