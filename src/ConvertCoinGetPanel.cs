/*
 * Shows a reward dialog for a coin or red-packet grant and reports the player's choice back as an
 * int. A caller first stores the settings through SetInfo in static fields, then pushes the panel.
 * OnEnter runs PanelSetting, which reads those fields to pick the art version, the reward view,
 * the icons and the buttons, and rebinds every button. Close reports 0. The direct and single
 * claims report 1. The video claims report 1 or 4 on success and 0 on their failure path. Closing
 * pops the top panel from UIPanelManager.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Util;

public class ConvertCoinGetPanel : BasePanel {

    /// <summary>
    /// Picks which claim buttons PanelSetting reveals. Four and Five differ only in the "+" put
    /// before the amount on the custom button in the coin version.
    /// </summary>
    public enum ButtonType { One, Two, Three, Four, Five, Video }


    /// <summary>
    /// Chooses the reward view. PeopleLv and UnlockLv have their own views, and every other value
    /// falls through to the red-pack view.
    /// </summary>
    public enum ShowType { PeopleLv, UnlockLv, RedPack, Task, Invest, OnLine, Luck, shop, HotBallon,RBY,helper, Watch }  


    public Text RewardShow;

    [Header("直接领取_独")]
    public Button mBtn0;
    [Header("领取奖励_复")]
    public Button mBtn1;
    [Header("双倍奖励")]
    public Button mBtn2;
    [Header("视频领取奖励")]
    public Button mBtn3;
    [Header("自定义数值奖励")]
    public Button mBtn4;
    public Button mClose;

    public Transform mPeopleLv;
    public Transform mRedPack;
    public Transform mUnlock;


    public Text CountCoins1;
    public Text CountCoins2;
    public Text PeopleLvText;

    /// <summary>
    /// Indexed directly by PanelSetting with indices up to 14, so the array needs at least 15
    /// sprites.
    /// </summary>
    public Sprite[] TitleIcons;
    public GameObject Effect;
    [Header("金币版本")]
    public GameObject[] CoinObjs;
    [Header("红包版本")]
    public GameObject[] RedObjs;

    /// <summary>
    /// These static settings are written by mSetInfo and read in PanelSetting. They outlive each
    /// opening, so a panel shown without a fresh SetInfo reuses the previous values.
    /// </summary>
    private static ButtonType mBtnType;
    private static ShowType mShowType;

    private static double mAddCoins;
    private static System.Action<int> mCallback_times;
    private static System.Action<int> Callback_times
    {
        set { mCallback_times = value; }

        get { return mCallback_times; }
    }

    /// <summary>
    /// When true, the close button stays hidden for the whole opening, because PanelSetting then
    /// skips the delayed reveal.
    /// </summary>
    private static bool mIsBanClose;
    private static PanelType mShowPanelType;

    private Transform mRedTitle;
    private Transform mCoinTitle; 
    /// <summary>
    /// The Sender.ConverCoin subscription from the last PanelSetting, kept so the next setup can
    /// dispose it.
    /// </summary>
    private IDisposable mCoinShow;

    /// <summary>
    /// Shown on the custom button (mBtn4) in the coin version only.
    /// </summary>
    private static double mRandValue;

    /// <summary>
    /// A null video key turns every video button into a logged error with no effect. A null
    /// interstitial key skips the ad after a direct or single claim.
    /// </summary>
    private static string mVideoADKey;
    private static string mInitADKey;

    /// <summary>
    /// This overload passes null for both ad keys, so no interstitial follows a claim and the video
    /// buttons only log an error.
    /// </summary>
    public static void SetInfo(ShowType showType, ButtonType btnType, PanelType panelType, ConverCoin.ConverCoinInfo info, double randValue, Action<int> callback, bool isBanClose = false)
    {
        mSetInfo(showType, btnType, panelType, info, randValue, null, null, callback, isBanClose);
    }
    public static void SetInfo(ShowType showType, ButtonType buttonType, PanelType panelType, ConverCoin.ConverCoinInfo info, double randValue, string videADKey, string initADKey, Action<int> callback, bool isBanClose)
    {
        mSetInfo(showType, buttonType, panelType, info, randValue, videADKey, initADKey, callback, isBanClose);
    }

    /// <summary>
    /// Precondition: info must be non-null because info.number is read here. Callback must also be
    /// non-null, since every button handler invokes it without a check.
    /// </summary>
    private static void mSetInfo(ShowType showType, ButtonType btnType, PanelType panelType, ConverCoin.ConverCoinInfo info, double randValue, string videoADKey, string initADKey, Action<int> callback, bool isBanClose = false)
    {
        mShowType = showType;
        mShowPanelType = panelType;
        mBtnType = btnType;
        mRandValue = randValue;
        mAddCoins = info.number;
        Callback_times = callback;
        mIsBanClose = isBanClose;
        mVideoADKey = videoADKey;
        mInitADKey = initADKey;
    }
    

    /// <summary>
    /// Builds the content first, then scales BG from zero up to ShowScale and back to one, hiding
    /// the SpeedUpView ad once the sequence ends.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        PanelSetting();
        var bg = transform.Find("BG");
        bg.localScale = Vector3.zero;
        DOTween.Sequence().Append(bg.DOScale(ShowScale, EnterTime)).Append(bg.DOScale(Vector3.one, EnterResTime)).AppendCallback(()=> {
            SpeedUpView.HideMessAD();
        });

        isShowThis = true;
    }
    /// <summary>
    /// Replays the entry animation without PanelSetting, so a resumed panel keeps the content and
    /// bindings from its last setup.
    /// </summary>
    public override void OnSume()
    {
        base.OnSume();
        var bg = transform.Find("BG");
        bg.localScale = Vector3.zero;
        DOTween.Sequence().Append(bg.DOScale(ShowScale, EnterTime)).Append(bg.DOScale(Vector3.one, EnterResTime)).AppendCallback(() => {
            SpeedUpView.HideMessAD();
        });
        isShowThis = true;
    }

    //显示横幅广告的开关
    private bool isShowThis = false;
    public override void OnPause()
    {
        base.OnPause();
        isShowThis = false;
    }

    public override void OnExit()
    {
        base.OnExit();
        isShowThis = false;
    }

    private void PanelSetting()
    {
        // The two title transforms are looked up once and cached for later openings.
        if (null == mRedTitle)
        {
            mRedTitle = transform.Find("BG/red");
            mCoinTitle = transform.Find("BG/coin");
        }
        //设置美术资料
        foreach (var item in CoinObjs)
        {
            item.gameObject.SetActive(VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Coin);
        }
        foreach (var item in RedObjs)
        {
            item.gameObject.SetActive(VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red);
        }
        
        // The close button is hidden on every setup; DelayTimeShowObj brings it back later unless
        // closing is banned.
        UIExtension.HideCanvasGroup(mClose.transform);
        //不会立即显示关闭按钮,是否立即需要与是否固定关闭按钮互斥
        if (!mIsBanClose)
        {
            ViewBase<GameView>.Instance.DelayTimeShowObj(mClose.transform);
        }

        RewardShow.text = ViewBase<GameView>.Instance.GoldConversion(mAddCoins);
        // CountCoins1 shows the value abbreviated by GetConverCoinStr, so 250000 shows as "250K".
        // The last opening's subscription is disposed first, so a reused panel keeps only one.
        if (null != mCoinShow)
        {
            mCoinShow.Dispose();
        }
        // AddTo(this) also ends the subscription when the panel's GameObject is destroyed.
        mCoinShow = Sender.ConverCoin.Subscribe(value =>
        {
            //获取方式1
            CountCoins1.text = ConvertCoinListener.GetConverCoinStr(value);
            //获取方式2
            CountCoins2.text = string.Format("={0}元", ConverCoin.Instace.GetCoin_Yuan);
        }).AddTo(this);

        // All three reward views are hidden so that only the one chosen below shows.
        UIExtension.HideCanvasGroup(mPeopleLv);
        UIExtension.HideCanvasGroup(mRedPack);
        UIExtension.HideCanvasGroup(mUnlock);
        #region 奖励界面显示样式
        switch (mShowType)
        {
            case ShowType.PeopleLv:
                UIExtension.ShowCanvasGroup(mPeopleLv);
                // The shown level is the reward index plus one, so an index of 4 displays "5".
                PeopleLvText.text = (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetLvRewardIndex + 1).ToString();
                UIExtension.SetTransfromImage(mRedTitle, TitleIcons[11]);
                UIExtension.SetTransfromImage(mCoinTitle, TitleIcons[12]);
                break;
            case ShowType.UnlockLv:
                {
                    UIExtension.ShowCanvasGroup(mUnlock);

                    int level = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
                    var stallImage = UIExtension.GetImage(transform.Find("BG/RewadBg/Unlock/Image"));
                    string StallName = string.Format("Stall ({0})", level);
                    // The sprite is loaded by level name, so level 12 loads
                    // "StallECO/StallIconRes/Stall (12)".
                    stallImage.sprite = Resources.Load<Sprite>("StallECO/StallIconRes/" + StallName);

                    // Icons for level 55 and above sit at y 10; lower levels sit at y 20.
                    if (level >= 55)
                    {
                        stallImage.transform.localPosition = new Vector3(0f, 10f, 0f);
                    }
                    else
                    {
                        stallImage.transform.localPosition = new Vector3(0f, 20f, 0f);
                    }
                    stallImage.SetNativeSize();
                    UIExtension.GetText(mUnlock.Find("Info/Text")).text = level.ToString();
                    UIExtension.SetTransfromImage(mRedTitle, TitleIcons[12]);
                    UIExtension.SetTransfromImage(mCoinTitle, TitleIcons[12]);
                }
                break;
            default:
                {
                    UIExtension.ShowCanvasGroup(mRedPack);
                    UIExtension.SetTransfromImage(mRedTitle, TitleIcons[13]);
                    UIExtension.SetTransfromImage(mCoinTitle, TitleIcons[14]);
                }
                break;

        }

        // Sets the red-pack image for every show type, including PeopleLv and UnlockLv, whose
        // red-pack view stays hidden. Types without a case, such as shop or Watch, keep index 11.
        int spriteIndex = 11;
        switch (mShowType)
        {
            case ShowType.RedPack:
                spriteIndex = 11;
                break;
            case ShowType.Task:
                spriteIndex = 05;
                break;
            case ShowType.Invest:
                spriteIndex = 03;
                break;
            case ShowType.OnLine:
                spriteIndex = 01;
                break;
            case ShowType.Luck:
                spriteIndex = 09;
                break;
            case ShowType.HotBallon:
                spriteIndex = 06;
                break;
         }
        var redPackImage = UIExtension.GetImage(mRedPack.Find("Image"));
        redPackImage.sprite = TitleIcons[spriteIndex];
        redPackImage.SetNativeSize();

        #endregion

        #region 设置预制体中按钮样式
        // Every button is hidden first so only the ones chosen by mBtnType show. One shows direct
        // claim, Two and Video show video claim, Three shows a delayed single claim plus double, and Four
        // and Five show the custom button plus a delayed single claim.
        UIExtension.HideCanvasGroup(mBtn0.transform);
        UIExtension.HideCanvasGroup(mBtn1.transform);
        UIExtension.HideCanvasGroup(mBtn2.transform);
        UIExtension.HideCanvasGroup(mBtn3.transform);
        UIExtension.HideCanvasGroup(mBtn4.transform);
        switch (mBtnType)
        {
            case ButtonType.One:
                UIExtension.ShowCanvasGroup(mBtn0.transform);
                break;
            case ButtonType.Two:
            case ButtonType.Video:
                UIExtension.ShowCanvasGroup(mBtn3.transform);
                break;
            case ButtonType.Three:
                ViewBase<GameView>.Instance.DelayTimeShowObj(mBtn1.transform);
                UIExtension.ShowCanvasGroup(mBtn2.transform);
                break;
            case ButtonType.Four:
            case ButtonType.Five:
                UIExtension.ShowCanvasGroup(mBtn4.transform);
                ViewBase<GameView>.Instance.DelayTimeShowObj(mBtn1.transform);

                // In the coin version the custom button shows mRandValue through GoldConversion,
                // for example "+" plus the amount for Five. Any other version shows fixed
                // double-reward text at font size 38.
                switch (VersionSwitch.Instance.GetVersion)
                {
                    case VersionSwitch.Version.Coin:
                        string randStr = ViewBase<GameView>.Instance.GoldConversion(mRandValue);
                        if (mBtnType == ButtonType.Five)
                        {
                            randStr = "+" + randStr;
                        }
                        UIExtension.GetText(mBtn4.transform.Find("Text")).text = randStr;
                        break;
                    default:
                        UIExtension.GetText(mBtn4.transform.Find("Text")).text = "双倍奖励";
                        UIExtension.GetText(mBtn4.transform.Find("Text")).fontSize = 38;
                        break;
                }

                break;
        }
       
        #endregion

        #region 绑定按钮时间程序
        // PanelSetting runs on every entry, so each button's listeners are cleared before adding.
        // Without this, one click would fire the callback once per past opening.
        mClose.onClick.RemoveAllListeners();
        mClose.onClick.AddListener(() => {
            //执行回调1: 关闭不显示
            //如果不调用回调,会导致一些功能无法实现,如签到界面回调关闭签到按钮
            Callback_times(0);
            ClosePanel();
        });

        mBtn0.onClick.RemoveAllListeners();
        mBtn0.onClick.AddListener(() => {
            Debug.Log("直接领取");
            Callback_times(1);
            ClosePanel();

            // The interstitial is requested after the callback and the pop have already run.
            if (mInitADKey != null)
            {
                Singleton<AdControl>.Instance.ShowIntAd(mInitADKey);
            }
        });

        mBtn1.onClick.RemoveAllListeners();
        mBtn1.onClick.AddListener(() => {
            Debug.Log("单倍领取");
            // The guide is advanced before the callback and close.
            if(GuidePanel.Instance != null)
            {
                GuidePanel.Instance.ClickGuide(0.0f); 
            }
            Callback_times(1);
            ClosePanel();

            if (mInitADKey != null)
            {
                Singleton<AdControl>.Instance.ShowIntAd(mInitADKey);
            }
        });

        mBtn2.onClick.RemoveAllListeners();
        mBtn2.onClick.AddListener(() => {
            Debug.Log("视频双倍领取");

            if (mVideoADKey == null)
            {
                Debug.LogError("视频为null");
                return ;
            }

            // On success this reports 4, counts the ad in both counters and closes. On the failure
            // path it reports 0 and pops the panel directly.
            Singleton<AdControl>.Instance.ShowRwAd(mVideoADKey, () => {

                Callback_times(4);

                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;

                ClosePanel();

            }, () => {

                Callback_times(0);
                UIPanelManager.Instance.PopPanel();
            });
        });

        mBtn3.onClick.RemoveAllListeners();
        mBtn3.onClick.AddListener(() => {
            Debug.Log("视频领取");

            if (mVideoADKey == null)
            {
                Debug.LogError("视频为null");
                return;
            }

            // Same flow as the double button, but success reports 1, and the failure path reports
            // 0 while leaving the panel open.
            Singleton<AdControl>.Instance.ShowRwAd(mVideoADKey, () => {

                Callback_times(1);

                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;

                ClosePanel();

            }, () => {

                Callback_times(0);
            });
        });

        mBtn4.onClick.RemoveAllListeners();
        mBtn4.onClick.AddListener(() => {

            // The custom button is refused with a tip while the guide step is at or below
            // MaxGuideStep.
            if (GuidePanel.Instance != null && GuidePanel.Instance.GetGuideIndex <= GuidePanel.Instance.MaxGuideStep)
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("请先完成引导");
                return;
            }

            if (mVideoADKey == null)
            {
                Debug.LogError("视频为null");
                return;
            }


            // Of the three callbacks, the first grants 4 and closes, the second does nothing, and
            // the third reports 0 and keeps the panel open.
            Singleton<AdControl>.Instance.ShowRwAd(mVideoADKey, () => {

                Callback_times(4);

                //广告次数更新		

                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;

                ClosePanel();

            }, () => {

            }, () => {

                Callback_times(0);
            });

        });




        #endregion
        // The CoinsShow row is re-laid out 0.04 s later, after the texts set above have changed;
        // this timer is not tied to the panel.
        Observable.Timer(System.TimeSpan.FromSeconds(0.04f)).Subscribe(_ => {
            UIExtension.Refresh_HorizontalLayoutGroup(transform.Find("BG/CoinsShow"));
        });

    }



    /// <summary>
    /// Pops whatever panel is on top of UIPanelManager, so this assumes the reward panel is the top
    /// one.
    /// </summary>
    private void ClosePanel()
    {
        UIPanelManager.Instance.PopPanel();
    }
}
