/*
 * Achievement tasks. TaskData loads task rows keyed by ID from a config file. AchieveTaskData
 * groups them by TaskType into four lists and keeps, for each list, a saved index of how many
 * targets have been claimed. AchieveTask is a lazily created single instance that returns the
 * current target of each list. The indexes persist together as one JSON object and are saved on
 * every increment. MergeCar separately bumps per-level counters on the user info.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AchieveTask : IAchieveTask
{
    private static AchieveTask mInstance;
    public static AchieveTask Instance
    {
        get
        {
            if (mInstance == null)
                mInstance = new AchieveTask();
            return mInstance;
        }
    }

    /// <summary>
    /// Built during field initialization, so config and saved indexes load when the instance is
    /// first created.
    /// </summary>
    public AchieveTaskData mAchievedata = new AchieveTaskData();

    public void Init()
    {

    }

    /// <summary>
    /// 获取列表
    /// </summary>
    /// <returns></returns>
    public List<List<TaskData.TaskInfo>> GetCountList()
    {
        // One list per TaskType group, in the order the groups were enumerated when the lists were
        // built.
        return mAchievedata.CountList;
    }


    #region task
    //任务效果

    public TaskData.TaskInfo AchieveLv_GetTargetLv()
    {
        // Returns the next target for the claimed count. An index past the last entry yields null.
        // For example, with 5 entries, indexes 0–4 return an entry and 5 returns null.
        var list = mAchievedata.mList_LvInfo;
        var index = mAchievedata.GetIndex_Lv();
        if (index >= list.Count)
        {
            return null;
        }
        return list[index];
    }
    public TaskData.TaskInfo Ads_GetTargetLv()
    {
        // Each typed list stays null unless config has at least one row of that type, so every
        // getter here needs its type present.
        var list = mAchievedata.mList_ads;
        var index = mAchievedata.GetIndex_Ads();
        if (index >= list.Count)
        {
            return null;
        }
        return list[index];
    }
    public TaskData.TaskInfo MergeCar_GetTargetLv()
    {
        var list = mAchievedata.mList_MergeCarInfo;
        var index = mAchievedata.GetIndex_MergeCar();
        if (index >= list.Count)
        {
            return null;
        }
        return list[index];
    }
    public TaskData.TaskInfo UnlockCar_GetTargetLV()
    {
        var list = mAchievedata.mList_UnlockCarInfo;
        var index = mAchievedata.GetIndex_unlockCar();
        if (index >= list.Count)
        {
            return null;
        }
        return list[index];
    }

    public void MergeCar(int Mergelv)
    {
        // Only 10, 20, …, 90 are counted. Any other level, such as 15 or 100, changes nothing.
        switch (Mergelv)
        {
            case 10:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_10++;
                break;
            case 20:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_20++;
                break;
            case 30:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_30++;
                break;
            case 40:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_40++;
                break;
            case 50:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_50++;
                break;
            case 60:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_60++;
                break;
            case 70:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_70++;
                break;
            case 80:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_80++;
                break;
            case 90:
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UnlockCar_90++;
                break;
        }
    }
    #endregion
}

public class AchieveTaskData
{
    /// <summary>
    /// The four claim indexes, saved as one JSON object under GetRewardData_key.
    /// </summary>
    private class GetRewardData
    {
        public int UnlockCarInfo_index;
        public int MergeCarInfo_index;
        public int LvInfo_index;
        public int ADS_index;
    }

    private string GetRewardData_key = "ACHIEVETASK_GETREWARDDATA";
    private Dictionary<int, TaskData.TaskInfo> mDic_info;
    /// <summary>
    /// Task rows grouped by TaskType; filled in the constructor, then split into the typed lists.
    /// </summary>
    private Dictionary<int, List<TaskData.TaskInfo>> mDic_InfoOnType = new Dictionary<int, List<TaskData.TaskInfo>>();

    public List<List<TaskData.TaskInfo>> CountList;

    public List<TaskData.TaskInfo> mList_UnlockCarInfo;
    public List<TaskData.TaskInfo> mList_MergeCarInfo;
    public List<TaskData.TaskInfo> mList_LvInfo;
    public List<TaskData.TaskInfo> mList_ads;

    private GetRewardData mRewardData;

    public void AddUnlockCar()
    {
        // Each increment is saved straight away. The matching getter then advances to the next
        // list entry, or to null past the end.
        mRewardData.UnlockCarInfo_index++;
        SaveLocakData();
    }

    public int GetIndex_unlockCar()
    {
        return mRewardData.UnlockCarInfo_index;
    }

    public void Add_MergeCar()
    {
        mRewardData.MergeCarInfo_index++;
        SaveLocakData();
    }
    public int GetIndex_MergeCar()
    {
        return mRewardData.MergeCarInfo_index;
    }

    public void Add_LvInfo()
    {
        mRewardData.LvInfo_index++;
        SaveLocakData();
    }

    public int GetIndex_Lv()
    {
        return mRewardData.LvInfo_index;
    }
    public void Add_Ads()
    {
        mRewardData.ADS_index++;
        SaveLocakData();
    }

    public int GetIndex_Ads()
    {
        return mRewardData.ADS_index;
    }

    public AchieveTaskData()
    {
        TaskData taskData;
        // The ADS version reads the default file and every other version reads the coin file.
        if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.ADS)
        {
            taskData = new TaskData("AchieveTask");
        }
        else
        {
            taskData = new TaskData("Version_Coin/AchieveTask_Coin");
        }
        mDic_info = taskData.mDic_info;
        foreach (var info in mDic_info)
        {
            var key = info.Value.TaskType;
            AddToTypeList(key, info.Value);
        }

        //整合
        CountList = new List<List<TaskData.TaskInfo>>();
        // Type 2 goes to the ads list, 6 to merge, 7 to unlock, and any other type to the level
        // list. If config has several other types, CountList gets every group but mList_LvInfo
        // keeps only the last one assigned.
        foreach (var typeGroup in mDic_InfoOnType)
        {
            switch (typeGroup.Key)
            {
                case 2:
                    mList_ads = typeGroup.Value;
                    CountList.Add(mList_ads);
                    break;
                case 6:
                    mList_MergeCarInfo = typeGroup.Value;
                    CountList.Add(mList_MergeCarInfo);
                    break;
                case 7:
                    mList_UnlockCarInfo = typeGroup.Value;
                    CountList.Add(mList_UnlockCarInfo);
                    break;
                default:
                    mList_LvInfo = typeGroup.Value;
                    CountList.Add(mList_LvInfo);
                    break;
            }
        }
        // Saved indexes are loaded last; they do not depend on the lists.
        LocalGetData();
    }

    private void AddToTypeList(int key, TaskData.TaskInfo info)
    {
        if (!mDic_InfoOnType.ContainsKey(key))
        {
            var mList = new List<TaskData.TaskInfo>();
            mList.Add(info);

            mDic_InfoOnType.Add(key, mList);
        }
        else
        {
            var mList = mDic_InfoOnType[key];
            mList.Add(info);
            mDic_InfoOnType[key] = mList;
        }
    }

    private void LocalGetData()
    {
        GetRewardData savedData = JsonUtility.FromJson<GetRewardData>(PlayerPrefsExtension.GetPlayerPrefsString(GetRewardData_key));
        // A null result is replaced with fresh indexes, all at zero.
        if (savedData == null)
            savedData = new GetRewardData();

        mRewardData = savedData;
    }

    public void SaveLocakData()
    {
        if (mRewardData != null)
        {
            // All four indexes are written together, so each save overwrites the whole progress
            // record.
            string info = JsonUtility.ToJson(mRewardData);
            Debug.Log("成就进度保存:" + info);
            PlayerPrefsExtension.SetPlayerPrefsString(GetRewardData_key, info);
        }
    }
}

public class TaskData
{
    private string mFileName;
    public Dictionary<int, TaskInfo> mDic_info { get; private set; }

    public TaskData(string fileName)
    {
        mFileName = fileName;
        GetBaseData();
    }

    private void GetBaseData()
    {
        
        var loadData = Util.Singleton<ConfigDataManager>.Instance.LoadJson<TaskInfo>(mFileName);
        // Rows are keyed by their own ID, not by file position.
        mDic_info = new Dictionary<int, TaskInfo>(loadData.Count);
        foreach (var info in loadData)
        {
            mDic_info.AddData(info.ID, info);
        }
    }

    /// <summary>
    /// Row shape for achievement config; the reward amounts are ints here, unlike DayTask.TaskInfo.
    /// </summary>
    public class TaskInfo
    {
        public int ID;
        public string Title;
        public int TaskType;
        public int TaskNumber;                      //任务指标
        public int RewardType;                      //奖励类型  2 宝石    10 点券
        public int RewardNumber;
        public int RewardType2;                     //奖励类型2  2 宝石    10 点券
        public int Rewardnumber2;
    }
}
