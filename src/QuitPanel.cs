/*
 * Quit-confirmation panel. Entering it shows an interstitial ad. Yes quits the application, No and
 * Close pop the panel, and leaving destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;

public class QuitPanel : BasePanel
{
   public Transform Yes;
   public Transform No;
   public Transform Close;

    public override void OnEnter()
    {
        base.OnEnter();
        Singleton<AdControl>.Instance.ShowIntAd(AdKeyInfo.GetInitADkey("QuitGame", "退出游戏"));
    }

    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.QuitPanel);
    }
    private void Start()
    {
        Yes.GetButton().onClick.AddListener(() =>
        {
            // Application.Quit has no effect when running in the Unity editor.
            Application.Quit();
        });
        No.GetButton().onClick.AddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
        Close.GetButton().onClick.AddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
    }
}
