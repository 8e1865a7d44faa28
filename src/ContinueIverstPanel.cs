/*
 * Shows a pop-up that offers another investment chance in return for a rewarded ad, and reports
 * the player's choice to a caller. OpenContinueInverst stores the caller's callback in a static
 * field and pushes the panel. Close reports false and a completed ad reports true; both then pop
 * the panel, whose OnExit destroys it and hides the mess ad.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 再次投资界面
/// </summary>
public class ContinueIverstPanel : BasePanel
{
    /// <summary>
    /// Static so OpenContinueInverst can set it before the panel exists; the button handlers call
    /// it directly, so it has to be set first.
    /// </summary>
    private static Action<bool> mCallback;

    public Transform Btn;
    public Transform Close;
    public override void OnEnter()
    {
        base.OnEnter();
        var mBg = transform.Find("BG");
        mBg.localScale = Vector3.zero;
        // Grows over 0.3 s, settles in 0.1 s, then shows the mess ad that OnExit hides again.
        DOTween.Sequence()
            .Append(mBg.DOScale(ShowScale, 0.3f))
            .Append(mBg.DOScale(Vector3.one, 0.1f))
            .AppendCallback(() => { SpeedUpView.ShowMessAD(); });
    }

    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.ContinueInverstPanel);
        SpeedUpView.HideMessAD();
    }

    /// <summary>
    /// 投资提示界面
    /// </summary>
    public static void OpenContinueInverst(Action<bool> callback)
    {
        mCallback = callback;
        UIPanelManager.Instance.PushPanel(PanelType.ContinueInverstPanel);
    }

    void Start()
    {


        Close.GetButton().onClick.AddListener(delegate
        {
            mCallback(false);
            ClosePanel();
        });
        ViewBase<GameView>.Instance.DelayTimeShowObj(Close.transform);

        Btn.GetButton().onClick.AddListener(delegate
        {

            Util.Singleton<AdControl>.Instance.UMStatistics("Invest", null);
            // Invest is logged on every click, Invest2 only on the first click of the day, as
            // tracked by Today_Invest2.
            if (!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_Invest2)
            {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_Invest2 = true;
                Util.Singleton<AdControl>.Instance.UMStatistics("Invest2", null);
            }

            string adKey = AdKeyInfo.GetVideoADKey("Invest_video", "视频增加投资机会");

            // If the ad fails or is skipped, the callback is not called and the panel stays open
            // for another try.
            Util.Singleton<AdControl>.Instance.ShowRwAd(adKey,
                new AndroidControl.Callback(() =>
                {
                    mCallback(true);

                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;

                    ClosePanel();
                }),
                 new AndroidControl.Callback(() =>
                 {
                     ControlsBase<PopDialogControl>.Instance.popTipsView("广告未加载或跳过");
                 })
             );
        });
    }
   

    void ClosePanel()
    {
        UIPanelManager.Instance.PopPanel();
    }


}
