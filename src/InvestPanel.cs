/*
 * Builds a list of investment rows from a JSON table and moves each row through three states kept
 * in PlayerPrefs under MINVEST_<id>: not invested, counting down, and ready to collect. Awake
 * loads the table and an InvestIdData that holds today's start count per id. Start clones a list
 * item for each entry and wires its buttons. Starting writes the current GameClock time,
 * CheckInvest derives the row's state from that time and the row's Mutinues, and collecting
 * deletes the key once a reward flow reports success. MaxInvests caps how many rows may hold a
 * start time at once.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class InvestPanel : BasePanel
{
    /// <summary>
    /// Adjusted in PanelSetting to match the stored keys. It also rises by one after each true
    /// ContinueIverstPanel callback and falls by one on each collect, never going below 1.
    /// </summary>
    [Header("同时投资最大数")] // 视频
    public int MaxInvests = 1;
    [Header("加速投资回报时间")]
    private float SpeedUpInvest = 1;

    public Sprite[] Icons;
    public Sprite[] NameIcons;
    public Sprite[] IconType;
    [Header("每个投资每天最多投资几次")]
    public int OneInvestMaxs = 100;

    [Header("红包版")]
    public GameObject[] RedObjs;
    [Header("金币版")]
    public GameObject[] CoinObjs;

    public GameObject BG;

    /// <summary>
    /// Maps each row id to its remaining-starts text, so counts can be refreshed per row without
    /// searching the hierarchy.
    /// </summary>
    Dictionary<int, Text> mDic_InvestTime = new Dictionary<int, Text>();


    /// <summary>
    /// 获取投资表数据
    /// </summary>
    private Dictionary<int, Invest> mDic_invest;
    /// <summary>
    /// Created in Awake with every table id and OneInvestMaxs, and used for the daily per-id limit
    /// and the counts shown.
    /// </summary>
    private InvestIdData mIdData;

    private void Awake()
    {
        // Awake runs before Start, so the table and the daily counter exist before PanelSetting
        // builds rows from them.
        GetData();
        var mInvest_id_list = new List<int>(mDic_invest.Keys.Count);
        foreach (var item in mDic_invest)
        {
            mInvest_id_list.Add(item.Key);
        }
        mIdData = new InvestIdData(mInvest_id_list, OneInvestMaxs);
    }
    void Start()
    {
        PanelSetting();
        //版本切换按钮
        foreach (var item in RedObjs)
        {
            // Each object is shown only for its version, Red or Coin.
            item.gameObject.SetActive(VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red);
        }
        foreach (var item in CoinObjs)
        {
            item.gameObject.SetActive(VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Coin);

        }
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Scales BG from zero to 1.1 over EnterTime and then back to 1 over EnterResTime.
        // HideMessAD runs only after both tweens finish.
        var bg = transform.Find("BG");
        bg.localScale = Vector3.zero;
        DOTween.Sequence().Append(bg.DOScale(new Vector3(1.1f, 1.1f, 1.1f), EnterTime)).Append(bg.DOScale(Vector3.one, EnterResTime)).AppendCallback(delegate ()
        {

            SpeedUpView.HideMessAD();
        });
    }
    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.InvestPanel);
    }
    /// <summary>
    /// 获取表格数据
    /// </summary>
    void GetData()
    {
        // The default table is always loaded first and is replaced by the coin table when the
        // version is Coin.
        var InvestList = Util.Singleton<ConfigDataManager>.Instance.LoadJson<Invest>("Invest");
        if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Coin)
        {
            //如果为金币版 - 读取金币投资表
            InvestList = Util.Singleton<ConfigDataManager>.Instance.LoadJson<Invest>("Version_Coin/Invest_Coin");
        }
        mDic_invest = new Dictionary<int, Invest>(InvestList.Count);
        foreach (Invest mInvest in InvestList)
        {
            mDic_invest.AddData(mInvest.ID, mInvest);
        }
    }

    /// <summary>
    /// 列表生成，数据初始化
    /// </summary>
    void PanelSetting()
    {
        // The first child of Content acts as the template. Row 0 reuses it, and every later row is
        // an Instantiate copy under the same parent.
        Transform mListItemTrans = transform.Find("BG/Scroll View/Viewport/Content").GetChild(0);
        int count = mDic_invest.Keys.Count;
        Transform mItemTrans;
        for (int i = 0; i < count; i++)
        {
            if (i == 0)
            {
                mItemTrans = mListItemTrans;
            }
            else
            {
                mItemTrans = Instantiate(mListItemTrans, mListItemTrans.parent);
            }
            // Row ids run from 1 to count. The table's IDs must be exactly 1..count for
            // mDic_invest[id] and Icons[id - 1] to resolve, and Icons and NameIcons need count
            // entries.
            var index = i + 1;
            ListItemSetting(mItemTrans, index);//设置列表子项
            /// 记录投资个数
            var startTime = PlayerPrefsExtension.GetPlayerPrefsString("MINVEST_" + index);
            if(!StringExtension.IsNullOrEmpty(startTime))
            {
                MaxInvests++;
            }
        }
        // With the default of 1 and k rows holding a start time, the loop reaches 1 + k and this
        // step leaves k. Reopening the panel therefore keeps slots added earlier. For example, 3
        // stored keys give 1 → 4 → 3, and with no keys the value stays 1.
        if(MaxInvests  > 1)
        {
            MaxInvests--;
        }

        var Close = transform.Find("BG/Scroll View/Close");
        Close.GetButton().onClick.AddListener(delegate ()
        {
            UIPanelManager.Instance.PopPanel();
        });

        RefreshItemInvestTimes();
    }
    /// <summary>
    /// 列表子项设置
    /// </summary>
    /// <param name="mtrans"></param>
    /// <param name="id"></param>
    private void ListItemSetting(Transform mtrans, int id)
    {
        var info = mDic_invest[id];
        mtrans.Find("Icon").GetImage().sprite = Icons[id - 1];
        mtrans.Find("Title").GetImage().sprite = NameIcons[id - 1];   // 要出项目名称
        // Mutinues is in minutes, so 30 becomes 1800 seconds.
        mtrans.Find("Time").GetText().text = TimeExtension.SecondTransfrom(info.Mutinues * 60);
        Sprite m_TypeSprite = null;
        // Type 1 uses IconType[0], and any other Type uses IconType[1].
        if (info.Type == 1)
        {
            m_TypeSprite = IconType[0];
        }
        else
        {
            m_TypeSprite = IconType[1];
        }
        mtrans.Find("Get/Icon").GetImage().sprite = m_TypeSprite;
        mtrans.Find("Get/Icon").GetImage().SetNativeSize();
        var Income = 0d; //收入

        //切换收益 公式计算
        switch (info.ID)
        {
            //蓝莓
            case 1:
                Income = LvInfo.Instance.GetInvestFruit();
                break;
            //小麦
            case 2:
                Income = LvInfo.Instance.GetInvestSmall();
                break;
            //橡树
            case 3:
                Income = LvInfo.Instance.GetInverstFootballTream();
                break;
            //手机红包
            case 4:
                Income = 50;
                break;
            case 5:
                Income = 300;
                break;
            case 6:
                Income = 100;
                break;
        }
        Debug.Log("显示收益:" + Income + ">" + GameView.Instance.GoldConversion(Income));
        mtrans.Find("Get/Money").GetText().text = GameView.Instance.GoldConversion(Income);
        var HaveButton = mtrans.Find("Button");
        var GetButton = mtrans.Find("GetButton");
        // Registered before CheckInvest, because RefreshItemInvestTime skips ids that are not yet
        // in mDic_InvestTime.
        mDic_InvestTime.AddData(id, mtrans.Find("InvestNumber").GetText());
        CheckInvest(mtrans, id);
        HaveButton.GetButton().onClick.AddListener(delegate ()
        {
            ActivateInvest(mtrans, id);
        }
        );
        var mVideoKey = AdKeyInfo.GetVideoADKey("Invest_video", "投资面板领取");
        var mInitKey = AdKeyInfo.GetInitADkey("InvestPanel_init", "投资面板领取");
        GetButton.GetButton().onClick.AddListener(delegate ()
        {
            // Any Type other than 1 or 2 does nothing on click. In each path, GetInvest books the
            // reward only when the callback reports isGot true.
            Debug.Log("领取收益:" + Income);

            //领取请求
            if (info.Type == 1)
            {
                // On the Red version a Type 1 reward goes through AddCoinPanel. On the Coin
                // version it goes through ConverCoin.UpdateCoins, like Type 2 but with a different
                // show type and description.
                if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red)
                {
                    //红包版 - 视频领取
                    AddCoinPanel.SettingPanel(Income, 2, PanelType.InvestPanel, mVideoKey, mInitKey, (isGot) =>
                    {
                        if (isGot)
                        {
                            GetInvest(mtrans, id);
                        }
                    });
                }
                else
                {
                    //金币版 - 点击领取
                    ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.RedPack, PanelType.WealPanel, new ConverCoin.ConverCoinInfo
                    {
                        Describe = "合成奖励",
                        Data = GameClock.GetGameTime.ToString(),
                        number = Income
                    }, mVideoKey, mInitKey, (isGot) =>
                    {
                        if (isGot)
                        {
                            GetInvest(mtrans, id);
                        }
                    }, false);
                }
            }
            else if (info.Type == 2)
            {
                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.Invest, PanelType.WealPanel, new ConverCoin.ConverCoinInfo
                {
                    Describe = "投资奖励",
                    Data = TimeExtension.GetToday(),
                    number = Income,
                    CountDescribe = "inve"
                }, mVideoKey, mInitKey, (isGot) =>
                {
                    if (isGot)
                    {
                        GetInvest(mtrans, id);
                    }
                }, false);
            }
        });
    }
    /// <summary>
    /// 检测投资状态
    /// </summary>
    /// <param name="mtrans"></param>
    /// <param name="id"></param>
    void CheckInvest(Transform mtrans, int id)
    {
        // Recomputes the row's state from the saved start time on every call, so it can be rerun
        // after any change. No key shows the invest button and the daily count. An elapsed time of
        // at least Mutinues minutes shows the collect button, and anything less shows the
        // countdown. For example, Mutinues 10 with a start 450 s ago gives 600 − 450 = 150 s left.
        var HaveButton = mtrans.Find("Button");
        var InvestingButton = mtrans.Find("Investing");
        var GetButton = mtrans.Find("GetButton");
        var info = mDic_invest[id];      //投资表信息
        var mKey = "MINVEST_" + id;   //投资存储的时间Key
        var timeStr = PlayerPrefsExtension.GetPlayerPrefsString(mKey);
        if (StringExtension.IsNullOrEmpty(timeStr))
        {
            //没投资
            HaveButton.ShowCanvasGroup();
            InvestingButton.HideCanvasGroup();
            GetButton.HideCanvasGroup();
            RefreshItemInvestTime(id, true);
        }
        else
        {
            var infoTime = info.Mutinues * 60;  // 投资需要计算的总时间
            // Elapsed time is measured with GameClock, the same clock ActivateInvest uses when it
            // writes the key.
            var CountTime = GameClock.GetGameTime - timeStr.StringToDateTime();
            var suplusTime = infoTime - CountTime.GetCountSeconds();
            if (suplusTime <= 0)
            {
                //投资回报
                HaveButton.HideCanvasGroup();
                InvestingButton.HideCanvasGroup();
                GetButton.ShowCanvasGroup();
                RefreshItemInvestTime(id, false);
            }
            else
            {
                //投资中
                HaveButton.HideCanvasGroup();
                InvestingButton.ShowCanvasGroup();
                GetButton.HideCanvasGroup();
                RefreshItemInvestTime(id, false);
                //刷新倒计时
                var mtext = InvestingButton.Find("CountTime").GetText();
                mtext.text = suplusTime.Second_TransFrom_Math();
                // Ticks every 1/SpeedUpInvest seconds, which is 1 s at the default of 1. Once the
                // remaining time has reached 0, the next tick stops this countdown and reruns
                // CheckInvest, which switches the row to the collect state.
                IDisposable countdown = null;
                countdown = Observable.Interval(TimeSpan.FromSeconds(1 / SpeedUpInvest)).Subscribe(_ =>
                {
                    if (suplusTime <= 0)
                    {
                        countdown.Dispose();
                        CheckInvest(mtrans, id);
                        return;
                    }
                    // Each tick recomputes the time from the stored start instead of counting
                    // down, so the display stays tied to GameClock even when ticks arrive late.
                    infoTime = info.Mutinues * 60;  // 投资需要计算的总时间
                     CountTime = GameClock.GetGameTime - timeStr.StringToDateTime();
                     suplusTime = infoTime - CountTime.GetCountSeconds();

                    mtext.text = suplusTime.Second_TransFrom_Math();
                }).AddTo(this);
            }
        }
    }
    /// <summary>
    /// 开始投资
    /// </summary>
    void ActivateInvest(Transform mtrans, int id)
    {
        // The daily limit for this id is checked first. At OneInvestMaxs starts, only a tip is
        // shown.
        if (mIdData.IsGetMaxInvest(id))
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView("今日该项目投资机会已用完");
            return;
        }


        Debug.Log("当前最大同时投资:" +MaxInvests);
        var isLimitInvest = false;
        var mCount = 0 ;
        // Counts rows that hold a start time, whether counting down or waiting to be collected.
        // With MaxInvests 1, the first stored key already hits the cap.
        foreach (var item in mDic_invest)
        {
            //遍历投资字段
            var TimeStr = PlayerPrefsExtension.GetPlayerPrefsString("MINVEST_" + item.Value.ID);
            if (!StringExtension.IsNullOrEmpty(TimeStr))
            {
                mCount++;
                //意为：是否能同时投资两个以上的项目不能
                if (mCount >= MaxInvests)
                {
                    isLimitInvest = true;
                    break;
                }
            }
        }

        if (isLimitInvest)
        {
            //当前只有1个名额，需解锁的话需要提示
            ContinueIverstPanel.OpenContinueInverst((isWatched) =>
            {
                if(isWatched)
                {
                    Debug.Log("继续投资:" + MaxInvests);
                    MaxInvests++;
                    ActivateInvest(mtrans, id);
                }
            });
        }
        else
        {
            // The key is written before CheckInvest so the row switches straight to the countdown.
            // UpdateInvest then raises and saves today's count for this id.
            PlayerPrefsExtension.SetPlayerPrefsString("MINVEST_" + id, GameClock.GetGameTime.ToString());
            CheckInvest(mtrans, id);
            ControlsBase<PopDialogControl>.Instance.popTipsView("投资成功,请稍后来领取收益");
            //更新状态信息
            mIdData.UpdateInvest(id);
        }

    }
    void GetInvest(Transform mtrans, int id)
    {
        // Deleting the key returns the row to the not-invested state. The cap drop and the redraw
        // wait 0.5 s, so a slot added through ContinueIverstPanel is given back once its
        // investment is collected.
        PlayerPrefsExtension.DelateKey("MINVEST_" + id);
        UserBaseInfoControl.Instance.m_UserInfo.TodayCompleteInest++;
        Observable.Timer(TimeSpan.FromSeconds(0.5f)).Subscribe(_ =>
        {
            MaxInvests--;
            if (MaxInvests < 1)
                MaxInvests = 1;
            CheckInvest(mtrans, id);
        }).AddTo(this);
    }
    void RefreshItemInvestTimes()
    {
        foreach (var item in mDic_InvestTime)
        {
            var investTimes = mIdData.GetInvestTime(item.Key);
            // Shows OneInvestMaxs minus today's count for each id. For example, 100 − 3 = 97.
            item.Value.text = string.Format("今日剩余投资次数:{0}", OneInvestMaxs- investTimes);
        }
    }

    private void RefreshItemInvestTime(int id, bool isShow)
    {
        if (!mDic_InvestTime.ContainsKey(id))
            return;
        var investTimes = mIdData.GetInvestTime(id);
        mDic_InvestTime[id].text = string.Format("今日剩余投资次数:{0}", OneInvestMaxs - investTimes);
        if (isShow)
        {
            mDic_InvestTime[id].transform.ShowCanvasGroup();
        }
        else
        {
            mDic_InvestTime[id].transform.HideCanvasGroup();
        }
    }
}

/// <summary>
/// One entry of the Invest JSON table. This panel reads ID for the sprites and income branch, Type
/// for the icon and reward flow, and Mutinues for the duration in minutes.
/// </summary>
[SerializeField]
public class Invest
{
    public int ID;//物品类型ID
    public int Type;
    public int RewardType;
    public string Name;//投资名
    public int Mutinues;
    public string Income;
}
