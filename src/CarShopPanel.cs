/*
 * Builds and refreshes a scrolling shop of car rows. Each row shows a level, an icon, stat bars
 * and a buy button whose look and click action depend on the player's unlock level. Awake
 * subscribes to Sender.UnlockCarLv so that mVideoEqualLv follows the unlock level. That value
 * picks the single row bought by rewarded ad, sets the unlock limit above level 12 and, in the
 * Indonesia version, decides which rows cost the exchange currency. Each OnEnter rebuilds or
 * refreshes every row through PanelSetting and CarItem, then scrolls to the first locked row and
 * plays the pop-in animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UniRx;

public class CarShopPanel : BasePanel
{
    /// <summary>
    /// Index 0 is the button background for buyable rows, index 1 for locked rows.
    /// </summary>
    public Sprite[] Sprite_Btns;
    public Sprite[] Sprite_Rewards;
    public Sprite[] Icons;
    /// <summary>
    /// Icon beside the price: index 0 for gold, 1 for the exchange currency, 2 for the ad row.
    /// </summary>
    public Sprite[] Sprite_BtnStatue;
    /// <summary>
    /// Index 0 is the video badge of the ad row, index 1 the badge shown on locked rows.
    /// </summary>
    public Sprite[] Sprite_Btn_video;


    /// <summary>
    /// 自动检查是否可以购买
    /// </summary>
    private bool AutoCheckBuy;

    /// <summary>
    /// 汽车的列表
    /// </summary>
    private List<Transform> mCarList;

    /// <summary>
    /// 视屏获得汽车
    /// </summary>
    private int VideoCar;

    /// <summary>
    /// c#字典
    /// </summary>
    private Dictionary<int, ItemInfo> mDic_car;

    /// <summary>
    /// Applied to the car icon of locked rows; CarItem sets it back to null on unlocked rows
    /// because the same rows are reused on every refresh.
    /// </summary>
    public Material mMaters;

    /// <summary>
    /// 广告等同的汽车
    /// </summary>
    private int mVideoEqualLv;

    /// <summary>
    /// Per-row record stored in mDic_car under its level; isUnlock is rewritten by each CarItem
    /// call and read by Skip to decide where to scroll.
    /// </summary>
    private class ItemInfo
    {
        public Transform mTrans;
        public int mLv;
        public bool isUnlock;
    }

    /// <summary>
    /// Index 0 replaces the row background and index 1 the button image on the ad row.
    /// </summary>
    [Header("视频按钮资源")]
    public Sprite[] VideoSprites;
    /// <summary>
    /// The subscription is made once per instance, so mVideoEqualLv keeps following unlock changes
    /// whether or not the panel is showing; before the first emission it is 0, which no row level
    /// matches.
    /// </summary>
    private void Awake()
    {
        SetVideoEqualLv();
    }


    private void mStart()
    {
        PanelSetting();

        Transform close = transform.Find("BG/Close");
        // mStart runs on every OnEnter, so the old close listener is removed before the new one is
        // added; otherwise one click would pop several panels.
        close.GetButton().onClick.RemoveAllListeners();
        close.GetButton().onClick.AddListener(() => { UIPanelManager.Instance.PopPanel(); });
    }

    public override void OnEnter()
    {
        base.OnEnter();
        mStart();

        // Skip reads the isUnlock values that PanelSetting has just written inside mStart.
        Observable.Timer(TimeSpan.FromSeconds(0.05f)).Subscribe(delegate (long _)
        {
            Skip();
        });

        var bg = transform.Find("BG");
        // The panel starts at zero scale, grows to ShowScale, settles at one, and only then hides
        // the mess ad.
        bg.localScale = Vector3.zero;
        DOTween.Sequence()
            .Append(bg.DOScale(ShowScale, EnterTime))
            .Append(bg.DOScale(Vector3.one, EnterResTime))
            .AppendCallback(() => { SpeedUpView.HideMessAD(); });
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    private void Skip()
    {
        if (mDic_car == null)
        {
            return;
        }
        Transform noUnlock = null;
        // Takes the first entry met whose car is still locked; if every row is unlocked nothing
        // scrolls.
        foreach (var item in mDic_car)
        {
            if (!item.Value.isUnlock)
            {
                noUnlock = item.Value.mTrans;
                break;
            }
        }
        if (noUnlock != null)
        {
            // Sets Content's y to the row's depth minus 700; a row at y = -2000 gives Content y =
            // 1300, leaving the row short of the viewport top.
            float endValue = -noUnlock.GetComponent<RectTransform>().anchoredPosition.y - 700;
            noUnlock.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, endValue);
        }
    }

    private void PanelSetting()
    {
        Transform content = transform.Find("BG/Scroll View/Viewport/Content");
        // A null dictionary means the rows were never built. The first call turns child 0 of
        // Content into 50 rows for levels 1 to 50; later calls only rerun CarItem on the existing
        // rows.
        if (mDic_car == null)
        {
            mDic_car = new Dictionary<int, ItemInfo>();
            mCarList = new List<Transform>(90);
            Transform template = content.GetChild(0);
            for (int i = 0; i < 50; i++)
            {
                // Level 1 reuses the template itself, and each clone is parented to Content
                // without keeping world position.
                Transform tran = i == 0 ? template : Instantiate(template, content, false);
                int mCarLv = i + 1;
                mCarList.Add(tran);
                ItemInfo mItemInfo = new ItemInfo()
                {
                    mTrans = tran,
                    mLv = mCarLv
                };

                mDic_car.Add(mCarLv, mItemInfo);

                CarItem(mItemInfo);
            }
        }
        else
        {
            foreach (var item in mDic_car)
            {
                CarItem(item.Value);
            }


        }
        // After 0.15 s each button's HorizontalLayoutGroup is switched off and on, which makes
        // Unity lay out the text and icons that CarItem just changed again.
        Observable.Timer(TimeSpan.FromSeconds(0.15f)).Subscribe((_) =>
        {
            for (int i = 0; i < content.childCount; i++)
            {
                var lg = content.GetChild(i).Find("Button").GetComponent<HorizontalLayoutGroup>();
                lg.enabled = false;
                lg.enabled = true;
            }
        });
    }
    /// <summary>
    /// 设置细节
    /// </summary>
    /// <param name="info"></param>
    private void CarItem(ItemInfo info)
    {
        // Every visual part is either set on both branches or reset first, because CarItem reruns
        // on the same rows at each refresh; the click listener is replaced the same way.
        Transform mtran = info.mTrans;
        int carLv = info.mLv;
        mtran.Find("Lv").GetChiText().text = carLv.ToString();
        //根据是否解锁
        mtran.Find("Info/Speed/slider/value").GetImage().fillAmount = 0f;
        mtran.Find("Info/Get/slider/value").GetImage().fillAmount = 0f;
        // Stored on the record so Skip can find the first locked row.
        bool isUnlock = IsUnlockCar(carLv);
        info.isUnlock = isUnlock;

        var iconname = string.Format("Stall ({0})", carLv);
        mtran.Find("PlaneIcon_m").HideCanvasGroup();
        mtran.Find("carIcon_m").HideCanvasGroup();
        //图标
        if (carLv >= 55)
        {
            mtran.Find("PlaneIcon").ShowCanvasGroup();
            mtran.Find("carIcon").HideCanvasGroup();
            mtran.Find("PlaneIcon").GetImage().sprite = Resources.Load<Sprite>("StallECO/StallIconRes/" + iconname);

            if (!isUnlock)
            {
                mtran.Find("PlaneIcon_m").ShowCanvasGroup();
                mtran.Find("PlaneIcon").HideCanvasGroup();
            }
        }
        else
        {
            mtran.Find("carIcon").GetImage().sprite = Resources.Load<Sprite>("StallECO/StallIconRes/" + iconname);
            mtran.Find("PlaneIcon").HideCanvasGroup();
            mtran.Find("carIcon").ShowCanvasGroup();
            mtran.Find("carIcon").GetImage().material = null;
            if (!isUnlock)
            {
                mtran.Find("carIcon").GetImage().material = mMaters;
            }
        }

        //按钮
        Transform btn = mtran.Find("Button");

        //Sprite_Btns[1]是没有解锁的按钮，否则是购买汽车

        double price = CarPrice.Instacen.GetCarPrice(carLv);//租金方式购买的价格

        // Only changes which price icon is shown; the click handler makes its own currency test.
        bool isCoinBuyMust = false;
        // In the Indonesia version, levels above the video level are priced in the exchange
        // currency, as the click charges them. With unlock level 20, mVideoEqualLv is 14, so
        // levels 15 and up use that price.
        if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.IndonesiaVersion && carLv > mVideoEqualLv)
        {
            //发送用转换币购买的价格
            price = CarPrice.Instacen.GetCarPriceOnConverCoin(carLv);
            isCoinBuyMust = true;
        }


        if (isUnlock)
        {
            btn.Find("Text").GetText().text = ViewBase<GameView>.Instance.GoldConversion(price);
            btn.Find("Text").gameObject.SetActive(true);
            btn.Find("video").gameObject.SetActive(false);
            btn.Find("Image").gameObject.SetActive(true);
            btn.GetImage().sprite = Sprite_Btns[0];

            btn.Find("Image").SetTransfromImage(Sprite_BtnStatue[isCoinBuyMust ? 1 : 0]);


            // The bars scale linearly with level: level 35 fills 0.5 of the Speed bar and about
            // 0.39 of the Get bar.
            mtran.Find("Info/Speed/slider/value").GetImage().fillAmount = carLv / 70.0f;
            mtran.Find("Info/Get/slider/value").GetImage().fillAmount = carLv / 90.0f;
            btn.GetButton().enabled = true;
        }
        else
        {
            // Locked rows show only the video badge; whether the button can be clicked is decided
            // after the ad-row check.
            btn.Find("Text").gameObject.SetActive(false);
            btn.Find("Image").gameObject.SetActive(false);
            btn.Find("video").gameObject.SetActive(true);

            btn.Find("video").GetImage().sprite = Sprite_Btn_video[1];
            btn.GetImage().sprite = Sprite_Btns[1];
        }
        // isVideo is fixed when the row is set up, while the Indonesia test inside the listener
        // reads mVideoEqualLv again at click time.
        bool isVideo = IsGetCarByVideo(carLv);

        // VideoButtonSetting does not touch enabled, so the ad row keeps the value set above.
        // While mVideoEqualLv matches the current unlock level, that row always falls within
        // IsUnlockCar's limit and is enabled.
        if (isVideo)
        {
            VideoButtonSetting(btn);
        }
        else
        {
            btn.GetButton().enabled = isUnlock;
        }

        // Cleared first so that each refresh leaves one handler per button.
        btn.GetButton().onClick.RemoveAllListeners();
        btn.GetButton().onClick.AddListener(() =>
        {
            //1.用视频购买车的
            if (isVideo)
            {
                    string videoADKey = AdKeyInfo.GetVideoADKey("CarShop_video", "商店视频获得汽车");

                    // The purchase and the counters run only in the success callback; a skipped or
                    // failed ad shows a tip and buys nothing.
                    Util.Singleton<AdControl>.Instance.ShowRwAd(videoADKey,
                        new AndroidControl.Callback(() =>
                        {
                            Debug.Log("广告购买汽车");
                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;

                            ViewBase<GameView>.Instance.BuyCarWithGold(carLv, true);
                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayShopBuyCar++;
                        }),
                         new AndroidControl.Callback(() =>
                         {
                             ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
                         })
                     );

            }
            else if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.IndonesiaVersion && 
                carLv > mVideoEqualLv)//2.用转换币购买的车子
            {
                // Parking space is checked before the coins are compared, so a full park shows its
                // own tip even when the player can afford the car.
                if (ViewBase<GameView>.Instance.ParkIsHaveSpace())
                {
                    price = CarPrice.Instacen.GetCarPriceOnConverCoin(carLv);     // 当前价格 (上一次购买后已上涨)
                    if (ConverCoin.Instace.GetCoin >= price)
                    {
                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayShopBuyCar++;
                        ViewBase<GameView>.Instance.BuyCarWithGold(carLv, true);
                        // UpdateBuyTimeOnConverCoin runs before the label is refreshed so the
                        // label reads the new price, while the deduction below still charges the
                        // price read above.
                        CarPrice.Instacen.UpdateBuyTimeOnConverCoin(carLv);
                        btn.Find("Text").GetText().text = ViewBase<GameView>.Instance.GoldConversion(CarPrice.Instacen.GetCarPriceOnConverCoin(carLv));
                        // The number is negative so that UpdateCoins takes the coins away.
                        ConverCoin.Instace.UpdateCoins(new ConverCoin.ConverCoinInfo() { Describe = "购买车辆", number = -price });
                    }
                    else
                    {
                        ControlsBase<PopDialogControl>.Instance.popTipsView("当前钱币不足");
                    }
                }
                else
                {
                    ControlsBase<PopDialogControl>.Instance.popTipsView("没有更多空间");
                }
            }
            else if (ControlsBase<UserBaseInfoControl>.Instance.getGold() >= CarPrice.Instacen.GetCarPrice(carLv))//3.普通购买
            {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayShopBuyCar++;
                ViewBase<GameView>.Instance.BuyCarWithGold(carLv);
                // Read again after BuyCarWithGold so the label shows the price of the next purchase.
                btn.Find("Text").GetText().text = ViewBase<GameView>.Instance.GoldConversion(CarPrice.Instacen.GetCarPrice(carLv)); ;
            }
            else
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("当前金币不足");
            }
        });
    }

    private void CheckVideoCar(Transform mtran, int carLv)
    {
    }

    /// <summary>
    /// 新需求解决方法，一直监听购买feisu
    /// </summary>
    private void SetVideoEqualLv()
    {
        Sender.UnlockCarLv.Subscribe(delegate (int _)
        {
            int mCarLv = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();

            int mVideoCarLv = mCarLv;
            // The offset grows with the unlock level: unlock 6 gives 4, 10 gives 7, 14 gives 10,
            // 16 gives 11 and 20 gives 14.
            if (mCarLv <= 8)
            {
                mVideoCarLv = mCarLv - 2;
            }
            else if (mCarLv <= 12)
            {
                mVideoCarLv = mCarLv - 3;
            }
            else if (mCarLv <= 15)
            {
                mVideoCarLv = mCarLv - 4;
            }
            else if (mCarLv <= 16)
            {
                mVideoCarLv = mCarLv - 5;
            }

            else
            {
                mVideoCarLv = mCarLv - 6;

            }

            mVideoEqualLv = mVideoCarLv;

        });

    }

    // 判断是否启动用广告购买汽车。
    private bool IsGetCarByVideo(int carlv)
    {
        // At most one level matches at a time, and none while mVideoEqualLv is 0 or below.
        return carlv == mVideoEqualLv;
    }

    /// <summary>
    /// 视频按钮特殊化
    /// </summary>
    /// <param name="mbt"></param>
    private void VideoButtonSetting(Transform mbt)
    {
        // Before the new row is restyled, the previous ad row is given the new button's current
        // sprites, which are the plain ones CarItem just set. This order must hold, because the
        // last two lines overwrite those sprites.
        if (mLastVideoBtn == null)
        {
            // The first ad row has no earlier row to restore.
            mLastVideoBtn = mbt;
        }
        else
        {
            mLastVideoBtn.SetTransfromImage(mbt.GetImage().sprite);
            // CarItem never resets the row background, so this copy is what takes VideoSprites[0]
            // off the previous ad row.
            mLastVideoBtn.parent.SetTransfromImage(mbt.parent.GetImage().sprite);
            mLastVideoBtn.Find("Image").ShowCanvasGroup();
            mLastVideoBtn.Find("video").ShowCanvasGroup();
            mLastVideoBtn = mbt;
        }

        mbt.Find("Text").gameObject.SetActive(false);
        mbt.Find("video").gameObject.SetActive(true);
        mbt.Find("Image").GetImage().sprite = Sprite_BtnStatue[2];
        mbt.Find("Image").GetImage().SetNativeSize();
        mbt.Find("video").GetImage().sprite = Sprite_Btn_video[0];
        mbt.Find("video").GetImage().SetNativeSize();
        mbt.Find("Image").gameObject.SetActive(true);

        mbt.transform.parent.SetTransfromImage(VideoSprites[0]);
        mbt.SetTransfromImage(VideoSprites[1]);
    }

    /// <summary>
    /// 判断是否解锁汽车
    /// </summary>
    /// <param name="carlv"></param>
    /// <returns></returns>
    private bool IsUnlockCar(int carlv)
    {
        int mMaxCarLv = carlv;

        // Up to unlock level 12, every level below the unlock level is open (unlock 10 opens 1 to
        // 9). Above that, the limit is two past mVideoEqualLv (unlock 20 opens 1 to 16).
        int unlockCarLv = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
        if (unlockCarLv <= 12)
        {
            mMaxCarLv = unlockCarLv - 1;
        }
        else
        {
            mMaxCarLv = mVideoEqualLv+2;
        }
        return carlv <= mMaxCarLv;
    }

    /// <summary>
    /// Button of the row last styled as the ad row. It is kept across refreshes so
    /// VideoButtonSetting can restore that row, and is null until the first ad row.
    /// </summary>
    private Transform mLastVideoBtn;
}
