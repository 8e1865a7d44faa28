/*
 * Keeps a per-day count of how many times each investment id was started, saved with SaveGamePro
 * under INVEST_ID_DATA. The constructor loads the saved record and replaces it with a fresh one,
 * with every listed id at 0, when nothing is saved or the saved LastTime falls on a different
 * GameClock date. LastTime is set only when a fresh record is made, so the day compared is the day
 * that record began. UpdateInvest raises one id's count and saves at once, while the query methods
 * only read the record in memory.
 */
using System.Collections.Generic;
using System;
using BayatGames.SaveGamePro;
using System.Linq;
public interface IInvestIdData 
{
    //判断该游戏中是否最大数额度了
    bool IsGetMaxInvest(int id);
    //获取今日该投资项目次数
    int GetInvestTime(int id);
    //返回投资标签如 [1/3]
    string GetInvestIDNumber(int id);
    //是否重置
    bool Reset();
    //重置
    void ResetData();
    //更新投资
    void UpdateInvest(int id);
}

public class InvestIdData : IInvestIdData
{
    /// <summary>
    /// 投资存储数据格式
    /// </summary>
    public class InvestData
    {
        //记录最后一次投资时间
        public DateTime LastTime;
        //投资次数
        public Dictionary<int, int> mInvesetId;
    }
    private InvestData mInvestData;
    private List<int> mIdList;
    //单个投资最大数
    private int mMaxInvest;
    /// <summary>
    /// Reset loads mInvestData as a side effect, and ResetData replaces it on a new day, so
    /// mInvestData is set either way. A fresh record reaches disk only on the next UpdateInvest.
    /// </summary>
    public InvestIdData(List<int> idList, int maxInvest)
    {
        mIdList = idList;
        mMaxInvest = maxInvest;
        if (Reset())
        {
            ResetData();
        }
    }
    public bool IsGetMaxInvest(int id)
    {
        var CurrInvest = mInvestData.mInvesetId.TryGet(id);
        // Because the test is ≥, a count equal to the maximum already blocks. With a maximum of
        // 100, the 100th start is allowed and the 101st is refused.
        return CurrInvest >= mMaxInvest;
    }
    public int GetInvestTime(int id)
    {
        return mInvestData.mInvesetId.TryGet(id);
    }
    /// <summary>
    /// 用于界面显示例如: [1/3]
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetInvestIDNumber(int id)
    {
        var CurrInvest = mInvestData.mInvesetId.TryGet(id);
        // A count of 2 with a maximum of 100 gives "[2/100]".
        return "[" + CurrInvest + "/" + mMaxInvest + "]";
    }
    /// <summary>
    /// 判断日期是否相同，相同的话从投资字典中获取数据，不相同则新建字典，而不用重置数据
    /// </summary>
    /// <returns></returns>
    public bool Reset()
    {
        bool mIsreset = false;
        mInvestData = SaveGame.Load<InvestData>("INVEST_ID_DATA");
        if(mInvestData == null)
        {
            mIsreset = true;
        }
        else
        {
            var mDate = mInvestData.LastTime;
            // Only the calendar dates are compared, so the time of day does not matter.
            if (GameClock.GetGameTime.Date != mDate.Date)
            {
                mIsreset = true;
            }
            else
            {
                mIsreset = false;
            }
        }
     
        return mIsreset;
    }

    public void ResetData()
    {
        mInvestData = new InvestData();
        mInvestData.LastTime = GameClock.GetGameTime;
        mInvestData.mInvesetId = new Dictionary<int, int>(mIdList.Count);
        foreach (var item in mIdList)
        {
            mInvestData.mInvesetId.AddData(item, 0);
        }
    }
    public void UpdateInvest(int id)
    {
        // Writes the incremented count back with AddData and then saves the whole record
        // immediately.
        var CurrInvest = mInvestData.mInvesetId.TryGet(id);
        CurrInvest++;
        mInvestData.mInvesetId.AddData(id, CurrInvest);
        SaveData();
    }
    private void SaveData()
    {
        SaveGame.Save<InvestData>("INVEST_ID_DATA", mInvestData);
    }
}
