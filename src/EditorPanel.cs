/*
 * A debug panel, reached from a scene object named "QA", whose buttons edit player data directly.
 * They raise task completion, grant coins through the normal ConverCoin reward flow, raise the
 * unlock level and buy at it, and raise the user level. Exiting destroys the panel instead of
 * keeping it cached.
 */
using UnityEngine;

public class EditorPanel : BasePanel
{
    public Transform Close;
    public Transform Btn1;
    public Transform Btn2;
    public Transform Btn3;
    public Transform Btn4;
    public Transform Btn5;
    public Transform Btn6;
    public Transform Btn7;
    public Transform Btn8;

    /// <summary>
    /// Destroying on exit means the next push builds a fresh panel and runs Start again.
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.EditorPanel);
    }

    void Start()
    {
        //签到完成度+10%
        UIExtension.GetButton(Btn1).onClick.AddListener(() => {
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.DayTaskCompletes += 10;
        });
        //签到完成度+50%
        UIExtension.GetButton(Btn2).onClick.AddListener(() => {
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.DayTaskCompletes += 50;
        });
        //发放10w金币
        UIExtension.GetButton(Btn3).onClick.AddListener(() => {
            // The grant goes through UpdateCoins with ButtonType.Four and ShowType.RedPack, so it
            // uses the same reward flow as a red-pack reward; its completion callback does
            // nothing.
            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.RedPack, PanelType.WealPanel,
                new ConverCoin.ConverCoinInfo { Describe = "合成奖励", Data = GameClock.GetGameTime.ToString(), number = 100000 }, (bool callback) =>
                {
                });
        });
        //发放100金币
        UIExtension.GetButton(Btn4).onClick.AddListener(() => {
            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.RedPack, PanelType.WealPanel,
                new ConverCoin.ConverCoinInfo { Describe = "合成奖励", Data = GameClock.GetGameTime.ToString(), number = 100 }, (bool callback) =>
                {
                });
        });
        //解锁商铺+1
        UIExtension.GetButton(Btn5).onClick.AddListener(() => {
            // The level is raised first so that getUnlockCarLv passes the new level to BuyCarWithGold.
            ControlsBase<UserBaseInfoControl>.Instance.setUnlockCarLv(ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() + 1);

            ViewBase<GameView>.Instance.BuyCarWithGold(ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv(), true);
        });
        //解锁商铺+5
        UIExtension.GetButton(Btn6).onClick.AddListener(() => {
            // Only the final level reaches BuyCarWithGold, so going from 10 to 15 passes 15.
            ControlsBase<UserBaseInfoControl>.Instance.setUnlockCarLv(ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() + 5);
            ViewBase<GameView>.Instance.BuyCarWithGold(ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv(), true);
        });
        //用户等级+1
        UIExtension.GetButton(Btn7).onClick.AddListener(() => {
            // Reads the current level and writes it back plus one; the next button does the same
            // with plus five.
            ControlsBase<UserBaseInfoControl>.Instance.setLv(ControlsBase<UserBaseInfoControl>.Instance.getLv() + 1);
        });
        //用户等级+5
        UIExtension.GetButton(Btn8).onClick.AddListener(() => {
            ControlsBase<UserBaseInfoControl>.Instance.setLv(ControlsBase<UserBaseInfoControl>.Instance.getLv() + 5);
        });
        //退出
        UIExtension.GetButton(Close).onClick.AddListener(() => {
            UIPanelManager.Instance.PopPanel();
        });
    }

    /// <summary>
    /// Runs once when the game starts, after the first scene has loaded. If no object is named
    /// "QA", the debug panel has no entry point.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void AddQA()
    {
        GameObject qa = GameObject.Find("QA");
        if (qa == null) { return; }
        // Clicking the QA object pushes the debug panel onto the UIPanelManager stack.
        UIExtension.GetButton(qa).onClick.AddListener(() => {
            UIPanelManager.Instance.PushPanel(PanelType.EditorPanel);
        });
    }
}
