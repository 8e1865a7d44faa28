/*
 * A withdrawal-condition card. In Awake it caches its parent, the current player and unlocked-car
 * levels, and its skip button, progress image and info text, then wires the skip button and hides
 * itself. Callers then call IsComplete with a withdrawal value. Subclasses decide the result in
 * CompleteCondition and fill the display in InfoSetting. A met card gets a disabled skip button
 * and is moved, hidden, to its original parent's parent; an unmet card goes back under its
 * original parent, shown, with skip enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConditionBase : MonoBehaviour, ICondition
{
    protected Transform SkipBtn;
    protected Image SchduleValue;
    protected Text Info;
    protected int PeopleLv { get; set; }
    protected int UnlockCarLv { get; set; }
    public string Condition { get; protected set; }
    /// <summary>
    /// Parent captured in Awake; IsComplete switches the card between this parent and its parent.
    /// </summary>
    protected Transform mInitParent;
    /// <summary>
    /// 是否退出提现界面
    /// </summary>
    public static bool IsExitWithdrawPanel { get; set; }
    private void Awake()
    {
        mInitParent = transform.parent;
        // Both levels are read once here and are not refreshed by this class afterwards.
        PeopleLv = Sender.PlayerLv.Value;
        UnlockCarLv = Sender.UnlockCarLv.Value;
        SkipBtn = transform.Find("SkipBtn");
        SchduleValue = transform.Find("schdulevalue").GetImage();
        Info = transform.Find("info").GetText();
        BtnSetting();
        transform.HideCanvasGroup();
    }

    public void BtnSetting()
    {
        SkipBtn.GetButton().onClick.AddListener(() =>
        {
            // The static flag is set before PopPanel, so code that runs during the pop already
            // sees it as true.
            IsExitWithdrawPanel = true;
            UIPanelManager.Instance.PopPanel();

        });

    }
    /// <summary>
    /// 是否达成条件
    /// </summary>
    /// <param name="value">提现值key</param>
    /// <returns></returns>
    public bool IsComplete(float value)
    {
        transform.ShowCanvasGroup();
        // CompleteCondition must run before InfoSetting on both branches, because subclasses fill
        // the fields InfoSetting reads during the check.
        var isTrue= CompleteCondition(value);
        if (isTrue)
        {
            SkipBtn.GetButton().interactable = false;
            InfoSetting();
            transform.SetParent(mInitParent.parent);
            transform.HideCanvasGroup();
            return isTrue;
        }
        transform.SetParent(mInitParent);
        transform.ShowCanvasGroup();
        SkipBtn.GetButton().interactable = true;
        InfoSetting();
        return isTrue;
    }

    protected virtual void InfoSetting()
    {
       
    }
    

    /// <summary>
    /// 达成条件
    /// </summary>
    /// <param name="value">提现值key</param>
    /// <returns></returns>
    protected virtual bool CompleteCondition(float value)
    {
        // Base default: the condition is never met.
        return false;
        
    }
}
