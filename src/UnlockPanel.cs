/*
 * Announces a newly unlocked feature by picking an icon and a title for it and popping in. On exit
 * it flies the icon to that feature's button in the scene before destroying itself. The feature
 * comes from matching the player level against LevelUnlockInfo, unless OpenUnlockPanel has set a
 * type, which wins once. SetPanel records the choice in mShownType so that PlayFlyAni can find the
 * target later. The panel closes when tapped anywhere or when the two-second timer fires.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 解锁面板
/// </summary>
public class UnlockPanel : BasePanel
{
    public Image Icon;
    public Image Tittle;
    public Sprite[] Icons;
    public Sprite[] Tittles;
    public Transform Bg;
    /// <summary>
    /// Set in Awake, so it points at the most recently created instance.
    /// </summary>
    public static UnlockPanel Instance;
    private PanelType mShownType;
    /// <summary>
    /// It is static so OpenUnlockPanel can set it before the panel exists; SetPanel consumes it and
    /// resets it to None.
    /// </summary>
    private static PanelType mType;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // The panel's root carries the button, so a tap anywhere on it closes the panel.
        transform.GetButton().onClick.AddListener(delegate
        {
            UIPanelManager.Instance.PopPanel();
        });
    }

    public override void OnEnter()
    {
        base.OnEnter();

        SetPanel();

        Bg.localScale = Vector3.zero;
        Bg.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f).OnComplete(delegate
        {
            Bg.DOScale(Vector3.one, 0.1f);
        });

        // Auto-closes after 2 seconds if it is still the panel on top. AddTo ties the timer to this
        // object, so it stops if the panel is destroyed first.
        Observable.Timer(TimeSpan.FromSeconds(2))
            .Subscribe(_ =>
            {
                if (UIPanelManager.Instance.GetPeekPanel() == this)
                    UIPanelManager.Instance.PopPanel();
            })
            .AddTo(this);
    }

    public override void OnExit()
    {
        // base.OnExit runs right after the animation starts, not after it ends; the cleanup inside
        // the callback waits for the icon to land.
        PlayFlyAni(() =>
        {
            UnityEngine.Object.Destroy(Icon.gameObject);
            UIPanelManager.Instance.DestroyPanel(PanelType.UnlockPanel);
            if (ControlsBase<UserBaseInfoControl>.Instance.getLv() == 4)
            {
                CoinCar.Instance.ShowPigGuide();
            }
            // Setting Unlock_CarShop to 1 makes this condition false afterwards, so a later exit
            // at level 5 does not push the panel again unless something sets the value back to 5.
            if (ControlsBase<UserBaseInfoControl>.Instance.getLv() == 5 && LevelUnlockInfo.Unlock_CarShop == 5)
            {
                LevelUnlockInfo.Unlock_CarShop = 1;
                UIPanelManager.Instance.PushPanel(PanelType.UnlockPanel);
            }
        });
        base.OnExit();
    }

    /// <summary>
    /// The first unlock level matching the player level wins, in the order checked. A type set by
    /// OpenUnlockPanel overrides it once. No match leaves None, which falls to sprite index 0.
    /// </summary>
    private void SetPanel()
    {
        PanelType type = PanelType.None;
        var lv = Sender.PlayerLv.Value;
        if (lv == LevelUnlockInfo.Unlock_CarShop)
        {
            type = PanelType.CarShopPanel;
        }
        else if (lv == LevelUnlockInfo.Unlock_Helper)
        {
            type = PanelType.HelperPanel;
        }
        else if (lv == LevelUnlockInfo.Unlock_Invest)
        {
            type = PanelType.InvestPanel;
        }
        else if (lv == LevelUnlockInfo.Unlock_SpeedUp)
        {
            type = PanelType.SpeedUpView;
        }
        else if (lv == LevelUnlockInfo.Unlock_Task)
        {
            type = PanelType.TaskView;
        }
        else if (lv == LevelUnlockInfo.Unlock_TurnTable)
        {
            type = PanelType.LuckyWheelView;
        }
        // Example: a level equal to Unlock_Invest that matches neither Unlock_CarShop nor
        // Unlock_Helper gives InvestPanel and index 4. WealPanel (index 6) is reached only through
        // OpenUnlockPanel, so both sprite arrays need at least seven entries in this order.
        int index = 0;
        if (mType != PanelType.None)
        {
            type = mType;
            mType = PanelType.None;
        }
        switch (type)
        {
            case PanelType.HelperPanel:
                index = 2;
                break;
            case PanelType.InvestPanel:
                index = 4;
                break;
            case PanelType.CarShopPanel:
                index = 3;
                break;
            case PanelType.WealPanel:
                index = 6;
                break;
            case PanelType.LuckyWheelView:
                index = 5;
                break;
            case PanelType.TaskView:
                index = 0;
                break;
            case PanelType.SpeedUpView:
                index = 1;
                break;
        }
        Icon.SetImage(Icons[index]);
        Tittle.SetImage(Tittles[index]);

        mShownType = type;
    }

    /// <summary>
    /// 接口方法，写明类型
    /// </summary>
    /// <param name="type"></param>
    public static void OpenUnlockPanel(PanelType type)
    {
        mType = type;
        UIPanelManager.Instance.PushPanel(PanelType.UnlockPanel);
    }

    private void PlayFlyAni(Action action)
    {
        // Moving the icon under the panel's parent takes it out of the panel's hierarchy while it
        // flies, which is why the callback destroys it separately.
        Icon.transform.SetParent(transform.parent);
        GameObject targetPoint = null;
        switch (mShownType)
        {
            case PanelType.HelperPanel:
                targetPoint = GameObject.Find("Helper");
                break;
            case PanelType.InvestPanel:
                // The invest button has a different object name depending on the version switch.
                if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Cash)
                {
                    targetPoint = GameObject.Find("Invest");
                }
                else
                {
                    targetPoint = GameObject.Find("Invest_coin");
                }
                break;
            case PanelType.CarShopPanel:
                targetPoint = GameObject.Find("carShop");
                break;
            case PanelType.LuckyWheelView:
                targetPoint = GameObject.Find("wheelBtn");
                break;
            case PanelType.TaskView:
                targetPoint = GameObject.Find("task");
                break;
            case PanelType.SpeedUpView:
                targetPoint = GameObject.Find("speedup");
                break;
        }
        // With no target (WealPanel, None, or a missing object), no tween runs and the callback
        // fires at once.
        if (targetPoint != null)
        {
            // The icon shrinks over 0.6s while it moves over 0.5s, then the target pulses to 1.2
            // and back; the callback fires about 0.95s after the start.
            Icon.transform.DOScale(Vector3.zero, 0.6f);
            Icon.transform.DOMove(targetPoint.transform.position, 0.5f).OnComplete(delegate
            {
                targetPoint.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f).OnComplete(delegate
                {
                    targetPoint.transform.DOScale(Vector3.one, 0.15f).OnComplete(delegate
                    {
                        action?.Invoke();
                    });
                });
            });
        }
        else
        {
            action?.Invoke();
        }
    }
}
