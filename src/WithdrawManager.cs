/*
 * Static front for one shared Withdraw.WithdrawInfo object holding the withdrawal log. Init must
 * run first: it creates that object once and sets mIsInit. Until then the read and push methods
 * log an error through IsInitThis and fall back to a null log, a true answer, or a false callback.
 * CleanAllData clears the existing object without resetting initialization, and TestAll runs the
 * whole flow with debug output.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*********************************************
* 模块名称:提现管理器， 所有的 提现功能都在这个类中诛
* 开发语言:C#
* 创建时间:2019.09.24
* 功能子项:
           1.初始化
           2.获取提现的所有提现记录
           3.是否有提现记录
           5.提现
           6.清除数据
* *******************************************/
public class WithdrawManager {

    public static void Init()
    {
        // Later calls return here, so the existing log object and its entries are kept.
        if (mIsInit)
        {
            return;
        }
        Debug.Log("初始化钱包...");
        mWithdrawInfo = new Withdraw.WithdrawInfo();
        mIsInit = true;
    }
    public static void CleanAllData()
    {
        if (!mIsInit)
        {
            return;
        }
        Debug.Log("清除所有的数据");
        // mIsInit stays true and the same object is kept; its log is cleared, stored and in memory.
        mWithdrawInfo.CleanData();
    }

    public static void TestAll()
    {
        Init();
        CleanAllData();
        // After clearing, a fresh object replaces the shared one, so the first printout reads from
        // a new instance.
        mWithdrawInfo = new Withdraw.WithdrawInfo();
        List<Withdraw.WithdrawData> logDatas = GetWithdrawLog();
        Debug.Log("打印信息...");
        foreach (Withdraw.WithdrawData data in logDatas)
        {
            Debug.Log(data.pushTime + ":" + data.value);
        }

        // Pushes a value of 0.5 with no callback, then prints the log again.
        PushWithdraw(0.5f, null);
        Debug.Log("打印信息...");
        foreach (Withdraw.WithdrawData data in GetWithdrawLog())
        {
            Debug.Log(data.pushTime + ":" + data.value);
        }
    }
    /// <summary>
    /// 获取提现的日志记录，按照时间进行倒序排序
    /// </summary>
    public static List<Withdraw.WithdrawData> GetWithdrawLog()
    {
        if (!IsInitThis)
        {
            return null;
        }

        return mWithdrawInfo.GetLogInfo();
    }

    /// <summary>
    /// 是否拥有某个日志信息
    /// 1.可以解决不让玩家查看所有的数据，仅仅只是显示一部分的数据
    ///        1.1具有多少的数据不让玩家知道
    ///        1.2按照一定的规则来显示出来
    /// 2.可以不必所有的数据都显示
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static bool IsHaveWithdrawLog(float value)
    {
        if (!IsInitThis)
        {
            // Without initialization this answers true rather than false.
            return true;
        }

        return mWithdrawInfo.IsHaveWithdrawLog(value);
    }

    /// <summary>
    /// 提现
    /// </summary>
    public static void PushWithdraw(float value,Action<bool> callback)
    {
        if (!IsInitThis)
        {
            // The callback is invoked immediately with false, so the caller still hears back when
            // nothing was pushed.
            callback(false);
            return;
        }
        mWithdrawInfo.PushWithdraw(value, callback);
    }

    public static  void AddDataToLocalLog(float value,DateTime pushTime,DateTime toAccounTime)
    {
        mWithdrawInfo.AddWithdrawLog(value, pushTime, toAccounTime);
    }
    static bool IsInitThis
    {
        get
        {
            // Each guarded call made before Init passes through here and writes one error line.
            if (mIsInit)
            {
                return true;
            }
            else
            {

                Debug.LogError("未初始化或者初始化失败");
                return false;
            }
        }

    }

    private static Withdraw.WithdrawInfo mWithdrawInfo;
    private static bool mIsInit = false;
}
