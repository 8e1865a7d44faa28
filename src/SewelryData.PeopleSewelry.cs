/*
 * A per-person unlock table saved with SaveGamePro under "People_sewelry_" plus the person ID. The
 * constructor loads it, falling back to an empty table, and logs its contents. Unlock records
 * true, saves the whole table and logs again. SewelryStatue reports the stored flag, and false for
 * an ID never recorded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using BayatGames.SaveGamePro;

public partial class SewelryData
{
    private class PeopleSewelry
    {
        private int mPeopleID;
        private Dictionary<int, bool> mDic;

        public PeopleSewelry(int peopleID)
        {
            mPeopleID = peopleID;
            LoadData();
            LogData();
        }

        /// <summary> 解锁首饰 </summary>
        public void Unlock(int serwelryID)
        {
            Debug.Log("解锁首饰:" + mPeopleID + "-" + serwelryID);
            mDic.AddData(serwelryID, true);
            // The whole table is written on every unlock, so one change persists immediately.
            SaveData();
            LogData();
        }

        /// <summary> 首饰装备状态 </summary>
        public bool SewelryStatue(int serwelryID)
        {
            // An unknown ID is reported as false rather than throwing.
            if (!mDic.ContainsKey(serwelryID)) return false;
            return mDic[serwelryID];
        }

        private void LoadData()
        {
            mDic = SaveGame.Load<Dictionary<int, bool>>("People_sewelry_" + mPeopleID);
            // A load with no saved table yields null, so an empty table is used instead.
            if (mDic == null)
                mDic = new Dictionary<int, bool>();
        }

        public void SaveData()
        {
            SaveGame.Save("People_sewelry_" + mPeopleID, mDic);
        }


        private void LogData()
        {
            Debug.LogWarning("刷新首饰数据");
            foreach (var data in mDic)
            {
                Debug.Log(data.Key + ":" + data.Value.ToString());
            }
            Debug.LogWarning("刷新结束");
        }
    }
}
