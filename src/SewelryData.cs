/*
 * Keeps one PeopleSewelry per person ID. InitPeopleSewelry must run for a person first; until then
 * UnlockSewelry does nothing and GetSewelryStatue returns false.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

public partial class SewelryData
{
    private Dictionary<int, PeopleSewelry> mDic_peopleSewelry = new Dictionary<int, PeopleSewelry>();

    /// <summary> 初始化 </summary>
    public void InitPeopleSewelry(int peopleID)
    {
        // A repeat init is ignored, so an existing table is not reloaded from disk.
        if (mDic_peopleSewelry.ContainsKey(peopleID)) return;
        var value = new PeopleSewelry(peopleID);
        mDic_peopleSewelry.AddData(peopleID, value);
    }
    /// <summary> 解锁首饰 </summary>
    public void UnlockSewelry(int peopleID, int sewelryID)
    {
        if (!mDic_peopleSewelry.ContainsKey(peopleID)) return;
        mDic_peopleSewelry[peopleID].Unlock(sewelryID);
    }

    public bool GetSewelryStatue(int peopleID, int sewelID)
    {
        if (!mDic_peopleSewelry.ContainsKey(peopleID)) return false;
        return mDic_peopleSewelry[peopleID].SewelryStatue(sewelID);
    }
}
