/*
 * Drives a timed reward button through four stages, 2, 3, 5 and 10, with countdowns of 120, 180,
 * 300 and 600 seconds. Start restores the stage from PlayerPrefs flags and TimeExtension timers,
 * or resets everything on a new day. AutoCheck then counts mSeconds down each second and flips
 * IsCouldGetReward when it runs out. A click while claimable hands a callback to
 * RedpackRain.Setinfo, whose collect count either goes through RedPackPanel and ConverCoin or
 * skips straight on. A success moves to the next stage, sets the current stage's flag and starts
 * the next timer, and stage 10 repeats itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class RedPack : MonoBehaviour
{
    /// <summary>
    /// Per-stage PlayerPrefs flags: 0 while that stage is unclaimed and 1 once it is claimed. The
    /// same strings are used as TimeExtension timer keys.
    /// </summary>
    string KEY2 = "GAME_REDPACK_2";
    string KEY3 = "GAME_REDPACK_3";
    string KEY5 = "GAME_REDPACK_5";
    string KEY10 = "GAME_REDPACK_10";

    const string key_index = "GAME_REDPACK_INDEX";

    Transform mImage;
    Transform mText;
    public GameObject Effect;

    bool mIsCouldGetReward;
    /// <summary>
    /// The setter keeps the visuals in step: when claimable, the Image and Effect show and the
    /// countdown Text hides, and otherwise the reverse. It dereferences mImage, mText and Effect,
    /// so these must be set before the first assignment.
    /// </summary>
    bool IsCouldGetReward {
        get { return mIsCouldGetReward; }
        set {
            mIsCouldGetReward = value;
            if (value)
            {
                mImage.ShowCanvasGroup();
                mText.HideCanvasGroup();
                Effect.gameObject.SetActive(true);
            }
            else
            {
                mImage.HideCanvasGroup();
                mText.ShowCanvasGroup();
                Effect.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// mSeconds is the remaining countdown that AutoCheck decrements; mIndex is the current stage,
    /// one of 2, 3, 5 or 10, and decides what a claim does; mTimeCount gathers partial seconds
    /// between decrements.
    /// </summary>
    int mSeconds;
    int mIndex = 2;
    float mTimeCount;
    string mVideoKey;
    string mInitKey;

    void Ani() {
    }

    void Start()
    {
        // These lookups come first because every branch below assigns IsCouldGetReward, whose
        // setter uses both.
        mText = transform.Find("Text");
        mImage = transform.Find("Image");
        Ani();
        bool isSameDay = true;
        string RBYKEY = "GAME_REDPACK_TIME";
        DateTime time = TimeExtension.StringToDateTime(PlayerPrefsExtension.GetPlayerPrefsString(RBYKEY, GameClock.GetGameTime.ToString())); 
        DateTime nowTime = GameClock.GetGameTime;
       
        // Only a later calendar date counts here. That case takes the reset branch below, so
        // isSameDay stays true only while the stored day is today. With no stored time the default
        // is now, so a first run counts as the same day. Now is stored on every run.
        if ((nowTime-time).Days>1||nowTime.Date> time.Date)
        {
            isSameDay = false;
        }
        PlayerPrefsExtension.SetPlayerPrefsString(RBYKEY, nowTime.ToString());
        // The ticker and click handler are wired before the stage checks because the same-day
        // branches return early.
        AutoCheck();
        ButtonClick();
        if (isSameDay)
        {

            //今日
            if (PlayerPrefsExtension.GetPlayerPrefsInt(KEY2,0) == 0)
            {
                //kehuqu 
                int seconds = TimeExtension.GetTime(KEY2, 120);
                // The first flag still at 0 picks the stage, so a stage is only reached once all
                // earlier ones are flagged 1. If GetTime, called with the stage's duration,
                // returns zero, the stage is claimable at once.
                if (seconds == 0)
                {
                    mSeconds = 0;
                    mIndex = 2;
                    IsCouldGetReward = true;

                }
                else
                {
                    // The negation of GetTime's result is stored, so the sign that call returns
                    // decides whether AutoCheck runs this countdown, since it skips any negative
                    // mSeconds.
                    mSeconds = -seconds;
                    mIndex = 2;
                    IsCouldGetReward = false;
                }
                return;
            }

            if (PlayerPrefsExtension.GetPlayerPrefsInt(KEY3, 0) == 0)
            {
                //kehuqu 
                int seconds = TimeExtension.GetTime(KEY3, 180);
                if (seconds == 0)
                {
                    mSeconds = 0;
                    mIndex = 3;
                    IsCouldGetReward = true;
                }
                else
                {
                    mSeconds = -seconds;
                    mIndex = 3;
                    IsCouldGetReward = false;
                }

                return;
            }

            if (PlayerPrefsExtension.GetPlayerPrefsInt(KEY5, 0) == 0)
            {
                //kehuqu 
                int seconds = TimeExtension.GetTime(KEY5, 300);
                if (seconds == 0)
                {
                    mSeconds = 0;
                    mIndex = 5;
                    IsCouldGetReward = true;
                }
                else
                {
                    mSeconds = -seconds;
                    IsCouldGetReward = false;
                    mIndex = 5;
                }
                return;
            }

            if (PlayerPrefsExtension.GetPlayerPrefsInt(KEY10, 0) == 0)
            {
                //kehuqu 
                int seconds = TimeExtension.GetTime(KEY10, 600);
                if (seconds == 0)
                {
                    mSeconds = 0;
                    mIndex = 10;
                    IsCouldGetReward = true;
                }
                else
                {
                    mSeconds = -seconds;
                    mIndex = 10;
                    IsCouldGetReward = false;
                }

            }
        }
        else
        {
            // On a new day all four flags go back to 0 and the button restarts at stage 2 with a
            // 120-second countdown held in memory; no TimeExtension timer is started for KEY2
            // here.
            PlayerPrefsExtension.SetPlayerPrefsInt(KEY2, 0);
            PlayerPrefsExtension.SetPlayerPrefsInt(KEY3, 0);
            PlayerPrefsExtension.SetPlayerPrefsInt(KEY5, 0);
            PlayerPrefsExtension.SetPlayerPrefsInt(KEY10, 0);
            IsCouldGetReward = false;
            mSeconds = 120;
            mIndex = 2;
        }
    }

    void AutoCheck() {
        // Ticks every real second on UniRx, and AddTo(this) disposes the subscription when this
        // component is destroyed. Nothing happens while the reward is claimable or mSeconds is
        // negative.
        Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(_ => {
            if (IsCouldGetReward || mSeconds < 0)
            {
                return;
            }
            // Adds 1 / Time.timeScale per tick, so game speed changes the countdown. At timeScale
            // 1 each tick decrements once. At 0.5 a tick adds 2, still decrements once, and the
            // rest is discarded. At 2 it takes two ticks of 0.5 to decrement.
            mTimeCount += (1 / Time.timeScale);
            if (mTimeCount >= 1)
            {
                mTimeCount = 0;
                mSeconds--;

                mText.GetText().text = TimeExtension.Second_TransFrom_Math(mSeconds);
                // For example, at mSeconds 1 the next decrement shows 0 and makes the button
                // claimable, which also stops further ticks.
                if (mSeconds <= 0)
                {
                    IsCouldGetReward = true;
                }
            }
        }).AddTo(this);

    }

    /// <summary>
    /// 点击事件
    /// </summary>
    void ButtonClick() {
        // The lookup only yields a placement when this string equals PanelVideoKey.RedPack_video;
        // otherwise mVideoKey is null.
        mVideoKey = AdKeyInfo.GetVideoADKey("RedPack_video", "红包雨");
        transform.GetButton().onClick.AddListener(() => {
           
             // RBY_Click is sent on every click. RBY_Click2 is sent only while Today_RBY_Click2 is
             // false, and the flag is then set, so it goes out once while the flag stays set.
             Util.Singleton<AdControl>.Instance.UMStatistics("RBY_Click", null);
            if (!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_RBY_Click2) {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_RBY_Click2 = true;
                Util.Singleton<AdControl>.Instance.UMStatistics("RBY_Click2", null);
            }
            // Clicks before the countdown ends only show a tip, though the statistics above are
            // still sent.
            if (!mIsCouldGetReward)
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("还未到领取时间"); ;
                return;
            }


            // RedpackRain reports how many packs were collected. The current mIndex picks which
            // stage is being claimed, and each stage block returns so that only one runs.
            RedpackRain.Setinfo((collect) => {
                if (mIndex == 2)
                {
                    // With at least one pack, the reward goes through RedPackPanel and ConverCoin,
                    // and the stage only advances if ConverCoin reports success; with none, the
                    // stage advances directly.
                    if (collect > 0)
                    {
                        RedPackPanel.SetInfo(()=> {
                            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.RBY, PanelType.RedpackRain,new ConverCoin.ConverCoinInfo {
                                Describe ="红包福利",
                                Data =GameClock.GetGameTime.ToString(),
                                number =UnityEngine.Random.Range(50,200),
                                CountDescribe = "packrain"
                            },mVideoKey,null,(callback) => {
                                // On success, stage 2 becomes stage 3: the countdown is 180
                                // seconds, KEY3's timer starts, KEY2's timer is deleted and its
                                // flag set, so Start resumes at stage 3. In this stage
                                // IsAutoDestroy is set only on success, unlike the later stages.
                                if (callback)
                                {
                                    Debug.Log("红包领取成功");
                                    mIndex = 3;
                                    mSeconds = 180;
                                    IsCouldGetReward = false;
                                    TimeExtension.SetTime(KEY3);
                                    TimeExtension.DelateTimeKey(KEY2);
                                    PlayerPrefsExtension.SetPlayerPrefsInt(KEY2, 1);
                                    RedPackPanel.IsAutoDestroy = true;
                                }
                            }, true);
                        });
                       
                    }
                    else
                    {
                      
                        // With no packs collected, the same move to stage 3 happens without any
                        // reward panel.
                        mIndex = 3;
                        mSeconds = 180;
                        IsCouldGetReward = false;
                        TimeExtension.SetTime(KEY3);
                        TimeExtension.DelateTimeKey(KEY2);
                        PlayerPrefsExtension.SetPlayerPrefsInt(KEY2, 1);
                        RedPackPanel.IsAutoDestroy = true;
                    }

                    return;
                }

                if (mIndex == 3)
                {
                    if (collect > 0)
                    {
                        RedPackPanel.SetInfo(() => {
                            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.RBY, PanelType.RedpackRain, new ConverCoin.ConverCoinInfo
                            {
                                Describe = "红包福利",
                                Data = GameClock.GetGameTime.ToString(),
                                number = UnityEngine.Random.Range(50, 200),
                                CountDescribe = "packrain"
                            }, mVideoKey,null,(callback) => {
                                if (callback)
                                {
                                    Debug.Log("红包领取成功");
                                    mIndex = 5;
                                    mSeconds = 300;
                                    IsCouldGetReward = false;
                                    TimeExtension.SetTime(KEY5);
                                    TimeExtension.DelateTimeKey(KEY3);
                                    PlayerPrefsExtension.SetPlayerPrefsInt(KEY3, 1);
                                   
                                }
                                // From stage 3 on, IsAutoDestroy is set whether or not the claim
                                // succeeded.
                                RedPackPanel.IsAutoDestroy = true;
                            }, true);
                        });
                    }
                    else
                    {
                        Debug.Log("红包领取成功");
                        mIndex = 5;
                        mSeconds = 300;
                        IsCouldGetReward = false;
                        TimeExtension.SetTime(KEY5);
                        TimeExtension.DelateTimeKey(KEY3);
                        PlayerPrefsExtension.SetPlayerPrefsInt(KEY3, 1);
                        RedPackPanel.IsAutoDestroy = true;
                    }
                    return;
                }

                if (mIndex == 5)
                {
                    if (collect > 0)
                    {
                        RedPackPanel.SetInfo(()=> {
                            // Stages 5 and 10 pass ButtonType.Two and false as the last argument,
                            // where stages 2 and 3 pass ButtonType.Four and true.
                            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Two, ConvertCoinGetPanel.ShowType.RBY, PanelType.RedpackRain, new ConverCoin.ConverCoinInfo
                            {
                                Describe = "红包福利",
                                Data = GameClock.GetGameTime.ToString(),
                                number = UnityEngine.Random.Range(50, 200),
                                CountDescribe = "packrain"
                            }, mVideoKey,null,(callback) => {
                                if (callback)
                                {
                                    Debug.Log("红包领取成功");
                                    mIndex = 10;
                                    mSeconds = 600;
                                    IsCouldGetReward = false;
                                    TimeExtension.SetTime(KEY10);
                                    TimeExtension.DelateTimeKey(KEY5);
                                    PlayerPrefsExtension.SetPlayerPrefsInt(KEY5, 1);
                                }
                                RedPackPanel.IsAutoDestroy = true;
                            }, false);
                        });
                    }
                    else
                    {
                        mIndex = 10;
                        mSeconds = 600;
                        IsCouldGetReward = false;
                        TimeExtension.SetTime(KEY10);
                        TimeExtension.DelateTimeKey(KEY5);
                        PlayerPrefsExtension.SetPlayerPrefsInt(KEY5, 1);
                        RedPackPanel.IsAutoDestroy = true;
                    }
                    return;
                } 

                if (mIndex == 10)
                {
                    if (collect > 0)
                    {
                        //展示界面
                        RedPackPanel.SetInfo(()=> {
                            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Two, ConvertCoinGetPanel.ShowType.RBY, PanelType.RedpackRain, new ConverCoin.ConverCoinInfo
                            {
                                Describe = "红包福利",
                                Data = GameClock.GetGameTime.ToString(),
                                number = UnityEngine.Random.Range(50, 200),
                                CountDescribe = "packrain"
                            }, mVideoKey,null,(callback) => {
                                if (callback)
                                {
                                    Debug.Log("红包领取成功");
                                    // Stage 10 repeats: mIndex stays 10 and only its 600-second
                                    // timer restarts. KEY10's flag is only ever set to 0, so after
                                    // a restart Start lands on stage 10 again until a new day
                                    // resets everything.
                                    mSeconds = 600;
                                    IsCouldGetReward = false;
                                    TimeExtension.SetTime(KEY10);
                                }
                                RedPackPanel.IsAutoDestroy = true;
                            }, false);
                        });
                    }
                    else
                    {
                        // Collecting nothing at stage 10 likewise restarts the 600-second
                        // countdown.
                        mSeconds = 600;
                        IsCouldGetReward = false;
                        TimeExtension.SetTime(KEY10);
                        RedPackPanel.IsAutoDestroy = true;
                    }
                }

            });
           
        });

    }

    List<int> mTimeList = new List<int>() { 2,3,5,10};
    /// <summary>
    /// 测试领取按钮
    /// </summary>
    void Test() {
        bool isSameDay = true;
        string RBYKEY = "GAME_REDPACK_TIME";
        DateTime time = TimeExtension.StringToDateTime(PlayerPrefsExtension.GetPlayerPrefsString(RBYKEY, GameClock.GetGameTime.ToString()));
        DateTime nowTime = GameClock.GetGameTime;

        if ((nowTime - time).Days > 1 || nowTime.Date > time.Date)
        {
            PlayerPrefsExtension.SetPlayerPrefsString(RBYKEY, nowTime.ToString());
            isSameDay = false;
        }
       
        if (isSameDay)
        {
            int index = PlayerPrefsExtension.GetPlayerPrefsInt(key_index, 1);
            GetSeconds(index);
          
        }
        else
        {
            PlayerPrefsExtension.SetPlayerPrefsInt(key_index,1);
            GetSeconds(1);
            TimeExtension.SetTime(key_index);
        }
            
        
    }

    void Test_Click() {
        if (IsCouldGetReward)
        {
            int index = PlayerPrefsExtension.GetPlayerPrefsInt(key_index, 0);

            int stage = mTimeList[index - 1];
            Debug.Log("领取:"+stage);
            mTimeList.Remove(index+1);

            TimeExtension.SetTime(key_index);
        }
    }

    void GetReward(Action<bool> callback) {
       
    }

    double GetSeconds(int index) {
        double seconds =0;
        switch (index)
        {
            case 1:
                seconds = 120;
                break;
            case 2:
                seconds = 180;
                break;
            case 3:
                seconds = 300;
                break;
            case 4:
                seconds = 600;
                break;
            default:
                break;
        }
        return seconds;
    }
}
