/*
 * Holds the online-time reward rows from config and today's TodayAchieve value for each row. That
 * value is persisted as a dash-joined string under a key that starts with today's date. The
 * constructor loads both, and SaveData writes the values back in the same positional form.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

public class OnLineFCT
{
    public Dictionary<int,OnLineData> mDic;
    public OnLineFCT()
    {
        GetRewardData();
    }
    [System.Serializable]
    public class OnLineData
    {
        public int ID;
        public int TargetTime;
        public int RewardNumber;
        public int TodayAchieve;
    }

    public int GetTime()
    {
        return ReckonTime.GetRunTime;
    }

    private void GetRewardData()
    {
        mDic = new Dictionary<int, OnLineData>();
        var loadData = Util.Singleton<ConfigDataManager>.Instance.LoadJson<OnLineData>("OnLineReward");
        foreach (var info in loadData)
        {
            mDic.AddData(info.ID, info);
        }

        // The key changes with the date, so on a new day nothing saved is found and every
        // TodayAchieve keeps its config value.
        var saved = PlayerPrefsExtension.GetPlayerPrefsString($"{TimeExtension.GetToday()}ONLINEREWARD");
        if (!saved.IsNullOrEmpty())
        {
            // Position i holds the value for ID i+1. "1-0-2" sets ID 1 to 1, ID 2 to 0 and ID 3 to
            // 2. A position without a matching ID throws.
            string[] values = saved.Split('-');
            for (int i = 0; i < values.Length; i++)
            {
                var id = i + 1;
                mDic[id].TodayAchieve = values[i].TryParseInt();
            }
        }
    }

    public void SaveData()
    {
        string str = null;
        foreach (var info in mDic)
        {
            // The first value goes in without a dash, so values 1, 0, 2 become "1-0-2". The string
            // starts null, so an empty dictionary saves null.
            if (str.IsNullOrEmpty())
                str += info.Value.TodayAchieve;
            else
                str += "-" + info.Value.TodayAchieve;
        }
        PlayerPrefsExtension.SetPlayerPrefsString($"{TimeExtension.GetToday()}ONLINEREWARD", str);
    }
}
