// 替身: 手机上的广告 SDK (激励视频、插屏、信息流), 项目经 AdControl 调用它.
// 激励视频当即看完 (结果在下一帧送回, 像 SDK 从原生层回调); 插屏和信息流什么也不显示.
using System;
using UnityEngine;

namespace AdSdk
{
    public static class Ads
    {
        /// <summary>测试自己设置: 下一个激励视频失败 (未展示), 用过即清.</summary>
        public static bool FailNext;

        static Ads()
        {
            EngineLoop.Resetting += () => FailNext = false;
        }

        /// <summary>播放激励视频; onEnd(true) = 看完可发奖励, onEnd(false) = 未展示.</summary>
        public static void ShowRewardVideo(string placement, Action<bool> onEnd)
        {
            bool watched = !FailNext;
            FailNext = false;
            Debug.Log($"[广告替身] 激励视频 {placement}: {(watched ? "看完" : "失败")}");
            EngineLoop.Post(() => onEnd(watched));
        }

        public static void ShowInterstitial(string placement)
        {
            Debug.Log($"[广告替身] 插屏 {placement}");
        }

        public static void ShowFeed(string placement, int x, int y)
        {
            Debug.Log($"[广告替身] 信息流 {placement} ({x},{y})");
        }

        public static void HideFeed()
        {
            Debug.Log("[广告替身] 关闭信息流");
        }
    }
}
