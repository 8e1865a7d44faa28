/*
 * Runs a six-sector prize wheel capped at 10 spins per time period. Its state lives in the
 * user-info spin counters and in the time of the last spin saved in PlayerPrefs. Start matches the
 * visible objects to the app version, resets the counters if the period is over (CheckIsRefresh)
 * and draws the remaining count. A spin starts from ClickFree (either ad-free or after a rewarded
 * video) or from ClickDiamond. Each spin picks a sector through GetRewardId, animates the wheel
 * for five scaled seconds, then RewardLogic opens that sector's prize panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using System;

public class LuckyWheelView : BasePanel
{
    public GameObject Effect1;
    public Text schedule;
    public Image Wheel;
    public Image FreeBtn;
    public Button CloseBtn;
    /// <summary>
    /// Set when a spin starts and cleared in StartLottery's completion callback. While it is set,
    /// the close button, ClickDiamond and the regular ClickFree paths do nothing.
    /// </summary>
    private bool m_IsRotate = false;
    [Header("红包显示")]
    public GameObject[] RedObjs;
    [Header("金币包显示")]
    public GameObject[] CoinObjs;

    /// <summary>
    /// Sector index chosen for the current spin, read by RewardLogic when the animation ends.
    /// </summary>
    private int m_RewardInd = 1;

    /// <summary>
    /// Static, so the count of ad-free spins survives the panel being destroyed in OnExit.
    /// </summary>
    private static int ClickNumber = 0;

    /// <summary>
    /// Interstitial key, looked up on first use and then reused.
    /// </summary>
    private string mInitADKey = null;
    /// <summary>
    /// Recomputed by RefreshFreeBtn from the spin count; true means the next spin needs no rewarded
    /// video.
    /// </summary>
    bool isSkipAd = true;

    /// <summary>
    /// Set by CheckIsAddOnce; when true, ClickFree spins at once.
    /// </summary>
    private bool AddOnce = false;
    string AddOnce_key = "LAST_10KEY";

    public override void OnEnter()
    {
        // Entering shows the shared message ad, and exiting hides it and destroys the panel. Pause
        // and resume only toggle Effect1.
        base.OnEnter();
        Effect1.SetActive(true);
        SpeedUpView.ShowMessAD();
    }
    public override void OnSume()
    {
        base.OnSume();
        Effect1.SetActive(true);
    }
    public override void OnPause()
    {
        base.OnPause();
        Effect1.SetActive(false);
    }
    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.LuckyWheelView);
        SpeedUpView.HideMessAD();
    }
    void Start()
    {
        // RedObjs are visible only in the Red version and CoinObjs only in the Coin version.
        foreach (var item in RedObjs)
        {
            item.gameObject.SetActive(VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red);
        }
        foreach (var item in CoinObjs)
        {
            item.gameObject.SetActive(VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Coin);
        }

        GameView.Instance.DelayTimeShowObj(CloseBtn.transform);
        // Closing is ignored while the wheel turns, so the panel stays open until the reward
        // callback has run.
        CloseBtn.onClick.AddListener(() => {
            if(m_IsRotate)
            {
                return;
            }
            UIPanelManager.Instance.PopPanel();
        });

        // The period check must run before the count is drawn, because it may reset
        // TodayFreeLottery to 0.
        CheckIsRefresh();

        
        // Shows the spins left out of 10: with 3 used it shows 7.
        schedule.text = (10 - ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayFreeLottery).ToString();
        RefreshFreeBtn();

    }

    public void StartLottery()
    {
        
        // Redrawn here because ClickFree increments TodayFreeLottery before calling this method.
        schedule.text = (10 - ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayFreeLottery).ToString();
        m_RewardInd = GetRewardId();
        // Snaps the wheel back to 0 degrees at once, so every spin starts from the same angle and
        // the relative turn below ends on the chosen sector.
        Wheel.transform.DOLocalRotate(new Vector3(0, 0, 0), 0, RotateMode.Fast);
        // Turns by -3240 degrees (nine full turns) plus 60 degrees for each sector past the first.
        // Index 1 gives -3240, index 4 gives -3060 and index 6 gives -2940.
        Wheel.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, -3240 + (m_RewardInd * 60) - 60), 5 * Time.timeScale).SetEase(Ease.OutQuad);
        // Waits the same scaled time as the rotation, then clears m_IsRotate and lets RewardLogic
        // act on the chosen index.
        DOTween.Sequence().AppendInterval(5 * Time.timeScale).AppendCallback((() =>
        {
            AudioManager.PlayEffectAudio("lvup");
            GameView.Instance.Vibration();
            m_IsRotate = false;
            RewardLogic();
        }));
    }

    private int GetRewardId()
    {
        int ind = 1;
        // Seeds a new Random from a fresh GUID's hash and draws 0–99. The thresholds give index 1
        // to 9 values (91–99), index 2 to 15 (76–90), index 4 to 5 (71–75), index 5 to 5 (66–70)
        // and index 6 to 66 (0–65).
        int RandNumber = new System.Random(System.Guid.NewGuid().ToString().GetHashCode()).Next(0, 100);
        if (RandNumber > 90)
        {
            ind = 1;
        }
        else if (RandNumber > 75)
        {
            ind = 2;
        }
        else if (RandNumber > 70)
        {
            ind = 4;
        }
        else if (RandNumber > 65)
        {
            ind = 5;
        }
        else
        {
            ind = 6;
        }
        return ind;
    }

    public void ClickFree()
    {

        // With AddOnce set, the spin starts without the m_IsRotate check, the 10-spin cap or any
        // counter increment, though it still saves the spin time and refreshes the button.
        if (AddOnce == true)
        {
            m_IsRotate = true;
            StartLottery();
            LotterySaveTime();
            RefreshFreeBtn();
            return;
        }

        if (!m_IsRotate)
        {

            // At most ten spins per period; CheckIsRefresh resets the count when the period ends.
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayFreeLottery >= 10)
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("该时段免费次数已用尽");
                return;
            }

            // Ad-free path: the counters go up before StartLottery, so the remaining count it
            // shows already includes this spin.
            if (isSkipAd)
            {

                ClickNumber++;
                // Every third ad-free spin shows an interstitial, e.g. the 3rd and 6th, counted
                // across openings of the panel.
                if (ClickNumber % 3 == 0)
                {
                    if (mInitADKey == null)
                    {
                        mInitADKey = AdKeyInfo.GetInitADkey("Turantable_init", "转盘插页");
                    }
                    AdControl.Instance.ShowIntAd(mInitADKey);
                }

                AdControl.Instance.UMStatistics("Turntable_noAd");
                // The second statistics event is sent only while Today_Turntable_noAd2 is still
                // false, and the flag is then set.
                if (!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_Turntable_noAd2)
                {
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_Turntable_noAd2 = true;
                    AdControl.Instance.UMStatistics("Turntable_noAd2");
                }

                m_IsRotate = true;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayFreeLottery++;
                StartLottery();
                LotterySaveTime();
                RefreshFreeBtn();
            }
            else
            {
                AdControl.Instance.UMStatistics("Turntable_AD");
                if (!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_Turntable_AD2)
                {
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_Turntable_AD2 = true;
                    AdControl.Instance.UMStatistics("Turntable_AD2");
                }
                // Video path: the spin and every counter change happen only in the success
                // callback. If the ad is not shown, the player gets a tip and m_IsRotate stays
                // false.
                string mAdKey = AdKeyInfo.GetVideoADKey("TurnTabel_video", "转盘抽奖");
                AdControl.Instance.ShowRwAd(mAdKey, () => {
                    Debug.Log("广告后转盘");
                    m_IsRotate = true;
                    // The beach theme records its own ad and spin counters; the wheel's own count
                    // (TodayFreeLottery) goes up in both themes.
                    if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
                    {
                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayFreeLottery++;
                    }
                    else
                    {
                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd++;
                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayFreeLottery++;
                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayFreeLottery++;
                    }
                    StartLottery();
                    LotterySaveTime();
                    RefreshFreeBtn();
                }, () => {
                    ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
                });
            }
        }
    }

    private void RefreshFreeBtn()
    {
        var freeLottery = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayFreeLottery; 
        // Spin counts 3, 6 and 9 require a video, so the 4th, 7th and 10th spins of a period go
        // through the rewarded ad. The child named Image is shown only for those.
        isSkipAd = !(freeLottery == 3 || freeLottery == 6 || freeLottery == 9);
        if (isSkipAd)
        {
            FreeBtn.transform.Find("Image").gameObject.SetActive(false);
        }
        else
        {
            FreeBtn.transform.Find("Image").gameObject.SetActive(true);
        }
    }


    public void ClickDiamond()
    {
        if (m_IsRotate)
        {
            return;
        }

        // Costs 5 diamonds and spins only if addDiamond succeeds. This path changes no spin
        // counter and saves no spin time, so the 10-spin cap does not limit it.
        if (ControlsBase<UserBaseInfoControl>.Instance.addDiamond(-5))
        {
            m_IsRotate = true;
            StartLottery();
        }
    }

    private void RewardLogic()
    {

        // One video key serves every prize panel opened below.
        string mAdKey = AdKeyInfo.GetVideoADKey("TurantableReward_video", "视频抽奖奖励");

        switch (m_RewardInd)
        {
            case 1:
                {
                    // Sectors 1, 3 and 5 open the coin panel with an amount from
                    // CountOffLineReward, called with 600, 7200 and 1800 respectively.
                    AddCoinPanel.SettingPanel(GameView.Instance.CountOffLineReward(600 * 1), 2, PanelType.LuckyWheelView, mAdKey, null, (callback) => { }, true);
                }
                break;
            case 2:
                {
                    //红包或金币包
                    if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red)
                    {
                        // In the Red version the surprise box callback adds one to TodayBallom and
                        // calls Reward_n_Car with 3 when times is 1 and with 6 for any other
                        // value.
                        SurpriseBox.SetInfo(3, 2, mAdKey, null, (times) =>
                        {
                            if (times == 1)
                            {
                                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayBallom++;
                                GiftContral.Instance.Reward_n_Car(3);
                            }
                            else
                            {
                                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayBallom++;
                                GiftContral.Instance.Reward_n_Car(6);
                            }
                        });
                    }
                    else
                    {
                        // In the Coin version the coin panel is opened with number 100; sector 4
                        // uses 500.
                        ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Luck, PanelType.LuckyWheelView, new ConverCoin.ConverCoinInfo()
                        {
                            Describe = "抽奖奖励",
                            Data = GameClock.GetGameTime.ToString(),
                            number = 100,
                            CountDescribe = "luckturn"
                        },
                      mAdKey, null, (callback) => { }, true);
                    }
                }
                break;
            case 3:
                {
                    AddCoinPanel.SettingPanel(GameView.Instance.CountOffLineReward(7200), 2, PanelType.LuckyWheelView, mAdKey, null, (callback) => { }, true);
                }
                break;
            case 4:
                {
                    //红包或金币包
                    if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red)
                    {
                        SurpriseBox.SetInfo(3, 2, mAdKey, null, (times) =>
                        {
                            if (times == 1)
                            {
                                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayBallom++;
                                GiftContral.Instance.Reward_n_Car(3);
                            }
                            else
                            {
                                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayBallom++;
                                GiftContral.Instance.Reward_n_Car(6);
                            }

                        });
                    }
                    else
                    {
                        ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Luck, PanelType.LuckyWheelView, new ConverCoin.ConverCoinInfo()
                        {
                            Describe = "抽奖奖励",
                            Data = GameClock.GetGameTime.ToString(),
                            number = 500,
                            CountDescribe = "luckturn"
                        },
                      mAdKey, null, (callback) => { }, true);
                    }

                }
                break;
            case 5:
                {
                    AddCoinPanel.SettingPanel(GameView.Instance.CountOffLineReward(1800), 2, PanelType.LuckyWheelView, mAdKey, null, (callback) => { }, true);
                }
                break;
            case 6:
                {
                    // Sector 6 opens the surprise box in every version.
                    SurpriseBox.SetInfo(3, 2, mAdKey, null, (times) =>
                    {
                        if (times == 1)
                        {
                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayBallom++;
                            GiftContral.Instance.Reward_n_Car(3);
                        }
                        else
                        {
                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayBallom++;
                            GiftContral.Instance.Reward_n_Car(6);
                        }

                    });
                }
                break;
            default:
                break;
        }

    }

    private void RewardPanelSetting()
    {
        transform.Find("background/wheel");

    }

    private void CheckIsAddOnce()
    {
        // Reset first, so AddOnce ends up true only when a stored time exists and at least 10802
        // seconds have passed since it. A missing value leaves it false.
        AddOnce = false;
        string beforeDateTime = PlayerPrefsExtension.GetPlayerPrefsString(AddOnce_key);  //获取上一次存储的时间东八区（秒）
        if (!beforeDateTime.IsNullOrEmpty())
        {
            TimeSpan ts = GameClock.GetGameTime - beforeDateTime.StringToDateTime();  //当前时间东八区（秒） -  上次保存时间东八区（秒）
            if (ts.TotalSeconds >= 10800 + 2)
            {
                AddOnce = true;
            }
        }
    }

    private void CheckIsRefresh()
    {
        // Same key that LotterySaveTime writes after each free or video spin; with nothing saved,
        // the counters are reset.
        string SaveTimeKey = "LOTTERY_TIME";
        string beforeDateTime = PlayerPrefsExtension.GetPlayerPrefsString(SaveTimeKey);  //获取上一次存储的时间东八区（秒）
        if (beforeDateTime.IsNullOrEmpty())
        {
            RefreshLottery();
        }
        else
        {
            var beforeTime = beforeDateTime.StringToDateTime();  //解析为时间格式
            var nowTime = GameClock.GetGameTime;    //获取现在东八区（秒）

            int countSeonds = 0;
            bool isOver = false;
            // Any later calendar day ends the period. Within one day the periods run 0–12, 12–18
            // and 18–24 hours, and the saved spin's period ends at its next boundary.
            if (nowTime.Date > beforeTime.Date)
            {
                isOver = true;
            }
            else
            {
                if (beforeTime.Hour >= 0 && beforeTime.Hour < 12)
                {
                    if (nowTime.Hour >= 12)
                    {
                        isOver = true;
                    }
                    else
                    {
                        // Seconds left until noon: a spin saved at 10:30, checked at 11:15, gives
                        // 2700 seconds.
                        countSeonds = (new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 12, 0, 0) - nowTime).GetCountSeconds();
                    }
                }
                else if (beforeTime.Hour >= 12 && beforeTime.Hour < 18)
                {
                    if (nowTime.Hour >= 18)
                    {
                        isOver = true;
                    }
                    else
                    {
                        countSeonds = (new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 18, 0, 0) - nowTime).GetCountSeconds();
                    }
                }
                else
                {
                    // A spin saved at 18:00 or later expires only at midnight, so this counts down
                    // to the start of the next day.
                    countSeonds = (nowTime.Date.AddDays(1) - nowTime).GetCountSeconds();
                }
            }
            Debug.Log("抽奖还剩多少时间重置:" + countSeonds.Second_TransFrom_Math());
            if (isOver)
            {
                RefreshLottery();
            }
            else
            {
                //开启倒计时
                Observable.Timer(System.TimeSpan.FromSeconds(countSeonds)).Subscribe(delegate (long _)
                {
                    // When the countdown fires, the counters are reset and the label and button
                    // redrawn while the panel is open. AddTo(this) disposes the timer when this
                    // GameObject is destroyed.
                    RefreshLottery();
                    schedule.text = (10 - ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayFreeLottery).ToString();
                    RefreshFreeBtn();
                }).AddTo(this);
                // The AddOnce check runs only while the period is still open.
                CheckIsAddOnce();
            }
        }
    }

    private void RefreshLottery()
    {
        // Clears the shared and the beach spin counters together.
        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayFreeLottery = 0;
        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayFreeLottery = 0;
    }

    private void LotterySaveTime()
    {
        string SaveTimeKey = "LOTTERY_TIME";
        // Stores the current game time, which CheckIsRefresh reads the next time the panel starts
        // to decide whether the period is over.
        PlayerPrefsExtension.SetPlayerPrefsString(SaveTimeKey, GameClock.GetGameTime.DateTimeToString());
    }



}
