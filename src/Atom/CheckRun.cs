/*
 * Tracks the app going to the background and coming back. On pause it records the game time, stops
 * the running timer and saves a time key. On resume it shows an interstitial ad, restarts the
 * timer, opens the offline-earnings panel when enough time has passed, and then asks GameClock to
 * check the server time.
 */
using Atom;

using System;

using UniRx;

using UnityEngine;

namespace Atom
{
    public class CheckRun : MonoBehaviour
    {
        /// <summary>
        /// Set true for the first five seconds after Awake, so a resume within that window shows no
        /// ad.
        /// </summary>
        public static bool isBanPlay { get; set; }

        DateTime EnterGame;

        private void Awake()
        {
            EnterGame = GameClock.GetGameTime;
            isBanPlay = true;
            Observable.Timer(TimeSpan.FromSeconds(5f))
                .Subscribe(_ =>
                {
                    if (isBanPlay == true)
                        isBanPlay = false;
                })
                .AddTo(this);
        }

        void OnApplicationPause(bool pause)
        {
            if (pause) //后台
            {
                OutLinePanel.OutTime = GameClock.GetGameTime;
                UnityEngine.Object.FindObjectOfType<ReckonTime>().RuningTime = false;
                TimeExtension.SetTime("Game_CHECKRUN_OFFLINE_TIME");
            }
            else //前台
            {

                PlayInitAD();
                PlayOffLine();
                GameClock.CheckServerTime();
            }
        }

        void PlayInitAD() /* 播放进入广告 */
        {
            if (isBanPlay == false)
                AdControl.Instance.ShowIntAd(AdKeyInfo.GetInitADkey("HuangXing", "唤醒"));
            UnityEngine.Object.FindObjectOfType<ReckonTime>().RuningTime = true;
        }

        void PlayOffLine() /* 显示离线面板 */
        {
            // Within 60 seconds of Awake this returns before the saved key is read or deleted.
            if ((GameClock.GetGameTime - EnterGame).GetCountSeconds() < 60) return;
            int skipTime = TimeExtension.GetTimeInfo("Game_CHECKRUN_OFFLINE_TIME");
            TimeExtension.DelateTimeKey("Game_CHECKRUN_OFFLINE_TIME");
            // For example, 299 logs a warning and returns, while 300 passes and becomes
            // CollectView.OffLineSeconds.
            if (skipTime < 300) //前后台时间少于5分钟则不计算离线收入
            {
                Debug.LogWarning("后台离线时间:" + skipTime);
                return;
            }
            CollectView.OffLineSeconds = skipTime;
            // Only one panel is opened: if a CollectView already exists, it just gets the new
            // seconds.
            if (UnityEngine.Object.FindObjectOfType<CollectView>() != null) return;
            Instantiate(Resources.Load<GameObject>("Prefab/Collect/Collect"), GameObject.Find("Canvas/UIPanelCavas").transform, false);
        }

    }
}
