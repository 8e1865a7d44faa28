/*
 * Shows a reward box offer and reports the player's choice through a callback: 1 for the plain
 * claim and 2 after a rewarded ad. The caller hands the count, times, ad key and callback to the
 * static SetInfo, which stores them and pushes the panel. Start then reads those statics to fill
 * the text and wire the buttons, so SetInfo must run first. OnEnter and OnSume replay a pop-in and
 * show the banner ad at its end, while OnPause and OnExit hide it.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     惊喜宝箱
/// </summary>
public class SurpriseBox : BasePanel
{
    /// <summary>
    /// Other code sets this so the panel closes itself on its next resume instead of replaying its
    /// entrance; OnEnter clears it.
    /// </summary>
    public static bool IsAutoDestroy;
    /// <summary>
    /// These are statics, so a second SetInfo before Start runs overwrites the first call's values.
    /// </summary>
    private static System.Action<int> mAction;
    private static int mBoxNumber;
    private static int mTimes;
    private static string mVideokey;
    private static string mInitKey;
    public Text Boxs;
    public Button GetBtn;
    public Button CloseBtn;
    public Transform Btn1;
    public Transform Btn2;
    public Transform Btn3;

    public override void OnEnter()
    {
        base.OnEnter();
        IsAutoDestroy = false;
        var BG = transform.Find("BG");
        // Starting from zero makes the box grow to ShowScale and then settle to full size; the ad
        // appears only after both tweens finish.
        BG.localScale = Vector3.zero;
        DOTween.Sequence().Append(BG.DOScale(ShowScale, EnterTime)).Append(BG.DOScale(Vector3.one, EnterResTime))
            .AppendCallback(() => { SpeedUpView.ShowMessAD(); });
        ViewBase<GameView>.Instance.DelayTimeShowObj(Btn3.transform);
        ViewBase<GameView>.Instance.DelayTimeShowObj(CloseBtn.transform);
    }

    public override void OnSume()
    {
        // Resuming with the flag set skips the entrance and pops at once.
        if (IsAutoDestroy)
        {
            Close();
            return;
        }

        base.OnSume();
        var BG = transform.Find("BG");
        BG.localScale = Vector3.zero;
        DOTween.Sequence().Append(BG.DOScale(ShowScale, EnterTime)).Append(BG.DOScale(Vector3.one, EnterResTime))
            .AppendCallback(() => { SpeedUpView.ShowMessAD(); });
    }


    public override void OnPause()
    {
        base.OnPause();
        SpeedUpView.HideMessAD();
    }

    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.SurpriseBox);
        SpeedUpView.HideMessAD();
    }

    public static void SetInfo(int number, int times, string video, string init, System.Action<int> action)
    {
        mBoxNumber = number;
        mTimes = times;
        mVideokey = video;
        mInitKey = init;
        mAction = action;
        UIPanelManager.Instance.PushPanel(PanelType.SurpriseBox);
    }

    private void Start()
    {
        Boxs.text = "x " + mBoxNumber;
        GetBtn.onClick.AddListener(delegate
        {
            Util.Singleton<AdControl>.Instance.UMStatistics("SurpriseBox_NoAd");
            mAction(1);
            Close();
        });
        CloseBtn.onClick.AddListener(delegate
        {
            if (mAction != null)
            {
                Util.Singleton<AdControl>.Instance.UMStatistics("SurpriseBox_noAd");
                mAction(1);
            }

            Close();
        });

        // With more than one times, the ad button replaces Btn1 and Btn3 appears two seconds later
        // as the no-ad choice; AddTo stops the timer if this object goes first. Otherwise only
        // Btn1 shows.
        if (mTimes > 1)
        {
            Btn1.HideCanvasGroup();
            Btn2.ShowCanvasGroup();
            Observable.Timer(System.TimeSpan.FromSeconds(2.0))
                .Subscribe(_ => { Btn3.ShowCanvasGroup(); }).AddTo(this);
        }
        else
        {
            Btn1.ShowCanvasGroup();
            Btn2.HideCanvasGroup();
            Btn3.HideCanvasGroup();
        }

        Btn2.GetButton().onClick.AddListener(delegate
        {
            Util.Singleton<AdControl>.Instance.UMStatistics("SurpriseBox_Ad");
            // The second event fires only on a tap while the flag is still false; after that the
            // flag blocks it until something clears it.
            if (!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_SurpriseBox_Ad2)
            {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_SurpriseBox_Ad2 = true;
                Util.Singleton<AdControl>.Instance.UMStatistics("SurpriseBox_Ad2");
            }

            // The callback gets 2 when ShowRwAd runs its first action and 1 when it runs its
            // second; either way the panel closes.
            Util.Singleton<AdControl>.Instance.ShowRwAd(mVideokey, () =>
            {
                mAction(2);
                Close();
            }, () =>
            {
                mAction(1);
                Close();
            });
        });

        Btn3.GetButton().onClick.AddListener(delegate
        {
            Util.Singleton<AdControl>.Instance.UMStatistics("SurpriseBox_noAd");
            if (!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_SurpriseBox_noAd2)
            {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_SurpriseBox_noAd2 = true;
                Util.Singleton<AdControl>.Instance.UMStatistics("SurpriseBox_noAd2");
            }

            mAction(1);
            Close();
        });
    }

    private void Close()
    {
        UIPanelManager.Instance.PopPanel();
    }
}
