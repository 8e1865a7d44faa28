/*
 * Shows an offline-earnings popup. On Start it measures the seconds since the last claim, which is
 * stored in PlayerPrefs, asks GameView for the matching reward and displays it. The popup removes
 * itself when fewer than 300 seconds have passed or the reward is zero. The player claims through
 * GetRewrad, ClickDouble (a rewarded ad that pays double) or ClickClose. Each of these pays only
 * while GameView.Instance.m_IsCollect is false, then sets that shared flag to true, saves the
 * current game time under "LastCollectViewTime" and destroys the popup, so the reward cannot be
 * paid twice.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class CollectView : ViewBase<CollectView>
{
    public static int OffLineSeconds { get;  set; }

    public Text m_Gold;
    public Image m_ButGold;
    public Button Btn_one;//单倍领取
    public Text TextShow;
    /// <summary>
    /// The reward is computed once in GetOffLineTime and read by all three claim methods;
    /// ClickDouble grants twice this amount.
    /// </summary>
    double m_CollectGold;

    void Start()
    {
        GetOffLineTime();
        // The single-reward button uses the same payout path as GetRewrad.
        Btn_one.onClick.AddListener(delegate ()
        {
            this.GetRewrad();
        });
        GameView.Instance.m_IsCollect = false;
    }
    void InitView()
    {
        long l_CurSecond = TimeUtil.GetTimeStamp(true);
        long l_OffLineTime = l_CurSecond - ControlsBase<UserBaseInfoControl>.Instance.getRealTimeStamp();
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            l_OffLineTime = l_CurSecond - ControlsBase<UserBaseInfoControl>.Instance.getRealTimeStamp();
        }
        else
        {
            l_OffLineTime = l_CurSecond - ControlsBase<UserBaseInfoControl>.Instance.getBeachRealTimeStamp(); 
        }
        long l_Time = l_OffLineTime / 10;
        if (l_Time > 600)
        {
            l_Time = 600;
        }
        transform.Find("New/OffLineTime").GetText().text = "离线时间:  "+ string.Format("{0}分钟", (l_OffLineTime / 60));
        int l_SpeedUpTime = ControlsBase<UserBaseInfoControl>.Instance.getSpeedUpTime();
        double l_SecondGold = ControlsBase<UserBaseInfoControl>.Instance.getSecondGold();
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            l_SpeedUpTime = ControlsBase<UserBaseInfoControl>.Instance.getSpeedUpTime();
            l_SecondGold = ControlsBase<UserBaseInfoControl>.Instance.getSecondGold();
        }
        else
        {
            l_SpeedUpTime = ControlsBase<UserBaseInfoControl>.Instance.getBeachSpeedUpTime();
            l_SecondGold = ControlsBase<UserBaseInfoControl>.Instance.getBeachSecondGold();
        }




        m_CollectGold = l_SecondGold * l_SpeedUpTime + (l_Time - l_SpeedUpTime) * l_SecondGold;
        foreach (KeyValuePair<int, GainDefine> item in ControlsBase<CarControl>.Instance.m_dictGainData)
        {
            if (item.Value.type == (int)GainType.GainGold && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[0] == item.Value.lv)
            {
                m_CollectGold += m_CollectGold * item.Value.rate;
            }
        }

        m_Gold.text =GameView.Instance.GoldConversion(m_CollectGold) ;
        if (m_CollectGold == 0)
        {
            GameView.Instance.m_IsCollect = true;
            Destroy(gameObject);
        }

    }
    void GetOffLineTime()
    {
        DateTime gameTime = GameClock.GetGameTime;
        string lastTime = PlayerPrefs.GetString("LastCollectViewTime");
        int OffLineTime = 0;
        // An empty key means there is no earlier visit. Offline time stays 0 and the current game
        // time is saved as the starting point, so the next launch measures from here.
        if (lastTime.IsNullOrEmpty())
        {
            OffLineTime = 0;
            PlayerPrefs.SetString("LastCollectViewTime", gameTime.DateTimeToString());
        }
        else
        {
            // Offline seconds are the current game time minus the last saved claim time.
            OffLineTime = (gameTime - lastTime.StringToDateTime()).GetCountSeconds();
        }

        Debug.LogError("离线时间:" + OffLineTime);
        // Gaps under five minutes get no popup: 299 seconds destroys the popup, 300 seconds
        // continues. Unity's Destroy takes effect only after the current frame, so the lines below
        // still run.
        if (OffLineTime < 300)
        {
            Destroy(gameObject);
        }
        // GameView.CountOffLineReward turns the seconds into gold, and GoldConversion formats that
        // amount for display.
        m_CollectGold = GameView.Instance.CountOffLineReward(OffLineTime);
        m_Gold.text = GameView.Instance.GoldConversion(m_CollectGold);

        TextShow.text = OffLineTime.SecondTransfrom();

        // Nothing to collect: the flag is set so no claim path can pay, and the popup closes.
        if (m_CollectGold == 0)
        {
            GameView.Instance.m_IsCollect = true;
            Destroy(gameObject);
        }
    }
    //双倍领取
    public void ClickDouble()
    {
        // The first delegate runs after the ad succeeds. The second shows a tip instead, and no
        // gold is granted.
        AdControl.Instance.ShowRwAd(AdKeyInfo.GetVideoADKey("outLine_video", "离线挂机收益"), delegate ()
        {
            Debug.Log("广告离线奖励");
            // The ad counters rise even if the flag is already true and no gold is paid.
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd ++;
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds ++;
            if (GameView.Instance.m_IsCollect == false)
            {
                AudioManager.PlayEffectAudio("lvup", false, false);
                GameView.Instance.m_IsCollect = true;
                Coins_Flower.Instance.PlayCoinAni();
                    ControlsBase<UserBaseInfoControl>.Instance.addGold(m_CollectGold * 2);
                // Saving the claim time here restarts the offline window for the next launch.
                PlayerPrefs.SetString("LastCollectViewTime", GameClock.GetGameTime.DateTimeToString());
                Destroy(gameObject);
            }
        }, delegate ()
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
        });
    }
	public void GetRewrad() {
        if (GameView.Instance.m_IsCollect == false)
        {
            AudioManager.PlayEffectAudio("lvup", false, false);
            GameView.Instance.m_IsCollect = true;
            Coins_Flower.Instance.PlayCoinAni();
            ControlsBase<UserBaseInfoControl>.Instance.addGold(m_CollectGold);
            PlayerPrefs.SetString("LastCollectViewTime", GameClock.GetGameTime.DateTimeToString());
            Destroy(gameObject);
        }
    }
    public void ClickClose()
    {
        if (GameView.Instance.m_IsCollect == false)
        {
            ControlsBase<UserBaseInfoControl>.Instance.addGold(m_CollectGold);
            GameView.Instance.m_IsCollect = true;
            // Only this path also calls SaveDataManager to persist data right after adding the
            // gold.
            SaveDataManager.Instance.SaveDate();
            PlayerPrefs.SetString("LastCollectViewTime", GameClock.GetGameTime.DateTimeToString());
            Destroy(gameObject);
        }
    }
}
