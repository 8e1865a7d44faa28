/*
 * Holds the unlock level of each feature as settable static int properties, and exposes six of
 * them as a lazily built list.
 */
using System.Collections.Generic;

public class LevelUnlockInfo
{
    /// <summary>
    /// 助手解锁
    /// </summary>
    public static int Unlock_Helper { set; get; } = 5;

    /// <summary>
    /// 加速解锁
    /// </summary>
    public static int Unlock_SpeedUp { set; get; } = 7;

    /// <summary>
    /// 理财解锁
    /// </summary>
    public static int Unlock_Invest { set; get; } = 3;

    /// <summary>
    /// 车辆商店
    /// </summary>
    public static int Unlock_CarShop { set; get; } = 5;

    /// <summary>
    /// 转盘解锁
    /// </summary>
    public static int Unlock_TurnTable { set; get; } = 6;

    /// <summary>
    /// 任务解锁
    /// </summary>
    public static int Unlock_Task { set; get; } = 4;

    /// <summary>
    /// Lv宝箱
    /// </summary>
    public static int Unlock_Max { set; get; } = 8;

    private static List<int> mList;
    public static List<int> GetUnlockInfo
    {
        get {
            // The list is built on first access and then cached, so later changes to the
            // properties do not show up in it; Unlock_Max is left out, and with the defaults the
            // list reads 5, 7, 3, 5, 6, 4.
            if (mList==null)
            {
                mList = new List<int>(6);
                mList.Add(Unlock_Helper);
                mList.Add(Unlock_SpeedUp);
                mList.Add(Unlock_Invest);
                mList.Add(Unlock_CarShop);
                mList.Add(Unlock_TurnTable);
                mList.Add(Unlock_Task);
            }
            return mList;
        }
    }
}
