/*
 * Congratulates the player on a level-up, shows the level read from UserBaseInfoControl, and
 * closes on its button.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩家升级面板
/// </summary>
public class UpPeopleLvPanel : BasePanel
{
    public Button Btn;
    public Text mLv;

    public override void OnEnter()
    {
        base.OnEnter();
        var BG = transform.Find("BG");
        BG.localScale = Vector3.zero;
        DOTween.Sequence().Append(BG.DOScale(ShowScale, EnterTime)).Append(BG.DOScale(Vector3.one, EnterResTime))
            .AppendCallback(() => { });
    }


    public override void OnPause()
    {
        base.OnPause();
    }

    public override void OnSume()
    {
        base.OnSume();
        var BG = transform.Find("BG");
        BG.localScale = Vector3.zero;
        DOTween.Sequence().Append(BG.DOScale(ShowScale, EnterTime)).Append(BG.DOScale(Vector3.one, EnterResTime))
            .AppendCallback(() => { });
    }

    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.UpPeopleLvPanel);

        // When the new level is listed in LevelUnlockInfo, the unlock panel is pushed after this
        // one is destroyed, so the level-up and the unlock show one after the other.
        if (LevelUnlockInfo.GetUnlockInfo.Contains(Sender.PlayerLv.Value))
        {
            UIPanelManager.Instance.PushPanel(PanelType.UnlockPanel);
        }
    }

    private void Start()
    {
        // The level is read once in Start, so it shows the value from when the panel was first
        // created.
        mLv.text = (ControlsBase<UserBaseInfoControl>.Instance.getLv()).ToString();

        Btn.onClick.AddListener(delegate
        {
            UIPanelManager.Instance.PopPanel();
        });
    }
}
