/*
 * Tracks daily task progress and reward claims, keyed to the current day. A lazily created single
 * instance loads that day's save in its constructor. Task definitions are read from config on the
 * first access to GetTaskInfos, using the coin file when that version is active. Progress values
 * come live from the user info object, not from the saved data. Claims are stored as separate
 * integer prefs under the day key plus the task ID. GetToday_key caches its string on first use,
 * so every key stays fixed for the life of the instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using System;

public class DayTask
{
    /// <summary>
    /// Created on the first Instance access; the constructor loads the save for today's key
    /// straight away.
    /// </summary>
    private static DayTask mInstance;

    private Dictionary<int, TaskInfo> mDic_taskInfo;
    private DayTaskData mdata;
    private string mToday;

    public static DayTask Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new DayTask();
            return mInstance;
        }
    }

    public DayTask()
    {
        GetData();
    }

    public Dictionary<int, TaskInfo> GetTaskInfos
    {
        get
        {
            // Loaded only on the first read; later reads return the cached dictionary without
            // rereading config.
            if (mDic_taskInfo == null)
                GetFileData();
            return mDic_taskInfo;
        }
    }

    private void GetFileData()
    {
        var list = Util.Singleton<ConfigDataManager>.Instance.LoadJson<TaskInfo>("DayTask");
        // The default file is always loaded first. In the coin version it is read and then
        // discarded in favour of the coin list.
        if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Coin)
        {
            list = Util.Singleton<ConfigDataManager>.Instance.LoadJson<TaskInfo>("Version_Coin/DayTask_Coin");
        }
        // Sized from the list count; entries are keyed by each row's own ID, not by list position.
        mDic_taskInfo = new Dictionary<int, TaskInfo>(list.Count);
        foreach (var info in list)
        {
            mDic_taskInfo.AddData(info.ID, info);
        }
    }

    public DayTaskList GetDayTaskList
    {
        get
        {
            return mdata.mTaskList;
        }
    }

    private string GetToday_key
    {
        get
        {
            // Computed once and cached. If GetToday returns D, the key is "TASK_D" for every later
            // call on this instance.
            if (mToday.IsNullOrEmpty())
            {
                mToday = "TASK_" + TimeExtension.GetToday();
            }
            return mToday;
        }
    }

    private void GetData()
    {
        mdata = new DayTaskData();

        var savedJson = PlayerPrefsExtension.GetPlayerPrefsString(GetToday_key);
        // No string saved for today means a fresh list with every counter at zero.
        if (savedJson.IsNullOrEmpty())
        {
            mdata.mTaskList = new DayTaskList();
        }
        else
        {
            // Replaces the whole data object, including the list built above, with the
            // deserialized one.
            mdata = JsonUtility.FromJson<DayTaskData>(savedJson);
        }
    }

    public bool IsReceiveReward(int id)
    {
        // Any nonzero stored value counts as claimed, and ReceiveReward writes 1. For id 3 the key
        // read is GetToday_key + "_3".
        if (PlayerPrefsExtension.GetPlayerPrefsInt(GetToday_key + "_" + id) != 0)
        {
            return true;
        }
        return false;
    }

    public int GetSchedule(int id)
    {
        int schedule = 0;
        // Cases 3 and 4 both read TodayWatchAd, so those two tasks share one counter. IDs outside
        // 1–9 fall through and return 0.
        switch (id)
        {
            case 1:
                schedule = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayUnlockNewCar;
                break;
            case 2:
                schedule = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayFreeLottery;
                break;
            case 3:
                schedule = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd;
                break;
            case 4:
                schedule = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd;
                break;
            case 5:
                schedule = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayShopBuyCar;
                break;
            case 6:
                schedule = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayBallom;
                break;
            case 7:
                schedule = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCoinCar;
                break;
            case 8:
                schedule = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayMergeCar;
                break;
            case 9:
                schedule = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCompleteInest;
                break;
        }
        return schedule;
    }

    public void ReceiveReward(int id)
    {
        // The claim flag goes under the per-ID key. SaveData then also rewrites the whole task
        // list under the bare day key.
        PlayerPrefsExtension.SetPlayerPrefsInt(GetToday_key + "_" + id, 1);

        SaveData();
    }

    public void SaveData()
    {
        // Guards only against a null data object; the list inside is written as it is.
        if (mdata != null)
        {
            PlayerPrefsExtension.SetPlayerPrefsString(GetToday_key, JsonUtility.ToJson(mdata));
        }
    }

    /// <summary>
    /// Row shape for the daily task config. RewardNumber and Rewardnumber2 are strings here, unlike
    /// the int fields in TaskData.TaskInfo.
    /// </summary>
    public class TaskInfo
    {
        public int ID;
        public string Title;
        public int TaskType;
        public int TaskNumber;                      //任务指标
        public int RewardType;                      //奖励类型  2 宝石    10 点券
        public string RewardNumber;
        public int RewardType2;                     //奖励类型2  2 宝石    10 点券
        public string Rewardnumber2;
    }
}
