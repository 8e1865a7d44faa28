/*
 * A button that offers the highest car level the player can afford, scanning downward from one
 * below the unlocked level of the current theme. RefreshView runs two seconds after Start and
 * again on every change of Sender.Gold. It sets BuyCarLv, whose setter reloads the icon and level
 * text only when the level actually changes. A click passes the chosen level to
 * GameView.BuyCarWithGold, unless the guide index is between 3 and MaxGuideStep.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class BuyCar : MonoBehaviour
{
    private int mBuyCarLv = 1;
    private UnityEngine.UI.Button mBtn;
    private Image mCarIcon;
    private Text mGoldText;
    public Text CarLvText;

    /// <summary>
    /// Holds the price of the last level RefreshView checked. If nothing is affordable, this is the
    /// price of the lowest scanned level.
    /// </summary>
    public static double BuyCarGolds { get; private set; }

    [Header("倍率调整")]
    public float AddTimes = 1f;
    //是否展示激励小图标
    private bool mIsShowAdIcon;

    private int BuyCarLv
    {
        get { return mBuyCarLv; }
        set
        {
            mBuyCarLv = value;
            // Checking against LastBuyCarLv avoids reloading the sprite from Resources on every
            // gold change.
            if (mBuyCarLv == LastBuyCarLv) return;

            LastBuyCarLv = mBuyCarLv;
            var iconName = string.Format("Stall ({0})", mBuyCarLv);//精灵名称
            mCarIcon.sprite = Resources.Load<Sprite>("StallECO/StallIconRes/" + iconName);
            mCarIcon.SetNativeSize();
            CarLvText.text = mBuyCarLv.ToString();
        }
    }

    void Start()
    {
        mCarIcon = transform.Find("carIcon").GetImage();
        mGoldText = transform.Find("num").GetText();
        mBtn = this.GetComponent<Button>();
        mBtn.onClick.RemoveAllListeners();
        Observable.Timer(System.TimeSpan.FromSeconds(2)).Subscribe(_ => {
            RefreshView(Sender.Gold.Value);     // 当前主题的金币 (海滩主题是海滩金币)
            Sender.Gold.Subscribe(value => { RefreshView(value); }).AddTo(this);
        }).AddTo(this);

        mBtn.onClick.AddListener(() =>
        {
            if(GuidePanel.Instance != null && GuidePanel.Instance.GetGuideIndex >= 3 && GuidePanel.Instance.GetGuideIndex <= GuidePanel.Instance.MaxGuideStep)
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("请先完成引导");
                return;
            }
            ViewBase<GameView>.Instance.BuyCarWithGold(BuyCarLv,false);
            if (GuidePanel.Instance != null)
            {
                GuidePanel.Instance.ClickGuide(0);
            }
        });
    }

    private int LastBuyCarLv;

    /// <summary>
    /// 执行刷新数据
    /// </summary>
    /// <param name="golds"></param>
    private void RefreshView(double golds)
    {
        int unlockCarLv = ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0 ? ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() : ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv();//解锁车辆
        int BuyOffsetValue = unlockCarLv - 1;//购买偏移
        int limitOffsetValue = unlockCarLv - 7;//极限购买

        // Example: unlocked level 10 scans levels 9 down to 3. Unlocked level 5 gives 4 and -2,
        // and the -2 is clamped to 1, so levels 4 down to 1 are scanned.
        BuyOffsetValue = BuyOffsetValue <= 0 ? 1 : BuyOffsetValue;
        limitOffsetValue = limitOffsetValue <= 0 ? 1 : limitOffsetValue;
        mIsShowAdIcon = true;

        double carGolds = 0;
        for (int i = BuyOffsetValue; i >= limitOffsetValue; i--)
        {
            carGolds = CarPrice.Instacen.GetCarPrice(i);
            BuyCarGolds = carGolds;
            // The lowest scanned level needs only its plain price; each higher level needs its
            // price times AddTimes.
            if (golds >= carGolds * (i == limitOffsetValue ? 1 : AddTimes))
            {
                this.BuyCarLv = i;
                mIsShowAdIcon = false;
                break;
            }
        }
        mGoldText.text = ViewBase<GameView>.Instance.GoldConversion(carGolds);
        // If no level is affordable, the canvas group is hidden, although the text already shows
        // the lowest scanned price.
        if (mIsShowAdIcon)
            transform.HideCanvasGroup();
        else
            transform.ShowCanvasGroup();
    }
}
