/*
 * Keeps a persistent log of cash withdrawal requests, keyed by sequential ID and stored through
 * SaveGamePro under one key. Construction loads the log via the virtual LoadData, queries read the
 * in-memory dictionary, and AddWithdrawLog saves after each insert. PushWithdraw only converts the
 * amount and forwards it to the WeChat withdrawal call, passing its result to the caller; it does
 * not add a log entry.
 */
using System;
using System.Collections.Generic;
using BayatGames.SaveGamePro;

namespace Withdraw
{
    public class WithdrawInfo : WithdrawBase
    {
        public override void LoadData()
        {
            base.LoadData();
        }

        //保存数据
        public override void SaveData()
        {
           
            base.SaveData();
        }
    }

    public class WithdrawData
    {
        public int ID;//单号
        public float value;//兑换金额
        /// <summary>
        /// Defaults to the game clock at creation; AddWithdrawLog overwrites it with the given
        /// time.
        /// </summary>
        public DateTime pushTime = GameClock.GetGameTime;//提交时间
        public DateTime ToAccountTime;//到账时间
    }

    public class WithdrawBase : IWithdrawInfo
    {
        /// <summary>
        /// Null until LoadData runs; the constructor loads it, so later methods can use it
        /// directly.
        /// </summary>
        private Dictionary<int, WithdrawData> mDic;

        public WithdrawBase()
        {
            LoadLog();
        }

        public void LoadLog()
        {
            LoadData();
        }

        /// <summary>
        /// 得到兑换日志
        /// </summary>
        public List<WithdrawData> GetLogInfo()
        {
            List<WithdrawData> logList = new List<WithdrawData>(mDic.Count);
            foreach (var item in mDic)
                logList.Add(item.Value);
            return logList;
        }

        /// <summary>
        /// 是否已提交过兑现记录
        /// </summary>
        public bool IsHaveWithdrawLog(float value)
        {
            bool isHave = false;//是否已领过
            foreach (var item in mDic)
            {
                // Exact float equality against each stored amount.
                if (value == item.Value.value)
                {
                    isHave = true;
                    break;
                }
            }
            return isHave;
        }

        /// <summary>
        /// 提交兑现
        /// </summary>
        public void PushWithdraw(float value, Action<bool> callback)
        {
            UnityEngine.Debug.LogWarning($"传入提现数据:{value}");
            // Scales by 10000 and truncates toward zero, e.g. 1.5 becomes 15000.
            int money = (int)(value * 10000);
            UnityEngine.Debug.LogWarning($"提交金额:{money}");
            WeChatContral.Instance.Withdraw(money, (isPushed) =>
            {
                callback.Invoke(isPushed);
            });
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public virtual void LoadData()
        {
            UnityEngine.Debug.Log($"加载提现数据...");
            // A missing save yields null here, so an empty log replaces it.
            mDic = SaveGame.Load<Dictionary<int, WithdrawData>>("GAME_WITHDRWA");
            if (mDic == null)
            {
                mDic = new Dictionary<int, WithdrawData>();
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        public virtual void SaveData()
        {
            if (mDic == null)
                return;
            SaveGame.Save<Dictionary<int, WithdrawData>>("GAME_WITHDRWA", mDic);
        }

        //清除数据
        public void CleanData()
        {
            // Both the stored copy and the in-memory log are emptied.
            SaveGame.Delete("GAME_WITHDRWA");
            mDic.Clear();
        }

        /// <summary>
        /// 增加现金兑换记录
        /// </summary>
        public void AddWithdrawLog(float mvalue, DateTime pushTime, DateTime toAccountTime)
        {
            UnityEngine.Debug.Log("增加兑换现金记录:" + mvalue);
            // Next ID is count plus one, e.g. three entries give ID 4; after CleanData numbering
            // restarts at 1.
            int id = mDic.Keys.Count + 1;
            mDic.AddData(id, (new WithdrawData() { ID = id, value = mvalue, pushTime = pushTime, ToAccountTime = toAccountTime }));
            // Writes the whole dictionary on every addition.
            SaveData();
        }
    }
}
