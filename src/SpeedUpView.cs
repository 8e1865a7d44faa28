/*
 * Panel for buying speed-up time with a rewarded video or with diamonds. It also owns the static
 * show and hide calls for the message ad, which LuckyWheelView uses too. The panel scales in on
 * enter and shows the message ad once that animation ends. It hides the ad on pause or exit, and
 * each frame copies GameView's remaining speed-up time into its texts and fill.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class SpeedUpView : BasePanel
{
    public Transform Close;

    public Image m_Fill;
    public Text m_Time;
    public Text ShowTimeText;

    public override void OnEnter()
    {
        base.OnEnter();
        Transform NewPanel = transform.Find("NewPanel");
        // Starts at zero scale, grows to ShowScale over EnterTime, then settles to normal size;
        // the ad appears only after both steps.
        NewPanel.localScale = Vector3.zero;
        var sequence = DOTween.Sequence();
        sequence.Append(NewPanel.DOScale(ShowScale, EnterTime));
        sequence.Append(NewPanel.DOScale(Vector3.one, EnterResTime));
        sequence.AppendCallback(() => {
            ShowMessAD();
        });
    }

    public override void OnPause()
    {
        base.OnPause();
        HideMessAD();
    }

    public override void OnSume()
    {
        base.OnSume();
        ShowMessAD();
    }

    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.SpeedUpView);
        HideMessAD();
    }

    void Start()
    {
        Close.GetButton().onClick.AddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });

        GameView.Instance.DelayTimeShowObj(Close.transform);
    }

    void Update()
    {
        if (m_Time != null)
        {
            m_Time.text = ((long)GameView.Instance.m_SpeedUpTime).GetSecondStrings();
            // The fill is the remaining time divided by 10800: 5400 gives half.
            m_Fill.fillAmount = GameView.Instance.m_SpeedUpTime / 10800;
        }
        // The timer text is blank whenever no speed-up is running.
        if (GameView.Instance.m_IsSpeedUp)
        {
            ShowTimeText.text = ((long)GameView.Instance.m_SpeedUpTime).GetSecondStrings();
        }
        else
        {
            ShowTimeText.text = "";
        }
    }


    public void ClickAd()
    {
        AdControl.Instance.UMStatistics("SpeedUp");

        if (!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_SpeedUp2)
        {
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_SpeedUp2 = true;
            AdControl.Instance.UMStatistics("SpeedUp2");
        }

        string mAdKey = AdKeyInfo.GetVideoADKey("SpeedUp_video", "加速");
        AdControl.Instance.ShowRwAd(mAdKey, () =>
        {
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
            // Runs only after a completed video: counts the ad and starts a speed-up of 3600.
            GameView.Instance.SpeedUpStart(60 * 60);
        }, () =>
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
        });
    }

    public void ClickDiamond()
    {
        // 3 diamonds buy a speed-up of 150, started only if addDiamond succeeds.
        if (ControlsBase<UserBaseInfoControl>.Instance.addDiamond(-3))
        {
            GameView.Instance.SpeedUpStart(150);
            AudioManager.PlayEffectAudio("start");
        }
    }


    /// <summary>
    /// Static flag shared by every caller, so a second ShowMessAD does nothing until HideMessAD
    /// runs, whichever panel makes the call.
    /// </summary>
    public static bool MessAdShowing { get; private set; }
    //显示信息流
    public static void ShowMessAD()
    {
        if (MessAdShowing)
        {
            return;
        }
        Debug.LogWarning("显示信息流:屏幕尺寸:" + Screen.width + ":" + Screen.height);

        var lastX = 2.06666660308838f;//新版原生最后一个点横坐标
        var lastY = 555f;
        var screenFirstX = 2.04444456100464f;//屏幕宽高比的点横坐标
        var screenFirstY = 680f;

        // The vertical position comes from M_Math.GetY, with the screen's height-to-width ratio as
        // the last argument. The result is truncated to int for ShowMessageAd.
        var realY = M_Math.GetY(lastX, lastY, screenFirstX, screenFirstY, ((float)Screen.height / Screen.width));

        Debug.Log(M_Math.GetY(lastX, lastY, screenFirstX, screenFirstY, lastX));

        AdControl.Instance.ShowMessageAd("msg", -1, (int)realY);
        MessAdShowing = true;
    }
    //关闭信息流
    public static void HideMessAD()
    {
        if (!MessAdShowing)
        {
            return;
        }
        // The flag is cleared before the hide call, so a repeated hide returns early.
        MessAdShowing = false;
        Debug.LogWarning("关闭信息流");

        AdControl.Instance.HideMessageAd();
    }
}
