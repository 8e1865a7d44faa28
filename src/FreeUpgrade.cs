using DG.Tweening;
using UnityEngine;

/// <summary>
/// 免费升级面板: offers to raise a just-bought car from lv to lv + 1. GameView wires
/// "background/btn" to the rewarded video; "background/close" declines.
/// </summary>
public class FreeUpgrade : BasePanel
{
    public override void OnEnter()
    {
        base.OnEnter();
        Transform BG = transform.Find("background");
        BG.localScale = Vector3.zero;
        DOTween.Sequence().Append(BG.DOScale(ShowScale, EnterTime)).Append(BG.DOScale(Vector3.one, EnterResTime));
    }

    public override void OnExit()
    {
        base.OnExit();
        // Destroyed on exit, so the listener GameView adds to "background/btn" serves one car only.
        UIPanelManager.Instance.DestroyPanel(PanelType.FreeUpgrade);
    }

    private void Start()
    {
        transform.Find("background/close").GetButton().onClick.AddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
    }

    /// <summary>
    /// 播放升级动画: the lv car, then the lv + 1 car growing in beside it.
    /// </summary>
    public void PlayAnimation(int lv)
    {
        Transform car = transform.Find("background/car");
        Transform upCar = transform.Find("background/upCar");
        car.GetImage().sprite = ParkSpace.GetParkIcon(lv);
        car.GetImage().SetNativeSize();
        upCar.GetImage().sprite = ParkSpace.GetParkIcon(lv + 1);
        upCar.GetImage().SetNativeSize();
        transform.Find("background/lv").GetText().text = lv + "级";
        transform.Find("background/upLv").GetText().text = (lv + 1) + "级";
        upCar.localScale = Vector3.zero;
        DOTween.Sequence().AppendInterval(EnterTime + EnterResTime)
            .Append(upCar.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f))
            .Append(upCar.DOScale(Vector3.one, 0.1f));
    }
}
