/*
 * Base model for a helper who unlocks at a level and carries a secretary value, reward-claim flags
 * per config row, and skip entries, all persisted in PlayerPrefs. Subclasses set mPlayerfabKey and
 * then call InitSecretary and SecretaryRewardInfoInit from their constructors. Every save key is
 * built from that string, so it must be set first. SecretaryRewardInfoInit builds reward rows from
 * HelperSystemData for this helper's ID, loads the saved claims and skip entries, and copies the
 * saved flags onto the rows. GetReward updates both structures, and SaveData writes claims and
 * skip entries back as JSON.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

public class Helper
{
    public string Name { get; private set; }
    public int ID;
    public int UnlockLV { get; private set; }
    public string Work { get; private set; }
    public bool IsUnlock { get; private set; }
    public int MakeMoneyNumber { get; private set; }
    public int CountMakeMoney { get; private set; }
    public int MaxNumber { get; private set; }
    /// <summary>
    /// Read and written directly under mPlayerfabKey + "USINGSKIP". Before any write it returns 1,
    /// the ID of the only skip entry unlocked by default.
    /// </summary>
    public int UsingSkipID
    {
        get
        {
            return PlayerPrefsExtension.GetPlayerPrefsInt(mPlayerfabKey + "USINGSKIP", 1);
        }
        set
        {
            PlayerPrefsExtension.SetPlayerPrefsInt(mPlayerfabKey + "USINGSKIP", value);
        }
    }


    /// <summary>
    /// The base class keeps this only in memory; the subclasses shown also persist it and publish
    /// it.
    /// </summary>
    public int MSecretary
    {
        get;
        protected set;
    }
    /// <summary>
    /// Never set by the base class. Each subclass assigns it before calling the init methods,
    /// because the "_DATA", "_SKIP" and "USINGSKIP" keys are all built from it.
    /// </summary>
    protected string mPlayerfabKey;

    public Helper(string name, int id, int lv, string work, int moneyNumber, int maxNumber)
    {
        Name = name;
        ID = id;
        UnlockLV = lv;
        Work = work;
        MakeMoneyNumber = moneyNumber;
        MaxNumber = maxNumber;
    }

    public virtual void InitSecretary()
    {

    }

    public virtual void UpdateSecretary(int value)
    {
        // The base version adds in memory only, so nothing survives a restart.
        MSecretary = MSecretary + value;
    }

    public void CheckUnlock(int lv)
    {
        // With UnlockLV 5, level 4 locks and level 5 unlocks. Every call at or above the threshold
        // calls StartMakeMoney again, which does nothing in the base class.
        if (lv < UnlockLV)
        {
            IsUnlock = false;
        }
        else
        {
            IsUnlock = true;

            //开始累积金币
            StartMakeMoney();
        }
    }

    public virtual void StartMakeMoney()
    {

    }

    /// <summary>
    /// 工作累积金币
    /// </summary>
    /// <param name="value"></param>
    private void MakeMoney(int value)
    {
        // Adds, then caps at MaxNumber. With 90 held, a max of 100 and 25 added, the sum of 115 is
        // clamped to 100.
        CountMakeMoney += value;

        if (CountMakeMoney > MaxNumber)
            CountMakeMoney = MaxNumber;
    }

    public int GetWorkReward()
    {
        // Returns everything accumulated and resets it to zero, so each amount can be collected
        // once.
        var reward = CountMakeMoney;

        CountMakeMoney = 0;

        return reward;
    }
    #region  小姐姐
    public Dictionary<int, Secretary> mDic_Secretary;
    protected Dictionary<int, GetSecretaryRewardInfo> mDic_GetSecretaryRewardInfo;
    public Dictionary<int, HelperPanel.PeopleSkip> mDic_SkipInfo { get; protected set; }

    public virtual void SecretaryRewardInfoInit()
    {
        Override_SecretaryRewardInfoInit();
    }

    private void Override_SecretaryRewardInfoInit()
    {
        var data = HelperSystemData.Instance.GetData(ID);
        // Rows are keyed by their config ID. A duplicate ID in this helper's rows would make
        // Dictionary.Add throw.
        mDic_Secretary = new Dictionary<int, Secretary>(data.Count);
        foreach (var helperdata in data)
        {
            Secretary attribute = new Secretary();
            attribute.ID = helperdata.ID;
            attribute.TargetValue = helperdata.TargetValue;
            attribute.Type = helperdata.Type;
            attribute.rewardNmber = helperdata.rewardNmber;
            attribute.video = helperdata.video;
            mDic_Secretary.Add(attribute.ID, attribute);
        }

        // Loaded after the rows are built, so the saved flags below have rows to land on.
        mDic_GetSecretaryRewardInfo = GetSecretaryData();
        mDic_SkipInfo = GetSkipData();

        //加载已完成数据
        foreach (var savedInfo in mDic_GetSecretaryRewardInfo)
        {
            // Only saved entries whose key matches a row ID are applied; the others are ignored.
            // Default claim entries are keyed 0 to count−1, so they match rows only where config
            // IDs use the same numbers.
            if (mDic_Secretary.ContainsKey(savedInfo.Key))
                mDic_Secretary[savedInfo.Key].IsGetReward = savedInfo.Value.IsGetReward;
        }
    }

    public void GetReward(int id)
    {
        // Marks the claim in the persisted dictionary, adding an entry if it is absent. The row
        // copy is updated next so the two agree before saving.
        if (mDic_GetSecretaryRewardInfo.ContainsKey(id))
            mDic_GetSecretaryRewardInfo[id].IsGetReward = true;
        else
            mDic_GetSecretaryRewardInfo.Add(id, new GetSecretaryRewardInfo()
            {
                ID = id,
                IsGetReward = true
            });

        if (mDic_Secretary.ContainsKey(id))
            mDic_Secretary[id].IsGetReward = true;
        else
            mDic_GetSecretaryRewardInfo[id] = new GetSecretaryRewardInfo()
            {
                ID = id,
                IsGetReward = true
            };

        // Persists claims and skip entries right away, so a claim survives a restart.
        SaveData();
    }

    /// <summary>
    /// 获取秘书数据
    /// </summary>
    /// <returns></returns>
    protected Dictionary<int, GetSecretaryRewardInfo> GetSecretaryData()
    {
        var PlayerPrefsKey = mPlayerfabKey + "_DATA";

        // With nothing saved, defaults are built with keys 0 to count−1, all unclaimed. Three rows
        // give keys 0, 1 and 2. They are only written when SaveData runs.
        if (PlayerPrefsExtension.GetPlayerPrefsString(PlayerPrefsKey).IsNullOrEmpty())
        {
            var defaults = new Dictionary<int, GetSecretaryRewardInfo>();
            var rows = HelperSystemData.Instance.GetData(ID);

            for (int i = 0; i < rows.Count; i++)
            {
                defaults.Add(i, new GetSecretaryRewardInfo()
                {
                    ID = i,
                    IsGetReward = false
                });
            }
            return defaults;
        }
        else
        {
            Debug.Log(PlayerPrefsKey + ":" + PlayerPrefsExtension.GetPlayerPrefsString(PlayerPrefsKey));
            // The JSON holds a Serialization wrapper, which ToDictionary turns back into the keyed
            // form.
            return JsonUtility.FromJson<Serialization<int, GetSecretaryRewardInfo>>(PlayerPrefsExtension.GetPlayerPrefsString(PlayerPrefsKey)).ToDictionary();
        }

    }
    protected Dictionary<int, HelperPanel.PeopleSkip> GetSkipData()
    {

        var PlayerPrefsKey = mPlayerfabKey + "_SKIP";

        if (PlayerPrefsExtension.GetPlayerPrefsString(PlayerPrefsKey).IsNullOrEmpty())
        {
            var defaults = new Dictionary<int, HelperPanel.PeopleSkip>();

            // Default skip entries: 1 is unlocked with a Sercretary value of 0. Entry 2 (100) and
            // entry 3 (10000) are locked. None is in use.
            defaults.Add(1, new HelperPanel.PeopleSkip()
            {
                Sercretary = 0,
                IsUnlock = true,
                IsUsing = false
            });
            defaults.Add(2, new HelperPanel.PeopleSkip()
            {
                Sercretary = 100,
                IsUnlock = false,
                IsUsing = false
            });
            defaults.Add(3, new HelperPanel.PeopleSkip()
            {
                Sercretary = 10000,
                IsUnlock = false,
                IsUsing = false
            });

            return defaults;
        }
        else
        {
            Debug.Log(PlayerPrefsKey + ":" + PlayerPrefsExtension.GetPlayerPrefsString(PlayerPrefsKey));
            return JsonUtility.FromJson<Serialization<int, HelperPanel.PeopleSkip>>(PlayerPrefsExtension.GetPlayerPrefsString(PlayerPrefsKey)).ToDictionary();
        }
    }
    private void SaveData()
    {
        var SecretaryDataKey = mPlayerfabKey + "_DATA";
        if (SecretaryDataKey.IsNullOrEmpty()) return;
        // If claims were never loaded, nothing is written at all, and that includes the skip data
        // below.
        if (mDic_GetSecretaryRewardInfo == null) return;
        var serialized = new Serialization<int, GetSecretaryRewardInfo>(mDic_GetSecretaryRewardInfo);
        string jsonstr = JsonUtility.ToJson(serialized);
        Debug.Log(SecretaryDataKey + ":" + jsonstr);
        PlayerPrefsExtension.SetPlayerPrefsString(SecretaryDataKey, jsonstr);

        //Skip
        var SkipArray = new Serialization<int, HelperPanel.PeopleSkip>(mDic_SkipInfo);
        string SkipJsonStr = JsonUtility.ToJson(SkipArray);
        var skipKey = mPlayerfabKey + "_SKIP";
        Debug.Log($"存储:{skipKey}" + ":" + SkipJsonStr);
        PlayerPrefsExtension.SetPlayerPrefsString(skipKey, SkipJsonStr);
    }

    #endregion
}
