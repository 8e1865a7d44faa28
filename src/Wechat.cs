/*
 * Forwards event reports and the red-packet calculation to WeChatSdk's ServerEvents through a
 * lazily created singleton, and exposes the report parameter key names as readonly strings.
 */
using WeChatSdk;

/// <summary>
/// 红包事件上报 (发给游戏服务器): CountEvent(事件名, 键1, 值1, 键2, 值2[, 键3, 值3])
/// </summary>
public class Wechat
{
    private static Wechat mInstance;
    public static Wechat Instance
    {
        get { return mInstance ?? (mInstance = new Wechat()); }
    }

    //上报参数的键
    public readonly string playerLv = "playerLv";
    public readonly string CreatCoins = "CreatCoins";
    public readonly string CarMaxLv = "CarMaxLv";
    public readonly string Expand4 = "Expand4";
    public readonly string TaskID = "TaskID";

    public void CountEvent(string eventName, string key1, string value1, string key2, string value2, string key3 = null, string value3 = null)
    {
        // Only key3 chooses the overload: a null key3 sends two pairs and drops value3, while a
        // non-null key3 sends all three pairs even if value3 is null.
        if (key3 == null)
        {
            ServerEvents.Count(eventName, key1, value1, key2, value2);
        }
        else
        {
            ServerEvents.Count(eventName, key1, value1, key2, value2, key3, value3);
        }
    }

    /// <summary>
    /// 计算微信红包
    /// </summary>
    public void CountLogic()
    {
        ServerEvents.CountLogic();
    }
}
