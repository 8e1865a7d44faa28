/*
 * A clickable hot-air balloon that starts one second after Start: at once on later runs, or on the
 * first run once the guide reports that it has ended. While shown, it snaps back to DefaultPos on
 * every tick of a 15-second loop and slides linearly to x -600. A click draws a random number that
 * either gives a coin reward through the conversion panel or opens a surprise box. After a click
 * the balloon hides for two minutes, which also pauses the flight loop through mIsShow. It then
 * reappears and rearms its hint.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

/// <summary>
/// 热气球主类
/// </summary>
public class Balloon : MonoBehaviour
{    
    public Transform mHander;

    void Start()
    {
        Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe(_ => {
            if(LoadingView.GameIsFristEnter)
            {
                // StartBalloon runs whenever GuideEnd emits true, and each run adds its own
                // listener and flight loop.
                GuidePanel.Instance.GuideEnd.Subscribe(value => {
                    if (value)
                    {
                        StartBalloon();
                    }
                }).AddTo(this);
            }
            else
            {
                StartBalloon();
            }
        }).AddTo(this);
    }

    /// <summary>
    /// 游戏开始，热气球启动
    /// </summary>
    private void StartBalloon()
    {
        Debug.Log("热气球启动...");
        AutoMove();
        transform.GetButton().onClick.AddListener(() =>
        {
            // Clicks are refused while a guide panel exists and its step index has not gone past
            // MaxGuideStep.
            if(GuidePanel.Instance != null && GuidePanel.Instance.GetGuideIndex <= GuidePanel.Instance.MaxGuideStep)
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("请先完成引导");
                return;
            }
            Click();
        });
        CheckShowTip();
    }

    /// <summary>
    /// 是否显示提示
    /// </summary>
    private void CheckShowTip()
    {
        // The hint is hidden first. It is shown 5 seconds later only if the balloon's canvas group
        // is visible at that time, so it never appears beside a hidden balloon.
        mHander.GetComponent<CanvasGroup>().alpha = 0;
        Observable.Timer(System.TimeSpan.FromSeconds(5)).Subscribe(_ => {
            if (transform.IsShowCanvasGroup())
            {
                mHander.GetComponent<CanvasGroup>().alpha = 1;
            }
        }).AddTo(this);
    }

    /// <summary>
    /// 自动飞行，时间过后，自动刷新热气球位置
    /// </summary>
    private void AutoMove()
    {
        // The first crossing begins one full interval after the call. Each tween lasts the whole
        // interval, so the balloon reaches x -600 just as the next tick resets it. Ticks are
        // skipped while mIsShow is false.
        Observable.Interval(System.TimeSpan.FromSeconds(mMoveTime)).Where(_ => mIsShow).Subscribe(_ => {
            PosReset();
            transform.DOLocalMoveX(-600, mMoveTime).SetEase(Ease.Linear);
        }).AddTo(this);
    }

    /// <summary>
    /// This sets both the loop period and the length of each crossing. It is read once, when
    /// AutoMove builds the interval.
    /// </summary>
    private float mMoveTime = 15.0f;
    private bool mIsShow = true;
    private Vector3 DefaultPos = new Vector3(600, 0, 0);

    /// <summary>
    /// 位置重置
    /// </summary>
    private void PosReset()
    {
        transform.localPosition = DefaultPos;
    }

    /// <summary>
    /// 点击界面，概率奖励，奖励比例调整
    /// </summary>
    private void Click()
    {
        // The draw yields 0 to 99. Values 71 to 99 (29 in 100) give 200, values 61 to 70 (10 in
        // 100) give 25, and values 0 to 60 (61 in 100) go to the surprise box.
        int value = UnityEngine.Random.Range(0, 100);
        Debug.Log("气球点击value:" + value);
        ConverCoin.ConverCoinInfo mInfo = null;

        if (value > 70)
        {
            mInfo = new ConverCoin.ConverCoinInfo { Describe = "气球奖励", Data = GameClock.GetGameTime.ToString(), number = 200, CountDescribe = "ballnoon" };
        }else if(value > 60)
        {
            mInfo = new ConverCoin.ConverCoinInfo { Describe = "气球奖励", Data = GameClock.GetGameTime.ToString(), number = 25, CountDescribe = "ballnoon" };
        }
        if(mInfo != null)
        {
            string mVideoADKey = AdKeyInfo.GetVideoADKey("Riqiqiu", "热气球");
            string mInitADKey = null;
            // The interstitial ad key is passed only from user level 5 up; below that it stays
            // null.
            if (ControlsBase<UserBaseInfoControl>.Instance.getLv() >= 5)
            {
                mInitADKey = AdKeyInfo.GetInitADkey("Riqiqiu", "热气球");
            }
            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.HotBallon, PanelType.WealPanel, mInfo,mVideoADKey,mInitADKey, (bool callback) => {
                // Only the 200 reward counts toward TodayBallom, and only when the callback
                // reports true.
                if(callback && mInfo.number == 200)
                {
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayBallom += 1;
                }
            },true);
        }
        else
        {
            string mVideoADKey = AdKeyInfo.GetVideoADKey("Riqiqiu", "热气球");
            string mInitADKey = null;
            if (ControlsBase<UserBaseInfoControl>.Instance.getLv() >= 5)
            {
                mInitADKey = AdKeyInfo.GetInitADkey("Riqiqiu", "热气球");
            }
            // Every surprise-box result counts toward TodayBallom. A times value of 2 passes 8 to
            // Reward_4_Car, and any other value passes 4.
            SurpriseBox.SetInfo(4, 2, mVideoADKey, mInitADKey, (int times) =>{
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayBallom += 1;
                    if (times == 2)
                    {
                        GiftContral.Instance.Reward_4_Car(8);
                    }
                    else
                    {
                        GiftContral.Instance.Reward_4_Car(4);
                    }
            });
        }
        mHander.GetComponent<CanvasGroup>().alpha = 0;
        // While mIsShow is false the flight loop skips its ticks; the two-minute timer sets it
        // back to true.
        mIsShow = false;
        transform.HideCanvasGroup();
        Observable.Timer(System.TimeSpan.FromMinutes(2.0f)).Subscribe(_ =>
        {
            mIsShow = true;
            this.transform.ShowCanvasGroup();
            CheckShowTip();
        }).AddTo(this);
    }
}
