/*
 * An offline-reward popup. It computes gold from the span between the stored ReturnTime and
 * OutTime, shows the amount and the duration, and grants the gold either directly or doubled after
 * a rewarded ad. Both times are kept as strings in player prefs and default to the current game
 * time when their key is absent. Start reads the data first, then wires the three buttons, and
 * each grant path closes the panel by popping it.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
public class OutLinePanel : BasePanel
{
    public Transform CloseBtn;
    public Transform Btn;
    public Transform Btn2;
    //时间匹配
    public Text Text_time;
    //金币匹配
    public Text Text_reward;
    //金币
    double AddGolds;
    public override void OnExit()
    {
        base.OnExit();
        // Destroyed on exit, so the next time it opens a new instance recomputes the reward.
        UIPanelManager.Instance.DestroyPanel(PanelType.OffLinePanel);
    }
    void Start()
    {
        GetData();
        CloseBtn.GetButton().onClick.AddListener(() =>
        {
            Close();//关闭面板
        });
        Btn.GetButton().onClick.AddListener(() =>
        {
            Coins_Flower.Instance.PlayCoinAni();
            // Grants the base amount once and then pops the panel.
            ControlsBase<UserBaseInfoControl>.Instance.addGold(AddGolds);
            Close();//关闭面板
        });
        Btn2.GetButton().onClick.AddListener(() =>
        {
            AdControl.Instance.ShowRwAd(AdKeyInfo.GetVideoADKey("outLine_video", "离线挂机收益"), () =>
            {
                Debug.Log("广告在线奖励");
                Coins_Flower.Instance.PlayCoinAni();
                // A watched ad doubles the grant; for example, 500 becomes 1000.
                ControlsBase<UserBaseInfoControl>.Instance.addGold(AddGolds * 2);
                Close();
            },
            () =>
            {
                // On ad failure only a tip appears, and the panel stays open so the base reward
                // can still be claimed.
                ControlsBase<PopDialogControl>.Instance.popTipsView("广告未加载或中途关闭");
            });
        });
    }

    #region 用于挂机模块时间处理（记录）
    /// <summary>
    /// 离线时间
    /// </summary>
    public static DateTime OutTime
    {
        get
        {
            // With no stored value, this falls back to the current game time, so a missing pair of
            // keys yields a span close to zero.
            return PlayerPrefsExtension.GetPlayerPrefsString("GAME_OUTTIME", GameClock.GetGameTime.ToString()).StringToDateTime();
        }
        set
        {
            PlayerPrefsExtension.SetPlayerPrefsString("GAME_OUTTIME", value.ToString());
        }
    }
    /// <summary>
    /// 归来时间
    /// </summary>
    public static DateTime ReturnTime
    {
        get
        {
            return PlayerPrefsExtension.GetPlayerPrefsString("GAME_RETURNTIME", GameClock.GetGameTime.ToString()).StringToDateTime();
        }
        set
        {
            PlayerPrefsExtension.SetPlayerPrefsString("GAME_RETURNTIME", value.ToString());
        }
    }

    #endregion


    private void GetData()
    {
        //得出时间差
        TimeSpan mTime = ReturnTime - OutTime;
        // The span goes through GetCountSeconds, and the result feeds CountOffLineReward, which
        // computes the gold amount.
        AddGolds = GameView.Instance.CountOffLineReward(mTime.GetCountSeconds());
        Text_reward.text = "+" + GameView.Instance.GoldConversion(AddGolds);
        Text_time.text = "x" + mTime.GetCountSeconds().SecondTransfrom();
    }
    /// <summary>
    /// 关闭面板
    /// </summary>
    private void Close()
    {
        UIPanelManager.Instance.PopPanel();
    }
}
