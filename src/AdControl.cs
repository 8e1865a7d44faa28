using AdSdk;
using UnityEngine;

/// <summary>
/// 广告与统计: 激励视频, 插屏, 信息流, 友盟事件
/// </summary>
public class AdControl
{
    public static AdControl Instance
    {
        get { return Util.Singleton<AdControl>.Instance; }
    }

    /// <summary>
    /// 激励视频. 看完调 onDone; 未展示 (或 key 为 null) 调 onFail, 再调 onClose (未得奖励关闭).
    /// </summary>
    public void ShowRwAd(string key, AndroidControl.Callback onDone, AndroidControl.Callback onFail = null, AndroidControl.Callback onClose = null)
    {
        if (key == null)
        {
            Debug.LogError("视频key为null");
            onFail?.Invoke();
            onClose?.Invoke();
            return;
        }
        Ads.ShowRewardVideo(key, watched =>
        {
            if (watched)
            {
                onDone?.Invoke();
            }
            else
            {
                onFail?.Invoke();
                onClose?.Invoke();
            }
        });
    }

    /// <summary>
    /// 插屏, key 为 null 不播
    /// </summary>
    public void ShowIntAd(string key)
    {
        if (key == null)
        {
            return;
        }
        Ads.ShowInterstitial(key);
    }

    /// <summary>
    /// 信息流
    /// </summary>
    public void ShowMessageAd(string key, int x, int y)
    {
        Ads.ShowFeed(key, x, y);
    }

    public void HideMessageAd()
    {
        Ads.HideFeed();
    }

    /// <summary>
    /// 友盟统计
    /// </summary>
    public void UMStatistics(string eventId, string value = null)
    {
        Analytics.Umeng.Event(eventId, value);
    }
}
