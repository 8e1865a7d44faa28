/*
 * Runs a UI panel for one chosen helper character. It shows the helper's figure, jewelry and
 * secretary value, a list of reward rows unlocked by that value, a list of skins, and a timed work
 * list whose payouts grow from a start time kept in PlayerPrefs. Awake loads the helper through
 * the UsingHelp setter, and Start then builds the tabs, helper buttons, reward rows, skin rows and
 * flower button in that order. Each flower given raises the value; the static Flowers property and
 * Sender.mSecretaryValue carry counts to labels and to the SecretaryListener unlock actions. Work
 * rows are built one second after OnEnter, and Update redraws their progress fill every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;

public class HelperPanel : BasePanel
{

    /// <summary>
    /// Static, so every HelperPanel instance and any other subscriber share one flower count;
    /// subscriptions made in UpdateProp write it to the prop label.
    /// </summary>
    public static ReactiveProperty<int> Flowers = new ReactiveProperty<int>();


    void AddFlowers()
    {
        // The stored count goes up by the full 30 at once, while the loop below only animates the
        // shown number.
        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp += 30;
        for (int i = 0; i < 30; i++)
        {
            // Timer i fires at 0.01*i seconds, so the 30 increments land at 0.00 through 0.29 s
            // and the shown count climbs one by one; AddTo(this) disposes pending timers if the
            // panel is destroyed.
            Observable.Timer(TimeSpan.FromSeconds(0.01f * i)).Subscribe(_ =>
            {
                Flowers.Value += 1;
            }).AddTo(this);
        }
        // At 0.3 s, after the last increment, the shown count is reset to the stored value, so the
        // display ends equal to the stored count even if it was out of step before the animation.
        Observable.Timer(TimeSpan.FromSeconds(0.3f)).Subscribe(_ =>
        {
            Flowers.Value = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp;
        }).AddTo(this);
        Coins_Flower.Instance.PlayerFlowerAni(Vector3.zero, 30);
    }

    Transform mPeopleChange;

    Transform mRewardClickArea;
    public Text PeopleName;

    /// <summary>
    /// Backing field for UsingHelp; the setter's side effects run only when assigning the property,
    /// not this field.
    /// </summary>
    Helper mUsingHelper;
    /// <summary>
    /// Assigning this property, even to itself as the skin click does, reloads the figure sprite,
    /// name, jewelry base path, jewelry unlock data and figure layers for the helper.
    /// </summary>
    Helper UsingHelp
    {
        set
        {
            mUsingHelper = value;
            Debug.Log(string.Format("秘书:{0},衣服{1}", mUsingHelper.Name, mUsingHelper.UsingSkipID));
            // Clamps the skin ID to at most 1, so only the first skin can be worn; a stored 3
            // becomes 1 and the sprite index below becomes 0.
            if (mUsingHelper.UsingSkipID > 1)
            {
                mUsingHelper.UsingSkipID = 1;
            }
            // Helper ID 1 and 2 pick their own sprite arrays; every other ID, including 3, uses
            // Skip_helper3.
            if(mUsingHelper.ID == 1)
            {
                UsingSprite = Skip_helper1;
            }
            else if (mUsingHelper.ID == 2)
            {
                UsingSprite = Skip_helper2;
            }
            else
            {
                UsingSprite = Skip_helper3;
            }
            // Guards the index UsingSkipID - 1: with skin 1 and an empty array the test is 0 <=
            // -1, so the figure sprite is left unchanged.
            if (UsingHelp.UsingSkipID - 1 <= UsingSprite.Length - 1)
            {
                transform.Find("BG/People").GetImage().sprite = UsingSprite[mUsingHelper.UsingSkipID - 1];
                transform.Find("BG/People").GetImage().SetNativeSize();
            }

            PeopleName.text = mUsingHelper.Name;
            // The base path must be set before any icon lookup, because SetRewardIcon builds
            // jewelry sprite paths from it during SecretaryAreaSetting.
            SetSewelryBasePath();
            // Jewelry unlock data is loaded for the new helper before RefreshPeopleUI reads it to
            // decide which figure layers to show.
            mSewelryData.InitPeopleSewelry(mUsingHelper.ID);
            RefreshPeopleUI();
        }
        get
        {
            return mUsingHelper;
        }
    }


    /// <summary>
    /// Index 0 is the normal button background and index 1 the claimable one, as used by the reward
    /// rows.
    /// </summary>
    public Sprite[] ButtonBGIcons;
    /// <summary>
    /// Status sprites for reward buttons: 0 not yet reachable, 1 claimable, 2 already claimed.
    /// </summary>
    public Sprite[] ButtonStatue;

    /// <summary>
    /// Objects shown only when VersionSwitch reports the Red version; CoinObjs below are shown only
    /// for the Coin version.
    /// </summary>
    [Header("红包版本")]
    public GameObject[] RedObjs;
    [Header("金币版本")]
    public GameObject[] CoinObjs;


    /// <summary>
    /// Indexed by the position of the child under BG/PeopleChange; index 0 is never read because
    /// the first helper button keeps its own image.
    /// </summary>
    public Sprite[] PeopleAvatar;

    /// <summary>
    /// Background of each helper button: index 1 for the helper in use, index 0 for the rest.
    /// </summary>
    public Sprite[] PeopleChange;
    Transform mWorkView;
    /// <summary>
    /// Maps each work row's progress Image to its work id (0 to 2); Update and InitShcedule walk
    /// it, and WorkInit replaces it on every build.
    /// </summary>
    Dictionary<Image, int> mWorkAni = new Dictionary<Image, int>(3);
    [Header("奖励物品")]
    public Sprite[] RewardIcons;
    /// <summary>
    /// Runs before Start, so UsingHelp is set and the figure is drawn before any setup method reads
    /// the helper.
    /// </summary>
    void Awake()
    {
        // SecretaryManager must be initialised before its helper list is read on the next lines.
        SecretaryManager.Instance.Init();
        int helperid = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UsingHelperID;
        // Helper IDs are 1-based while the list is 0-based, so a stored UsingHelperID of 2 selects
        // mHelperList[1].
        UsingHelp = SecretaryManager.Instance.mHelperList[helperid - 1];
        // Publishing the value lets the value label subscription in Start and the row listeners
        // see the current helper's value.
        Sender.mSecretaryValue.Value = UsingHelp.MSecretary;

    }


    private void Start()
    {
        foreach (var item in RedObjs)
        {
            // Each object is active only for its own version, so exactly one of the two groups is
            // visible when the version is Red or Coin.
            item.SetActive(VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red);
        }
        foreach (var item in CoinObjs)
        {
            item.SetActive(VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Coin);
        }
        // Runs first because it caches mWorkView and mRewardClickArea, which SetClickVieShow,
        // ResetEffect and Update need later.
        RewardClickAreaSetting();
        PeopleSetting();
        SecretaryAreaSetting();
        ClickPeople();
        SkipInit();
        CheckIsStartWork();
        // Flower count setup is delayed 0.1 s after Start; until then the prop label keeps
        // whatever it showed before.
        Observable.Timer(TimeSpan.FromSeconds(0.1f)).Subscribe(_ =>
        {
            UpdateProp();
        }).AddTo(this);


        transform.Find("BG/Close").GetButton().onClick.AddListener(() =>
        {
            AudioManager.PlayHelperAudio("open_reward");
            UIPanelManager.Instance.PopPanel();
        });

        // Every change to the shared secretary value rewrites the number on the figure; the
        // subscription ends with the panel through AddTo.
        Sender.mSecretaryValue.Subscribe(value =>
        {
            Debug.Log("更新面板亲密度");
            transform.Find("BG/People/Value").GetText().text = value.ToString();
        }).AddTo(this);





    }

    /// <summary>
    /// Called each time the panel is shown, so its work is redone on every open.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        var bg = transform.Find("BG");
        // The background starts at scale zero, grows to ShowScale over EnterTime, then settles to
        // scale one over EnterResTime.
        bg.localScale = Vector3.zero;
        DOTween.Sequence().Append(bg.DOScale(ShowScale, EnterTime)).Append(bg.DOScale(Vector3.one, EnterResTime));

        RefreshPeopleInfo();
        // Work rows are rebuilt one second after entering, so their rewards and progress use the
        // game time at that moment.
        Observable.Timer(TimeSpan.FromSeconds(1f)).Subscribe(_ =>
        {
            WorkInit();

        }).AddTo(this);
        // Random.Range with ints returns 0 to 99, so values 51 to 99 (49 of 100) pick "laoban_1"
        // and the rest "laoban_2".
        string audiokey = UnityEngine.Random.Range(0, 100) > 50 ? "laoban_1" : "laoban_2";
        // The greeting plays only when GetTimeOver for the "laoban" key with 3 is non-negative;
        // SetTime then restamps the key so the next greeting waits again.
        if (TimeExtension.GetTimeOver("laoban", 3) >= 0)
        {
            AudioManager.PlayHelperAudio(audiokey);
            TimeExtension.SetTime("laoban");
        }

        // ResetEffect only turns effects back on when the work tab is showing.
        ResetEffect();
    }

    public override void OnExit()
    {
        base.OnExit();
        // Full-work effects are turned off when the panel leaves, and OnSume restores them through
        // ResetEffect.
        HideEffect();
    }

    public override void OnPause()
    {
        base.OnPause();
        HideEffect();
    }

    public override void OnSume()
    {
        base.OnSume();
        ResetEffect();
    }

    #region 更换助手
    /// <summary>
    /// Wires one click handler per child of BG/PeopleChange; child i is paired with helper info i,
    /// so the child order must match SecretaryManager's helper order.
    /// </summary>
    void PeopleSetting()
    {
        mPeopleChange = transform.Find("BG/PeopleChange");
        for (int i = 0; i < mPeopleChange.childCount; i++)
        {
            // Declared inside the loop, so each click handler keeps its own helper info rather
            // than the last one.
            Helper info = SecretaryManager.Instance.GetHelperInfo(i);

            mPeopleChange.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
            {
                AudioManager.PlayHelperAudio("open_reward");
                Debug.Log("点击:" + info.Name);
                if (info.IsUnlock)
                {
                    // Clicking the helper already in use does nothing, so no rebuild happens.
                    if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UsingHelperID == info.ID)
                    {
                        return;
                    }
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UsingHelperID = info.ID;
                    Debug.Log("UI界面角色切换");
                    // Only IDs 1 to 3 switch the helper; any other ID leaves UsingHelp as it was
                    // although UsingHelperID has already changed.
                    switch (info.ID)
                    {
                        case 1:
                            UsingHelp = SecretaryManager.Instance.mHelperList[0];
                            break;
                        case 2:
                            UsingHelp = SecretaryManager.Instance.mHelperList[1];
                            break;
                        case 3:
                            UsingHelp = SecretaryManager.Instance.mHelperList[2];
                            break;
                    }
                    // After switching, the shared value, reward rows, skin rows, button highlight
                    // and row order are all rebuilt for the new helper, in that order.
                    Sender.mSecretaryValue.Value = UsingHelp.MSecretary;
                    SecretaryAreaSetting();
                    SkipInit();
                    RefreshPeopleInfo();
                    RefreshSecretaryView();
                }
                else
                {
                    // A locked helper only shows a tip with its unlock level and name; nothing is
                    // changed.
                    string tisptext = string.Format("玩家等级提升至{0}级可以解锁{1}", info.UnlockLV, info.Name);
                    Debug.Log(tisptext);
                    ControlsBase<PopDialogControl>.Instance.popTipsView(tisptext);
                }
            });

        }
        // 刷新助丰图标显示

        RefreshPeopleInfo();
    }

    /// <summary>
    /// Redraws every helper button: lock text and avatar for children after the first, and the
    /// selected or normal background for all.
    /// </summary>
    void RefreshPeopleInfo()
    {
        mPeopleChange = transform.Find("BG/PeopleChange");
        for (int i = 0; i < mPeopleChange.childCount; i++)
        {
            Helper info = SecretaryManager.Instance.GetHelperInfo(i);

            // Child 0 is skipped for the lock check, so the first helper button never shows lock
            // text or a new avatar.
            if (i != 0)
            {
                if (info.IsUnlock)
                {
                    //解锁状态
                    mPeopleChange.GetChild(i).Find("Text").HideCanvasGroup();
                    mPeopleChange.GetChild(i).Find("Image").GetImage().sprite = PeopleAvatar[i];
                    mPeopleChange.GetChild(i).Find("Image").GetImage().SetNativeSize();
                }
                else
                {
                    //未解锁
                    mPeopleChange.GetChild(i).Find("Text").ShowCanvasGroup();
                }
            }


            // The button of the helper whose ID equals UsingHelperID gets PeopleChange[1]; all
            // others get PeopleChange[0].
            mPeopleChange.GetChild(i).GetImage().sprite = PeopleChange[ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.UsingHelperID == info.ID ? 1 : 0];
        }

    }
    #endregion


    #region 功能界面选择
    /// <summary>
    /// 功能界面选择设置
    /// </summary>
    void RewardClickAreaSetting()
    {
        // Child 0, 1 and 2 of the click area switch to the reward, skin and work views; the views
        // start with the reward view shown.
        mRewardClickArea = transform.Find("BG/RewardClickArea");
        var mSecretaryView = transform.Find("BG/SercetaryView");
        var mSkipView = transform.Find("BG/SkipView");
        mWorkView = transform.Find("BG/WorkView");

        mSecretaryView.ShowCanvasGroup();
        mSkipView.HideCanvasGroup();
        mWorkView.HideCanvasGroup();

        SetClickVieShow(0);
        mRewardClickArea.GetChild(0).GetButton().onClick.AddListener(() =>
        {
            AudioManager.PlayHelperAudio("open_reward");
            mSecretaryView.ShowCanvasGroup();
            mSkipView.HideCanvasGroup();
            mWorkView.HideCanvasGroup();
            SetClickVieShow(0);
            // Leaving the work view hides the full-work effects, since they sit over work rows.
            HideEffect();
        });
        mRewardClickArea.GetChild(1).GetButton().onClick.AddListener(() =>
        {
            AudioManager.PlayHelperAudio("open_reward");
            mSecretaryView.HideCanvasGroup();
            mSkipView.ShowCanvasGroup();
            mWorkView.HideCanvasGroup();
            SetClickVieShow(1);
            HideEffect();
        });
        mRewardClickArea.GetChild(2).GetButton().onClick.AddListener(() =>
        {
            AudioManager.PlayHelperAudio("open_reward");
            mSecretaryView.HideCanvasGroup();
            mSkipView.HideCanvasGroup();
            mWorkView.ShowCanvasGroup();
            SetClickVieShow(2);
            // The work view is shown before ResetEffect, because ResetEffect does nothing while
            // the work view is hidden.
            ResetEffect();
        });
    }



    /// <summary>
    /// Orders the reward rows by the target value shown in each row, then moves claimed rows to the
    /// end.
    /// </summary>
    void RefreshSecretaryView()
    {
        var mSerectarayContent = transform.Find("BG/SercetaryView").Find("Viewport/Content");

        Dictionary<int, Transform> dic = new Dictionary<int, Transform>(mSerectarayContent.childCount);
        List<int> ids = new List<int>(mSerectarayContent.childCount);


        for (int i = 0; i < mSerectarayContent.childCount; i++)
        {
            var itemtran = mSerectarayContent.GetChild(i);
            // The row's key is the number in its xin/Text label, which SecretaryAreaSetting fills
            // with the target value.
            int value = TryParseExtension.TryParseInt(itemtran.transform.Find("xin/Text").GetText().text);
            // Dictionary.Add throws on a repeated key, so two rows must never show the same target
            // value.
            dic.Add(value, itemtran);
            ids.Add(value);
        }

        Quick.QuickSort(ids, 0, ids.Count - 1);
        // Moving rows to the front from the last id down leaves ids[0] first, so the rows follow
        // the order of ids after the sort.
        for (int i = ids.Count - 1; i >= 0; i--)
        {
            dic[ids[i]].SetAsFirstSibling();
        }

        // Claimed rows have their button image disabled; each is sent to the end, and because j
        // runs downward the claimed rows end in reverse order, e.g. claimed targets 10, 20, 30 end
        // as 30, 20, 10.
        for (int j = ids.Count - 1; j >= 0; j--)
        {
            var itemtran = dic[ids[j]];
            if (itemtran.transform.Find("Button").GetImage().enabled == false)
            {
                itemtran.SetAsLastSibling();
                itemtran.transform.Find("Button").GetImage().enabled = false;
                itemtran.transform.Find("Button/Image (1)").gameObject.SetActive(false);
            }
        }


    }

    /// <summary>
    /// Turns on the "Image" marker of the selected tab only; selected 1 shows the skin tab marker
    /// and hides the other two.
    /// </summary>
    void SetClickVieShow(int selected)
    {
        for (int i = 0; i < mRewardClickArea.childCount; i++)
        {
            mRewardClickArea.GetChild(i).Find("Image").gameObject.SetActive(i == selected);
        }

    }

    /// <summary>
    /// Row transforms built by the first SecretaryAreaSetting call and reused by position in later
    /// calls.
    /// </summary>
    List<Transform> mSecretaryItemList;
    /// <summary>
    /// Ad keys for this panel, fetched once on the first SecretaryItemInfo call; mInitKey is the
    /// interstitial key.
    /// </summary>
    string mVideoKey;
    string mInitKey;

    /// <summary>
    /// 秘书界面显示
    /// </summary>
    void SecretaryAreaSetting()
    {
        // The first row under Content is the template; it is activated because clones made from it
        // copy its active state.
        var tran = transform.Find("BG/SercetaryView/Viewport/Content").GetChild(0);
        if (!tran.gameObject.activeInHierarchy)
        {
            tran.gameObject.SetActive(true);
        }
        var dic_Secretary = UsingHelp.mDic_Secretary;
        bool isInit = false;
        // Only the first call creates rows: row 0 is the template itself and every other row is a
        // clone under the same parent.
        if (mSecretaryItemList == null)
        {
            isInit = true;
            mSecretaryItemList = new List<Transform>(dic_Secretary.Keys.Count);
        }
        int index = 0;
        foreach (var item in dic_Secretary)
        {
            Transform mInfo;
            if (isInit)
            {
                mInfo = (index == 0 ? tran : UnityEngine.Object.Instantiate(tran, tran.parent));
                mSecretaryItemList.Add(mInfo);
            }
            else
            {
                // Later calls reuse rows by position, so each helper's dictionary is expected to
                // have no more entries than the list built on the first call.
                mInfo = mSecretaryItemList[index];
            }
            mInfo.transform.Find("xin/Text").GetText().text = item.Value.TargetValue.ToString();
            // A reward amount of 0 shows no text; other amounts go through GoldConversion.
            if (item.Value.rewardNmber == 0)
            {
                mInfo.transform.Find("Text").GetText().text = "";
            }
            else
            {
                mInfo.transform.Find("Text").GetText().text = ViewBase<GameView>.Instance.GoldConversion(item.Value.rewardNmber);
            }
            var icon = mInfo.transform.Find("RewardIcon").GetImage();
            icon.sprite = SetRewardIcon(item.Value);
            // Type 3 rewards replace the amount text with a percent string built from the same
            // number, e.g. 5 gives a "+5%" label.
            if (item.Value.Type == 3)
            {
                mInfo.transform.Find("Text").GetText().text = string.Format("金币+{0}%", item.Value.rewardNmber);
            }

            icon.SetNativeSize();

            SecretaryItemInfo(mInfo, item.Value);
            index++;
        }

        // Sorting runs after every row is filled, because it reads the target texts and claimed
        // states set above.
        RefreshSecretaryView();
    }

    /// <summary>
    /// Sets a reward row's claimed or unclaimed look and, for unclaimed rows, wires the unlock
    /// listener and the claim click.
    /// </summary>
    void SecretaryItemInfo(Transform mtran, Secretary mdata)
    {
        if (mVideoKey == null)
        {
            mVideoKey = AdKeyInfo.GetVideoADKey("HelperPanel_video", "助理系统");
            mInitKey = AdKeyInfo.GetInitADkey("HelperPanel_init", "助理系统");
        }
        // For jewelry types the claimed flag comes from SewelryData, so a jewelry already unlocked
        // for this helper shows as claimed.
        if (IsSewelry(mdata.Type))
        {
            bool isSetSewelry = mSewelryData.GetSewelryStatue(mUsingHelper.ID, mdata.ID);
            mdata.IsGetReward = isSetSewelry;
        }
        // A reused row drops the listener of its earlier setup (e.g. the helper shown before).
        foreach (var old in mtran.GetComponents<SecretaryListener>()) Destroy(old);
        if (!mdata.IsGetReward)
        {
            // The listener's action switches the row to its claimable look once the shared
            // secretary value reaches the target; when SecretaryListener runs it is set there.
            var listener = mtran.gameObject.AddComponent<SecretaryListener>();
            listener.IsSecrary = true;
            mtran.transform.Find("Button").GetButton().enabled = true;
            var cImage = mtran.transform.Find("Button").Find("Image").GetImage();
            cImage.sprite = ButtonStatue[0];
            cImage.SetNativeSize();
            var bImage = mtran.transform.Find("Button").GetImage();
            bImage.sprite = ButtonBGIcons[0];
            bImage.SetNativeSize();
            bImage.enabled = true;
            mtran.transform.Find("Button/Image (1)").gameObject.SetActive(false);
            //判断是否可以领取
            listener.SettingAction(() =>
            {
                if (Sender.mSecretaryValue.Value >= mdata.TargetValue)
                {
                    Debug.Log(mdata.TargetValue + "激活按钮");
                    mtran.transform.Find("Button").GetButton().enabled = true;
                    var statusImage = mtran.transform.Find("Button").Find("Image").GetImage();
                    statusImage.sprite = ButtonStatue[1];
                    statusImage.SetNativeSize();
                    mtran.transform.Find("Button").GetImage().sprite = ButtonBGIcons[1];
                    // Rows with video == 1 also show the "Image (1)" mark when claimable.
                    if (mdata.video == 1)
                    {
                        mtran.transform.Find("Button/Image (1)").gameObject.SetActive(true);
                    }
                }

            }, false);
            // Clearing first keeps one claim handler per row when rows are reused for another
            // helper.
            mtran.Find("Button").GetButton().onClick.RemoveAllListeners();
            mtran.Find("Button").GetButton().onClick.AddListener(() =>
            {
                AudioManager.PlayHelperAudio("open_reward");
                // The click checks the helper's own MSecretary, not the shared value used by the
                // listener.
                if (UsingHelp.MSecretary >= mdata.TargetValue)
                {
                    // Runs only after a reward has been granted: it shows the claimed look, moves
                    // the row last, records the claim on the helper and, for jewelry, unlocks it
                    // and redraws the figure.
                    Action markClaimed = () =>
                    {
                        mtran.transform.Find("Button").GetButton().enabled = false;
                        mtran.Find("Button").transform.Find("Image").GetImage().sprite = ButtonStatue[2];
                        mtran.Find("Button").transform.Find("Image").GetImage().SetNativeSize();
                        mtran.transform.Find("Button").GetImage().sprite = ButtonBGIcons[0];
                        mtran.Find("Button").GetImage().enabled = false;
                        mtran.Find("Button/Image (1)").gameObject.SetActive(false);
                        mtran.SetAsLastSibling();
                        RewardType(mdata.Type);
                        UsingHelp.GetReward(mdata.ID);//永久解锁
                        if (IsSewelry(mdata.Type))
                        {
                            // The unlock state is read before UnlockSewelry, so the jewelry effect
                            // plays only the first time it is unlocked.
                            bool isShow = false;
                            if (!mSewelryData.GetSewelryStatue(mUsingHelper.ID, mdata.ID))
                            {
                                isShow = true;
                            }

                            mSewelryData.UnlockSewelry(mUsingHelper.ID, mdata.ID);
                            RefreshPeopleUI();
                            if (isShow)
                                PlaySewelryEffect(mUsingHelper.ID, mdata.Type);

                        }
                    };//完成领取显示

                    Debug.Log(string.Format("领取{0}奖励{1}", mdata.Type, mdata.rewardNmber));

                    string intAdKey = null;
                    switch (mdata.Type)
                    {
                        case 1://金币
                            if (mdata.video == 1)
                            {
                                //激励
                                Util.Singleton<AdControl>.Instance.ShowRwAd(mVideoKey, () =>
                                {
                                    Coins_Flower.Instance.PlayCoinAni();
                                    //玩家增加金币
                                    Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
                                    {
                                        ControlsBase<UserBaseInfoControl>.Instance.addGold(mdata.rewardNmber);
                                        markClaimed();//本地化动作
                                    }).AddTo(this);
                                }, () =>
                                {
                                    ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
                                });
                            }
                            else
                            {
                                // The interstitial key is passed only above 75, e.g. a value of 80
                                // passes mInitKey and a value of 75 passes null.
                                if (UsingHelp.MSecretary > 75)
                                {
                                    intAdKey = mInitKey;
                                }
                                //弹框领取1.有插屏2.没有红包
                                AddCoinPanel.SettingPanel(mdata.rewardNmber, 2, PanelType.HelperPanel, mVideoKey, intAdKey, callback =>
                                {
                                    if (callback)
                                    {
                                        markClaimed();
                                    }
                                });
                            }

                            break;
                        case 2://亲密度
                            // Reward of type 2 goes into the ConverCoin record, stamped with the
                            // current game time.
                            var coinInfo = new ConverCoin.ConverCoinInfo()
                            {
                                Describe = "亲密度奖励",
                                Data = GameClock.GetGameTime.ToString(),
                                number = mdata.rewardNmber,
                                CountDescribe = "asspack"
                            };
                            if (mdata.video == 1)
                            {
                                //激励
                                Util.Singleton<AdControl>.Instance.ShowRwAd(mVideoKey, () =>
                                {
                                    ConverCoin.Instace.UpdateCoins(coinInfo);
                                    markClaimed();
                                });
                            }
                            else
                            {
                                //兑换亲密度1.有插屏2.没有红包
                                if (UsingHelp.MSecretary > 75)
                                {
                                    intAdKey = mInitKey;
                                }
                                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.helper, PanelType.HelperPanel, coinInfo, mVideoKey, intAdKey, callback =>
                                {
                                    if (callback)
                                    {
                                        markClaimed();
                                    }
                                });
                            }
                            break;
                        case 3://金币奖励增益
                            Debug.LogWarning("增益:" + mdata.rewardNmber);
                            if (mdata.video == 1)
                            {
                                //激励
                                Util.Singleton<AdControl>.Instance.ShowRwAd(mVideoKey, () =>
                                {
                                    // The reward number is cast to int before being added to the
                                    // coin gain, dropping any fraction.
                                    GameGain.Instance.GetGain_coin += (int)mdata.rewardNmber;
                                    markClaimed();
                                }, () =>
                                {
                                    ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
                                });
                            }
                            else
                            {
                                // Without a video the gain is applied and the row marked claimed
                                // at once; the interstitial follows only above 75.
                                GameGain.Instance.GetGain_coin += (int)mdata.rewardNmber;
                                markClaimed();
                                if (UsingHelp.MSecretary > 75)
                                {
                                    Util.Singleton<AdControl>.Instance.ShowIntAd(mInitKey);
                                }
                            }
                            break;
                        // Types with no case, including all jewelry types, are marked claimed
                        // straight away.
                        default:
                            markClaimed();
                            break;

                    }

                }
                else
                {
                    Debug.Log("亲密度不足,快点击助理送TA鲜花");
                }
            });
        }
        else
        {
            // Already-claimed rows get the claimed look and move to the end. A reused row also
            // drops the click handler left by its earlier setup.
            mtran.Find("Button").GetButton().onClick.RemoveAllListeners();
            // Disabling the button and its image both blocks clicks and marks the row as claimed
            // for RefreshSecretaryView.
            mtran.Find("Button").GetButton().enabled = false;
            mtran.transform.Find("Button").GetImage().enabled = false;
            var btnImage = mtran.transform.Find("Button").transform.Find("Image").GetImage();
            btnImage.sprite = ButtonStatue[2];
            btnImage.SetNativeSize();

            mtran.SetAsLastSibling();
        }
    }
    #region 饰品
    /// <summary>
    /// Types 10 and above are jewelry; 1 to 9 are the plain rewards.
    /// </summary>
    bool IsSewelry(int type)
    {
        if (type < 10)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// IDs other than 1 to 3 leave the previous path in place.
    /// </summary>
    void SetSewelryBasePath()
    {
        switch (mUsingHelper.ID)
        {
            case 1:
                SewelryBasePath = "Texture/UI/Helper/Jewelry/One/";
                break;
            case 2:
                SewelryBasePath = "Texture/UI/Helper/Jewelry/Two/";
                break;
            case 3:
                SewelryBasePath = "Texture/UI/Helper/Jewelry/Three/";
                break;
        }
    }
    string SewelryBasePath;

    /// <summary>
    /// Types 1 to 3 map to RewardIcons[0] to [2]; types 4 to 9 and 50 and above get no icon;
    /// jewelry bands 10-19, 20-29, 30-39 and 40-49 load their sprite from the helper's jewelry
    /// folder.
    /// </summary>
    Sprite SetRewardIcon(Secretary info)
    {
        Sprite icon = null;
        int type = info.Type;
        if (type < 10)
        {
            if (type <= 3)
                icon = RewardIcons[type - 1];
        }
        else
        {
            if (type < 20)
            {
                // Resources.Load returns null when no sprite exists at the path, which leaves the
                // icon empty.
                icon = Resources.Load<Sprite>(SewelryBasePath + "icon_bao");
            }
            else if (type < 30)
            {
                icon = Resources.Load<Sprite>(SewelryBasePath + "icon_xiangliang");
            }
            else if (type < 40)
            {
                icon = Resources.Load<Sprite>(SewelryBasePath + "icon_erhuan");
            }
            else if (type < 50)
            {
                icon = Resources.Load<Sprite>(SewelryBasePath + "icon_jiezi");
            }
        }
        return icon;
    }

    /// <summary>
    /// Per-helper jewelry unlock state; the field initializer runs before Awake, so the UsingHelp
    /// setter can use it.
    /// </summary>
    SewelryData mSewelryData = new SewelryData();
    /// <summary>
    /// One figure root per helper, indexed by helper ID - 1; each root holds the jewelry layers as
    /// named children.
    /// </summary>
    public Transform[] mPeopleShow;
    void RefreshPeopleUI()
    {
        // Only the current helper's figure is shown; the other roots are hidden.
        var mTran = mPeopleShow[UsingHelp.ID - 1];
        foreach (var item in mPeopleShow)
        {
            if (item != mTran)
            {
                item.HideCanvasGroup();
            }
            else
            {
                item.ShowCanvasGroup();
            }
        }

        // All jewelry layers start hidden, and only those for unlocked entries are shown again
        // below.
        for (int i = 0; i < mTran.childCount; i++)
        {
            mTran.GetChild(i).HideCanvasGroup();
        }
        foreach (var item in UsingHelp.mDic_Secretary)
        {
            if (mSewelryData.GetSewelryStatue(mUsingHelper.ID, item.Value.ID))
            {
                if (item.Value.Type < 10)
                {

                }
                else if (item.Value.Type < 20)
                {
                    // Each type band shows its named layer; a figure without that child is skipped
                    // because Find returns null.
                    var tran = mTran.Find("baobao");
                    if (tran != null)
                    {
                        tran.ShowCanvasGroup();

                    }
                }
                else if (item.Value.Type < 30)
                {
                    var tran = mTran.Find("xiangliang");
                    if (tran != null)
                    {
                        tran.ShowCanvasGroup();

                    }
                }
                else if (item.Value.Type < 40)
                {
                    var tran = mTran.Find("Erhuang");
                    if (tran != null)
                    {
                        tran.ShowCanvasGroup();
                    }
                }
                else if (item.Value.Type < 50)
                {
                    var tran = mTran.Find("jiezhi");
                    if (tran != null)
                    {
                        tran.ShowCanvasGroup();
                    }
                }
            }
        }

    }

    #endregion

    /// <summary>
    /// Same band-to-layer mapping as RefreshPeopleUI; types below 10 or from 50 upward give an
    /// empty name.
    /// </summary>
    private string GetSewelryName(int type)
    {
        string name = "";
        {


            if (type < 10)
            {

            }
            else if (type < 20)
            {
                name = "baobao";
            }
            else if (type < 30)
            {
                name = "xiangliang";
            }
            else if (type < 40)
            {
                name = "Erhuang";
            }
            else if (type < 50)
            {
                name = "jiezhi";
            }
        }
        return name;
    }

    void RefreSecretaryView()
    {

    }

    void RewardType(int type)
    {
        
    }
    #endregion


    #region 鲜花的增加
    Text mPeopleValue;

    /// <summary>
    /// Writing the stored count before subscribing means the subscription's first value, which
    /// ReactiveProperty pushes on subscribe, is already the stored count.
    /// </summary>
    void UpdateProp()
    {
        Text mPropText = transform.Find("BG/ShowProp/Textnum").GetText();
        Flowers.Value = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp;
        Flowers.Subscribe(value =>
        {
            Debug.Log("鲜花数字发生改动..."+value);
            mPropText.text = "x" + value;
        }).AddTo(this);
        // Turning the layout group off and on again makes it lay out the changed text width.
        var group = transform.Find("BG/ShowProp").GetComponent<HorizontalLayoutGroup>();
        group.enabled = false;
        group.enabled = true;
    }


    /// <summary>
    /// Publishes the current helper's value so the figure label is right before any click, then
    /// wires the figure button.
    /// </summary>
    void ClickPeople()
    {
        int curSecretary = UsingHelp.MSecretary;
        Sender.mSecretaryValue.Value = curSecretary;
        transform.Find("BG/People").transform.Find("btn").gameObject.GetButton().onClick.AddListener(() =>
        {
            ClickPeopleReward();
        });
    }

    /// <summary>
    /// Gives one flower to the helper: with none left it opens AddFlowerPanel instead; otherwise it
    /// spends one, e.g. 5 stored becomes 4, updates the shared count and raises the helper's value
    /// by 1.
    /// </summary>
    void ClickPeopleReward()
    {
        AudioManager.PlayHelperAudio("open_reward");
        int mPeopleProp = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp;
        if (mPeopleProp < 1)
        {
            //数量不足,跳转到界面
            UIPanelManager.Instance.PushPanel(PanelType.AddFlowerPanel);
            return;
        }



        mPeopleProp--;
        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp = mPeopleProp;
        Flowers.Value = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.AddSecretaryProp;
        UsingHelp.UpdateSecretary(1);
        PlayEffect();
        if (TimeExtension.GetTimeOver("ThaksLaoban", 3) >= 0)
        {
            // Random.Range(1, 3) with ints returns 1 or 2, so one of two thanks clips plays,
            // limited by the "ThaksLaoban" timer the same way as the greeting.
            AudioManager.PlayHelperAudio("thanks_" + UnityEngine.Random.Range(1, 3));
            TimeExtension.SetTime("ThaksLaoban");
        }
    }

    /// <summary>
    /// Public entry to raise the helper's value by n with the heart and flower effect, without
    /// spending flowers.
    /// </summary>
    public void AddPeopleSecretarry(int n)
    {
        UsingHelp.UpdateSecretary(n);
        PlayEffect();
    }
    #endregion

    /// <summary>
    /// Anchor whose position places the heart effect on its first use.
    /// </summary>
    public Transform Xin;
    GameObject XinEffect;

    GameObject Flower_effect;
    /// <summary>
    /// On the first call the two effects from EffectManager are only parented and positioned; later
    /// calls replay their particle systems.
    /// </summary>
    void PlayEffect()
    {
        if (XinEffect == null)
        {
            GameObject mEffect = EffectManager.Instance.Helper_xin;
            mEffect.transform.SetParent(transform);
            mEffect.transform.position = Xin.position;
            XinEffect = mEffect;
            XinEffect.transform.localScale = Vector3.one;
            // Keeps the x taken from Xin but fixes the local height at 520; the flower effect sits
            // at local (0, 600).
            XinEffect.transform.localPosition = new Vector3(XinEffect.transform.localPosition.x, 520);
            Flower_effect = EffectManager.Instance.Helper_Flower;
            Flower_effect.transform.SetParent(transform);
            Flower_effect.transform.localScale = Vector3.one;
            Flower_effect.transform.localPosition = new Vector3(0, 600);
        }
        else
        {
            XinEffect.GetComponent<ParticleSystem>().Play();
            Flower_effect.GetComponent<ParticleSystem>().Play();
            if (!XinEffect.GetComponent<ParticleSystem>().isPlaying)
            {
                XinEffect.GetComponent<ParticleSystem>().Play();
            }
            if (!Flower_effect.GetComponent<ParticleSystem>().isPlaying)
            {
                Flower_effect.GetComponent<ParticleSystem>().Play();
            }
        }

    }

    #region 皮肤界面
    /// <summary>
    /// Skin entry: Sercretary is the value needed to unlock it, and the flags mark unlocked and
    /// worn.
    /// </summary>
    [Serializable]
    public class PeopleSkip
    {
        public int Sercretary;
        public bool IsUnlock;
        public bool IsUsing;
    };

    /// <summary>
    /// The current helper's skin dictionary, keyed by skin ID starting at 1.
    /// </summary>
    Dictionary<int, PeopleSkip> mDic_Skip;
    /// <summary>
    /// Skin row transforms built on the first SkipInit call and reused by position after that.
    /// </summary>
    List<Transform> mSkipTransList;
    public Sprite[] Skip_helper1;
    public Sprite[] Skip_helper2;
    public Sprite[] Skip_helper3;
    /// <summary>
    /// Sprite array of the current helper, picked in the UsingHelp setter and indexed by skin ID -
    /// 1.
    /// </summary>
    Sprite[] UsingSprite;
    public Sprite lockSkip;
    /// <summary>
    /// Status sprites for the NoUnlock mark: index 1 on the first skin row, index 0 on the others.
    /// </summary>
    public Sprite[] SkipStatues;

    /// <summary>
    /// 皮肤界面
    /// </summary>
    void SkipInit()
    {
        #region 皮肤部分初始化
        int secret = UsingHelp.MSecretary;
        mDic_Skip = UsingHelp.mDic_SkipInfo;
        foreach (var item in mDic_Skip)
        {
            // Unlocks every skin whose threshold the current value has reached; a skin is never
            // locked again here.
            if (secret >= item.Value.Sercretary)
            {
                item.Value.IsUnlock = true;
            }
        }

        int usingid = UsingHelp.UsingSkipID;

        foreach (var item in mDic_Skip)
        {
            if (item.Key == usingid)
            {
                item.Value.IsUsing = true;
            }
            else
            {
                item.Value.IsUsing = false;
            }
        }

        var tran = transform.Find("BG/SkipView/Viewport/Content").GetChild(0);
        bool isInit = false;
        if (mSkipTransList == null)
        {
            mSkipTransList = new List<Transform>(mDic_Skip.Keys.Count);
            isInit = true;
        }

        // Row i shows skin ID i + 1, so the dictionary keys must run 1..N without gaps or the
        // lookup below throws.
        for (int i = 0; i < mDic_Skip.Keys.Count; i++)
        {
            Transform mSkipItem = null;
            if (isInit)
            {
                if (i == 0)
                {
                    mSkipItem = tran;
                }
                else
                {
                    mSkipItem = Instantiate(tran, tran.parent);
                }
                mSkipTransList.Add(mSkipItem);
            }
            else
            {
                mSkipItem = mSkipTransList[i];
            }

            int id = i + 1;
            PeopleSkip dicValue = mDic_Skip[id];
            // A reused row drops the listener of its earlier setup (e.g. the helper shown before).
            foreach (var old in mSkipItem.GetComponents<SecretaryListener>()) Destroy(old);
            // The listener unlocks the skin once the shared value reaches its threshold, then
            // redraws the skin rows.
            var listener = mSkipItem.gameObject.AddComponent<SecretaryListener>();
            listener.IsSecrary = true;
            listener.SettingAction(() =>
            {
                if (Sender.mSecretaryValue.Value >= dicValue.Sercretary)
                {
                    dicValue.IsUnlock = true;
                    mDic_Skip[id] = dicValue;

                    Debug.Log(string.Format("解锁信息:{0},{1},{2}", UsingHelp, id, mSkipItem));
                    Debug.Log(mSkipItem.GetImage().sprite.name);
                    Debug.Log(UsingHelp.Name);

                    RefreshSkipRoom();
                }
            }, false);
            var image = mSkipItem.Find("Image").GetImage();
            if (dicValue.IsUnlock)
            {
                // An unlocked skin shows its own sprite at 0.32 scale if the helper's array has
                // one; a locked skin shows lockSkip at full scale.
                if (i < UsingSprite.Length && UsingSprite[i] != null)
                {
                    image.sprite = UsingSprite[i];
                    image.transform.localScale = new Vector3(0.32f, 0.32f, 0.32f);
                }
            }
            else
            {
                image.sprite = lockSkip;
                image.transform.localScale = Vector3.one;
            }

            image.SetNativeSize();
            mSkipItem.GetButton().onClick.RemoveAllListeners();
            mSkipItem.GetButton().onClick.AddListener(() =>
            {
                AudioManager.PlayHelperAudio("open_reward");
                Debug.Log(id);
                // Only skin 1 can be chosen; any other ID shows a tip.
                if (id > 1)
                {
                    string tips = "该服装敬请期待";
                    Debug.Log(tips);
                    ControlsBase<PopDialogControl>.Instance.popTipsView(tips);
                }
                else
                {
                    if (UsingHelp.UsingSkipID == id)
                    {
                        return;
                    }
                    dicValue.IsUsing = true;
                    mDic_Skip[id] = dicValue;

                    UsingHelp.UsingSkipID = id;
                    Debug.Log(UsingHelp.Name + "使用衣服:" + UsingHelp.UsingSkipID);
                    // Reassigning the same helper reruns the setter, which redraws the figure with
                    // the chosen skin.
                    UsingHelp = UsingHelp;

                    RefreshSkipRoom();

                }

            });
        }

        RefreshSkipRoom();
        #endregion
    }

    /// <summary>
    /// Redraws the skin rows from mDic_Skip; it returns early when SkipInit has not yet set the
    /// dictionary.
    /// </summary>
    void RefreshSkipRoom()
    {
        if (mDic_Skip == null)
        {
            return;
        }
        foreach (var item in mDic_Skip)
        {
            if (item.Key == UsingHelp.UsingSkipID)
            {
                item.Value.IsUsing = true;

            }
            else
            {
                item.Value.IsUsing = false;
            }
        }
        var tran = transform.Find("BG/SkipView/Viewport/Content");
        for (int i = 0; i < tran.childCount; i++)
        {
            int id = i + 1;
            // Rows beyond the dictionary's count are left as they are.
            if (id <= mDic_Skip.Count)
            {
                var skip = mDic_Skip[id];
                // Only the first row shows the unlock threshold and its real state; every later
                // row is always drawn with the lock sprite and status 0.
                bool isFreeUsing = (i < 1);
                var item = tran.GetChild(i);
                item.Find("change").gameObject.SetActive(skip.IsUsing);
                item.Find("xin").gameObject.SetActive(!skip.IsUnlock);


                if (isFreeUsing)
                {
                    item.Find("NoUnlock").gameObject.SetActive(!skip.IsUnlock);
                    item.Find("xin/Text").GetText().text = skip.Sercretary.ToString();
                    item.Find("NoUnlock/Image").GetImage().sprite = SkipStatues[1];
                    item.Find("NoUnlock/Image").GetImage().SetNativeSize();
                    item.Find("xin").ShowCanvasGroup();
                }
                else
                {
                    item.Find("NoUnlock").gameObject.SetActive(true);
                    item.Find("NoUnlock/Image").GetImage().sprite = SkipStatues[0];
                    item.Find("NoUnlock/Image").GetImage().SetNativeSize();
                    item.Find("xin").HideCanvasGroup();
                    item.Find("Image").GetImage().sprite = lockSkip;
                    item.Find("Image").GetImage().SetNativeSize();
                    item.Find("Image").transform.localScale = Vector3.one;
                }
            }
        }

    }

    #endregion

    /// <summary>
    /// One flag per work row; WorkInit resets it to null, so it is rebuilt on every call.
    /// </summary>
    List<bool> mHadSettingID;

    void WorkInit()
    {
        Transform content = transform.Find("BG/WorkView/Viewport/Content");
        this.mHadSettingID = null;//重置开始设置
        // A new dictionary is needed on each call because SettingWorkAni uses Add, which throws if
        // a row's Image is added a second time.
        this.mWorkAni = new Dictionary<Image, int>(3);
        //在这里初始化
        if (mHadSettingID == null)
        {
            mHadSettingID = new List<bool>(content.childCount);
            for (int i = 0; i < content.childCount; i++)
            {
                mHadSettingID.Add(false);
            }


        }
        for (int i = 0; i < content.childCount; i++)
        {
            ///初始化
            int id = i;
            if (mHadSettingID[id])
            {
                return;
            }
            // Work row i belongs to helper info i, so locked helpers get a locked row.
            if (SecretaryManager.Instance.GetHelperInfo(id).IsUnlock)
            {
                mHadSettingID[id] = true;
                content.GetChild(i).transform.Find("RewardShow").ShowCanvasGroup();
                content.GetChild(i).transform.Find("Image").ShowCanvasGroup();

                // Row 0 keeps its default icon; later rows swap the lock image for their icon.
                if (id > 0)
                {
                    content.GetChild(i).transform.Find("Icon").ShowCanvasGroup();
                    content.GetChild(i).transform.Find("Image (1)").HideCanvasGroup();
                }
                Text mText = content.GetChild(i).Find("RewardShow/Text").GetText();
                // The label first shows the fractional payout from GetWorkCoin; InitShcedule later
                // replaces it with whole steps from GetWorkReward.
                mText.text = ViewBase<GameView>.Instance.GoldConversion(GetWorkCoin(id));

                Image mImage = content.GetChild(i).Find("Image").GetImage();
                int maxTime = 0;
                if (id == 0)
                {
                    maxTime = 10;
                }
                else if (id == 1)
                {
                    maxTime = 60;
                }
                else if (id == 2)
                {
                    if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red)
                    {
                        maxTime = 120;
                    }
                    else
                    {
                        maxTime = 60;
                    }
                }


                // The work cycles are 10 s for row 0, 60 s for row 1, and 120 s (Red) or 60 s for
                // row 2, the same lengths GetSchedule uses.
                SettingWorkAni(mText, mImage, id, maxTime);
                mImage.transform.GetButton().onClick.RemoveAllListeners();
                mImage.transform.GetButton().onClick.AddListener(() =>
                {
                    // Claiming is skipped while the label shows "0" or "+0", so this depends on
                    // GoldConversion producing one of those for zero.
                    if (mText.text == "0" || mText.text == "+0")
                    {
                        Debug.Log("您还没有可领取的奖励");
                        return;
                    }
                    AudioManager.PlayHelperAudio("get_reward_" + UnityEngine.Random.Range(1, 3));
                    if (id == 0)
                    {
                        bool isMax;
                        ControlsBase<UserBaseInfoControl>.Instance.addGold(GetWorkReward(id, out isMax));
                        Coins_Flower.Instance.PlayCoinAni();
                    }
                    else if (id == 1)
                    {
                        bool isMax;
                        // Row 1 pays whole minutes: 150 s of work gives 150 / 60 = 2, which is
                        // passed on to AddFlowerPanel.
                        double reward = GetWorkReward(id, out isMax);
                        Debug.LogError("二秘书工作:" + reward);
                        //有插屏
                        AddFlowerPanel.SetInfo((int)reward, 2, mVideoKey, null, callback =>
                        {
                        }, true);

                    }
                    else if (id == 2)
                    {
                        bool isMax;
                        // Row 2 uses the fractional value from GetWorkCoin, which the int casts
                        // below truncate.
                        double reward = GetWorkCoin(id, out isMax);
                        if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red)
                        {

                            ConverCoin.Instace.UpdateCoins(new ConverCoin.ConverCoinInfo()
                            {
                                Describe = "秘书工作奖励",
                                number = (int)reward,
                                CountDescribe = "asspack"
                            });
                            Coins_Flower.Instance.PlayConvertCoinAni();
                        }
                        else
                        {

                            //有插屏
                            AddFlowerPanel.SetInfo((int)reward, 2, mVideoKey, null, callback =>
                            {
                            }, false);//暂时屏蔽插屏
                        }
                    }

                    // Restamping the start time restarts the work and clears the row's full flag,
                    // and the row's bar, label, full mark and effect are cleared to match.
                    StartWork(id, true);
                    mImage.fillAmount = 0;
                    mText.text = "0";
                    mImage.transform.parent.transform.Find("RewardShow/Image (1)").HideCanvasGroup();
                    switch (id)
                    {
                        case 0:
                            if (mEffect1 != null)
                            {
                                mEffect1.gameObject.SetActive(false);
                            }
                            break;
                        case 1:
                            if (mEffect2 != null)
                            {
                                mEffect2.gameObject.SetActive(false);
                            }

                            break;
                        case 2:
                            if (mEffect3 != null)
                            {
                                mEffect3.gameObject.SetActive(false);
                            }
                            break;
                    }

                });


            }
            else//未解锁
            {
                content.GetChild(i).transform.Find("RewardShow").HideCanvasGroup();
                content.GetChild(i).transform.Find("Image").HideCanvasGroup();
                content.GetChild(i).transform.Find("Icon").HideCanvasGroup();
                content.GetChild(i).transform.Find("Image (1)").ShowCanvasGroup();



            }

        }


    }

    //首次开始
    void SettingWorkAni(Text mtext, Image mImage, int id, int time)
    {
        // Stamps a start time only when the row has none, so work already running keeps its old
        // start.
        if ((!StartWork(id, false)))
        {
            StartWork(id, true);//首次工作
        }

        // After registering the row, InitShcedule fills its reward label and full state at once.
        mWorkAni.Add(mImage, id);
        InitShcedule();
    }

    /// <summary>
    /// Shared by all work rows: set false when any bar is in its last 1% and set true again after
    /// the following refresh.
    /// </summary>
    bool IsCheck = true;
    private void Update()
    {

        foreach (var item in mWorkAni)
        {
            // The fill is the fraction of the current cycle, and a full row is forced to 1 after
            // that.
            item.Key.fillAmount = GetSchedule(item.Value);
            switch (item.Value)
            {
                case 0:
                    if (mWork1)
                    {//强制刷新
                        item.Key.fillAmount = 1;
                    }
                    break;
                case 1:
                    if (mWork2)
                    {//强制刷新
                        item.Key.fillAmount = 1;
                    }
                    break;
                case 2:
                    if (mWork3)
                    {
                        item.Key.fillAmount = 1;
                    }
                    break;
            }


            // A refresh is run once per cycle wrap: e.g. for row 0 at 9.95 s the fill is 0.995, so
            // IsCheck turns false; at 10.02 s the fill is 0.002, so rewards are recomputed and
            // IsCheck turns true.
            if (item.Key.fillAmount < 1f && item.Key.fillAmount > 0.99f)
            {
                IsCheck = false;
            }
            else if (item.Key.fillAmount >0 && !IsCheck&& mWorkView.IsShowCanvasGroup())
            {
                InitShcedule();
                IsCheck = true;
            }
        }
    }

    private void HideEffect()
    {
        if (mEffect1 != null)
        {
            mEffect1.gameObject.SetActive(false);
        }
        if (mEffect2 != null)
        {
            mEffect2.gameObject.SetActive(false);
        }
        if (mEffect3 != null)
        {
            mEffect3.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns a full-work effect back on only when the work view is shown; it returns after the
    /// first flagged row, so at most one effect, checked in row order 0, 1, 2, is restored.
    /// </summary>
    private void ResetEffect()
    {
        Debug.Log("显示特效");
        if (mWorkView == null)
        {
            return;
        }

        if (!mWorkView.IsShowCanvasGroup())
        {
            return;
        }

        if (mWork1)
        {
            if (mEffect1 != null)
            {
                mEffect1.gameObject.SetActive(true);
            }
            return;
        }
        if (mWork2)
        {
            if (mEffect2 != null)
            {
                mEffect2.gameObject.SetActive(true);
            }
            return;
        }
        if (mWork3)
        {
            if (mEffect3 != null)
            {
                mEffect3.gameObject.SetActive(true);
            }
        }
    }


    /// <summary>
    /// For each registered work row, recomputes the reward label from GetWorkReward and sets or
    /// clears the row's full mark, flag and effect.
    /// </summary>
    void InitShcedule()
    {
        foreach(var item in this.mWorkAni)
        {
            bool isMax;
            item.Key.transform.parent.Find("RewardShow/Text").GetText().text = ViewBase<GameView>.Instance.GoldConversion(GetWorkReward(item.Value, out isMax));
            // A full row shows its full mark, sets its flag so Update holds the bar at 1, and gets
            // its effect.
            if (isMax)
            {
                var show = item.Key.transform.parent.Find("RewardShow/Image (1)");
                show.ShowCanvasGroup();
                switch (item.Value)
                {
                    case 0:
                        mWork1 = true;
                        if (mEffect1 == null)
                        {
                            // The effect is taken from EffectManager on first use and parented
                            // under the full mark at local (0, 50, 0); it stays hidden while the
                            // work view is hidden.
                            mEffect1 = EffectManager.Instance.Helper_work;
                            mEffect1.transform.SetParent(show);
                            mEffect1.transform.localPosition = new Vector3(0, 50, 0);
                            mEffect1.transform.localScale = Vector3.one;
                            if (!mWorkView.IsShowCanvasGroup())
                            {
                                mEffect1.gameObject.SetActive(false);
                            }
                        }
                        else if (mEffect1.gameObject.activeSelf == false && mWorkView.IsShowCanvasGroup() && transform.IsShowCanvasGroup())
                        {
                            //数值重设
                            mEffect1.gameObject.SetActive(true);
                        }
                        break;
                    case 1:
                        mWork2 = true;
                        if (mEffect2 == null)
                        {
                            mEffect2 = EffectManager.Instance.Helper_work;
                            mEffect2.transform.SetParent(show);
                            mEffect2.transform.localPosition = new Vector3(0, 50, 0);
                            mEffect2.transform.localScale = Vector3.one;
                            if (!mWorkView.IsShowCanvasGroup())
                            {
                                mEffect2.gameObject.SetActive(false);
                            }
                        }
                        else if (mEffect2.gameObject.activeSelf == false && mWorkView.IsShowCanvasGroup() && transform.IsShowCanvasGroup())
                        {
                            //数值重设
                            mEffect2.gameObject.SetActive(true);
                        }
                        break;
                    case 2:
                        mWork3 = true;
                        if (mEffect3 == null)
                        {
                            mEffect3 = EffectManager.Instance.Helper_work;
                            mEffect3.transform.SetParent(show);
                            mEffect3.transform.localPosition = new Vector3(0, 50, 0);
                            mEffect3.transform.localScale = Vector3.one;
                            if (!mWorkView.IsShowCanvasGroup())
                            {
                                mEffect3.gameObject.SetActive(false);
                            }
                        }
                        else if (mEffect3.gameObject.activeSelf == false && mWorkView.IsShowCanvasGroup() && transform.IsShowCanvasGroup())
                        {
                            //数值重设
                            mEffect3.gameObject.SetActive(true);
                        }
                        break;
                }

            }
            else
            {
                // A row not at the cap hides its mark, clears its flag and turns off its effect.
                var show = item.Key.transform.parent.Find("RewardShow/Image (1)");
                show.HideCanvasGroup();
                switch (item.Value)
                {
                    case 0:
                        mWork1 = false;
                        if (mEffect1 != null && mEffect1.gameObject.activeSelf)
                        {
                            mEffect1.gameObject.SetActive(false);
                        }
                        break;
                    case 1:
                        mWork2 = false;
                        if (mEffect2 != null && mEffect2.gameObject.activeSelf)
                        {
                            mEffect2.gameObject.SetActive(false);
                        }
                        break;
                    case 2:
                        mWork3 = false;
                        if (mEffect3 != null && mEffect3.gameObject.activeSelf)
                        {
                            mEffect3.gameObject.SetActive(false);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Full flags for work rows 0, 1 and 2; set by InitShcedule, cleared by StartWork with a
    /// refresh.
    /// </summary>
    bool mWork1, mWork2, mWork3;
    /// <summary>
    /// Full-work effects for rows 0, 1 and 2, created on first need and then reused.
    /// </summary>
    GameObject mEffect1, mEffect2, mEffect3;
    #region 工作逻辑
    /// <summary>
    ///开始工作计算
    /// </summary>
    /// <param name="id"></param>
    /// <param name="isRef">是否刷新</param>
    /// <returns></returns>
    bool StartWork(int id, bool isRef)
    {
        // Each work row keeps its start time in PlayerPrefs under "helper" plus the row id, e.g.
        // "helper2".
        string key = "helper" + id;
        // With isRef the start time becomes the current game time and the row's full flag is
        // cleared; without it the call only reports whether a start time is stored.
        if (isRef)
        {
            DateTime date = GameClock.GetGameTime;
            PlayerPrefsExtension.SetPlayerPrefsString(key, TimeExtension.DateTimeToString(date));
            Debug.Log(key + "-" + PlayerPrefsExtension.GetPlayerPrefsString(key).StringToDateTime());
            switch (id)
            {
                case 0:
                    mWork1 = false;
                    break;
                case 1:
                    mWork2 = false;
                    break;
                case 2:
                    mWork3 = false;
                    break;

            }
        }
        if (!PlayerPrefsExtension.GetPlayerPrefsString(key).IsNullOrEmpty())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 结束工作
    /// </summary>
    /// <param name="id"></param>
    void EndWork(int id)
    {
        // Deleting the key makes the reward and schedule methods treat the row as not started,
        // returning 0.
        string key = "helper" + id;
        PlayerPrefsExtension.DelateKey(key);
    }
    /// <summary>
    /// Fractional payout since the stored start time; a row with no start time gives 0.
    /// </summary>
    double GetWorkCoin(int id)
    {
        string key = "helper" + id;
        if (PlayerPrefsExtension.GetPlayerPrefsString(key).IsNullOrEmpty())
        {
            return 0;
        }

        DateTime date = PlayerPrefsExtension.GetPlayerPrefsString(key).StringToDateTime();

        TimeSpan t = GameClock.GetGameTime - date;

        bool isMax;
        return GetCountCoin(id, t.GetCountSeconds(), out isMax);
    }

    double GetWorkCoin(int id, out bool isMax)
    {
        string key = "helper" + id;
        isMax = false;
        if (PlayerPrefsExtension.GetPlayerPrefsString(key).IsNullOrEmpty())
        {
            return 0;
        }

        DateTime date = PlayerPrefsExtension.GetPlayerPrefsString(key).StringToDateTime();
        TimeSpan t = GameClock.GetGameTime - date;
        return GetCountCoin(id, t.GetCountSeconds(), out isMax);
    }
    /// <summary>
    /// Rates per row: row 0 pays LvInfo's per-second coin, capped at 1200 seconds' worth; row 1 and
    /// non-Red row 2 pay seconds / 60, capped at 60; Red row 2 pays 40 per 120 s, capped at 4800;
    /// other ids pay 0.
    /// </summary>
    private static double GetCountCoin(int id, double seconds, out bool isMax)
    {
        string.Format("{0},{1}", id, seconds);
        double coin = 0;
        isMax = false;
        if (id == 0)
        {
            double aSecond = LvInfo.Instance.GetHelpCoin();
            coin = aSecond * seconds;
            double maxcoin = aSecond * 20 * 60;
            coin = coin > maxcoin ? maxcoin : coin;
            isMax = (coin > maxcoin);
        }
        else if (id == 1)
        {
            // Double division keeps fractions, e.g. 150 s gives 2.5.
            coin = 1 * (seconds / 60);
            int maxCoin = 60;
            coin = coin > maxCoin ? maxCoin : coin;
            isMax = (coin > maxCoin);
        }
        else if (id == 2)
        {
            if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red)
            {
                coin = 40f * (seconds / (2f * 60f));
                int max = 4800;
                coin = coin > max ? max : coin;
                isMax = (coin > max);
            }
            else
            {
                coin = 1 * (seconds / 60);
                int maxCoin = 60;
                coin = coin > maxCoin ? maxCoin : coin;
                isMax = (coin > maxCoin);
            }

        }
        return coin;
    }

    /// <summary>
    /// Returns how far the current cycle has run, from 0 up to just below 1, for rows 0 to 2.
    /// </summary>
    private static float GetSchedule(int id)
    {
        string key = "helper" + id;
        if (PlayerPrefsExtension.GetPlayerPrefsString(key).IsNullOrEmpty())
        {
            return 0;
        }

        DateTime date = PlayerPrefsExtension.GetPlayerPrefsString(key).StringToDateTime();

        float elapsed = (float)(GameClock.GetGameTime - date).TotalSeconds;
        int seconds = 0;
        switch (id)
        {
            case 0:
                seconds = 10;
                break;
            case 1:
                seconds = 60;
                break;
            case 2:
                if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red)
                {
                    seconds = 120;
                }
                else
                {
                    seconds = 60;
                }
                break;
        }
        //切割
        return (elapsed % seconds) / seconds;

    }

    //间断计算
    private static double GetWorkReward(int id, out bool isMax)
    {
        string key = "helper" + id;
        if (PlayerPrefsExtension.GetPlayerPrefsString(key).IsNullOrEmpty())
        {
            isMax = false;
            return 0;
        }

        DateTime date = PlayerPrefsExtension.GetPlayerPrefsString(key).StringToDateTime();

        int seconds = (GameClock.GetGameTime - date).GetCountSeconds();
        double coin = 0;
        isMax = false;
        if (id == 0)
        {
            double aSecond = LvInfo.Instance.GetHelpCoin();
            coin = aSecond * seconds;
            double maxcoin = aSecond * 20 * 60;
            coin = coin > maxcoin ? maxcoin : coin;
            // Row 0 is full exactly when the amount reaches the cap, i.e. after 1200 seconds of
            // work.
            isMax = (coin == maxcoin);
        }
        else if (id == 1)
        {
            // Integer division drops the part minute: 150 s gives 2, and the cap of 60 is reached
            // at 3600 s.
            coin = seconds / 60;
            int maxCoin = 60;
            coin = coin > maxCoin ? maxCoin : coin;
            isMax = (coin == maxCoin);
        }
        else if (id == 2)
        {
            if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red)
            {
                // E.g. 250 s gives 250 / 120 = 2 steps, so 80; the 4800 cap is reached at 120
                // steps, i.e. 14400 s.
                coin = 40 * (seconds / (2 * 60));
                int max = 4800;
                coin = coin > max ? max : coin;
                isMax = (coin == max);
            }
            else
            {
                coin = seconds / 60;
                int maxCoin = 60;
                coin = coin > maxCoin ? maxCoin : coin;
                isMax = (coin == maxCoin);
            }
        }
        return coin;
    }
    #endregion


    /// <summary>
    /// One second after Start it subscribes to the player level and rebuilds the work rows when the
    /// level becomes 11 or 15.
    /// </summary>
    private void CheckIsStartWork()
    {
        //解锁等级检查
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {

            Sender.PlayerLv.Subscribe(lv =>
            {
                if (lv == 11 || lv == 15)
                {
                    WorkInit();
                }
            }).AddTo(this);
        });

    }

    #region 秘书饰品解锁
    public GameObject Effect_Sewelry;
    void PlaySewelryEffect(int helperID, int type)
    {
        // Uses the same type bands and layer names as RefreshPeopleUI, and the figure of the
        // helper in use.
        string name = GetSewelryName(type);
        var mTran = mPeopleShow[UsingHelp.ID - 1];
        // The jewelry layer must have a "Point" child, which gives the effect position. A layer
        // missing from the figure, which RefreshPeopleUI skips, plays no effect.
        var layer = mTran.Find(name);
        if (layer == null) return;
        PlayEffect(layer.Find("Point").position);
    }

    /// <summary>
    /// Turning the effect off, moving it and turning it back on re-enables it at the new position
    /// even when it was already active.
    /// </summary>
    void PlayEffect(Vector3 pos)
    {
        Effect_Sewelry.SetActive(false);
        Effect_Sewelry.transform.position = pos;
        Effect_Sewelry.SetActive(true);
    }

    #endregion
}
