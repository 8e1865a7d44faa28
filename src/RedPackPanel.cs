/*
 * Red-packet panel opened through SetInfo, which stores the action for the open button and pushes
 * the panel. The message ad is shown on enter and on resume, and hidden on pause and on exit.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RedPackPanel : BasePanel
{
    /// <summary>
    /// Reset on every enter. If other code sets it while another panel covers this one, resuming
    /// pops this panel instead of showing it again.
    /// </summary>
    public static  bool IsAutoDestroy=false;
    static Action mAction;
    public Button OpenBtn;
    public Button CloseBtn;
    public override void OnEnter()
    {
        base.OnEnter();
        IsAutoDestroy = false;
        
        SpeedUpView.ShowMessAD();
    }

    public override void OnSume()
    {
        if (IsAutoDestroy)
        {
            UIPanelManager.Instance.PopPanel();
        }
        else
        {
            base.OnSume();
            SpeedUpView.ShowMessAD();
        }
       
    }

    public override void OnPause()
    {
        base.OnPause();

        SpeedUpView.HideMessAD();
    }

    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.RedPackPanel);
        SpeedUpView.HideMessAD();
    }

    public static void SetInfo(Action action)
    {
        // The action is static, so any open button invokes whichever action was set last; it is
        // stored before the push.
        mAction = action;
        UIPanelManager.Instance.PushPanel(PanelType.RedPackPanel);
        
    }

    
    // Start is called before the first frame update
    void Start()
    {
        OpenBtn.onClick.AddListener(() =>
        {
            // The open button never closes the panel itself; what happens is left to the stored
            // action.
            if (mAction!=null)
            {
                mAction();
            }
            
            
        });
        CloseBtn.onClick.AddListener(() =>
        {
            
            UIPanelManager.Instance.PopPanel();
        });
        ViewBase<GameView>.Instance.DelayTimeShowObj(CloseBtn.transform);
    }

}
