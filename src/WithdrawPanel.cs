/*
 * Drives a cash withdrawal screen with amount items under Area, a withdraw button, a record button
 * and a close button. Start loads the amount list for the current withdraw mode and wires each
 * item so that selecting it sets the amount in yuan and its coupon cost. It also wires the
 * withdraw button to check the click rate, the balance and the amount before pushing a request
 * through WithdrawManager. RefreshCondition recomputes the button state and the unmet-condition
 * text from the ConditionBase objects in the scene. RefreshShowPanel locks out new-user amounts
 * already in the withdraw log, and both refreshes rerun after selections, withdrawals and
 * subscription updates.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提现界面
/// </summary>
public class WithdrawPanel : BasePanel
{
    /// <summary>
    /// 展示礼券数量
    /// </summary>
    public Text CoinShow;

    /// <summary>
    /// [RMB]提现用
    /// </summary>
    public Text ChangeText;

    /// <summary>
    /// Amount in yuan of the selected item; RefreshCondition passes it to each condition as the
    /// price, and the withdraw button pushes it.
    /// </summary>
    private float mCoverRMB;
    /// <summary>
    /// Coupon cost of the selection, set from the yuan amount times 10000 through CoverCoinNumber
    /// so that conditions refresh.
    /// </summary>
    private int mCoverCoinNumber;

    /// <summary>
    /// 提现按钮
    /// </summary>
    public Transform mConvort;

    /// <summary>
    /// 展示消耗礼券数量
    /// </summary>
    public Text Show_coin;

    /// <summary>
    /// [RMB]待领取赠送区域
    /// </summary>
    public Transform Area;

    /// <summary>
    /// 提现记录按钮
    /// </summary>
    public Transform WithdrawLogBtn;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Transform Close;

    /// <summary>
    /// 当前选中提现项
    /// </summary>
    private Transform mChangeItem;

    [Header("提现按钮图集")]
    public Sprite[] ConverCoinSprites;

    [Header("条件区域")]
    public Transform Tx_area;

    [Header("提现条件")]
    public Text Tx_text;

    [Header("提现条件内容")]
    public Transform[] Items;

    [Header("新人专享图集")]
    public Sprite[] NewPeopleIcons;

    public override void OnSume()
    {
        base.OnSume();
    }

    /// <summary>
    /// Leaving brings the guide back at step 0 when one exists, then destroys this panel rather
    /// than keeping it.
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();

        if (GuidePanel.Instance != null)
        {
            GuidePanel.Instance.ShowPanel();
            GuidePanel.Instance.ClickGuide(0);
        }

        UIPanelManager.Instance.DestroyPanel(PanelType.WithdrawPanel);
    }


    /// <summary>
    /// 要提现的金币数量
    /// </summary>
    private int CoverCoinNumber
    {
        get { return mCoverCoinNumber; }
        // Every assignment reruns RefreshCondition, so the cost text and the button state follow
        // the selection at once.
        set
        {
            mCoverCoinNumber = value;
            RefreshCondition();
        }
    }

    /// <summary>
    /// Amounts in yuan shown by the Area items, by child index; 8 is only the starting capacity.
    /// </summary>
    private List<float> mCoinList = new List<float>(8);
    /// <summary>
    /// Holds the first four amounts of mCoinList, the new-user amounts that allow one withdrawal
    /// each.
    /// </summary>
    private List<float> mTimeCoinlist = new List<float>();

    void Start()
    {
        WithdrawManager.Init();

        if (GuidePanel.Instance != null)
        {
            // The guide stays hidden while this panel is open; OnExit shows it again.
            GuidePanel.Instance.HidePanel();
        }

        //礼券变化
        Sender.ConverCoin.Subscribe(value =>
        {
            CoinShow.text = value.ToString();
            ChangeText.text = string.Format("约{0}元", value / 10000);
        }).AddTo(this);

        // The withdraw mode picks which amount list is shown, and mode Three is also the only mode
        // whose withdraw and record buttons do real work.
        if (VersionSwitch.Instance.GetWithdraw == VersionSwitch.Withdraw.Three)
        {
            foreach (float coin in GarnoDorInfo.Value_true)
            {
                mCoinList.Add(coin);
            }
        }
        else
        {
            foreach (float coin in GarnoDorInfo.Value_false)
            {
                mCoinList.Add(coin);
            }
        }

        for (int i = 0; i < mCoinList.Count; i++)
        {
            // Only indexes 0 to 3 are copied, so a list shorter than four gives fewer new-user
            // amounts.
            if (i < 4)
            {
                Debug.Log(">>>增加新人奖励" + mCoinList[i]);
                mTimeCoinlist.Add(mCoinList[i]);
            }
        }

        #region 提现区域多项切换

        //提现区域
        for (int i = 0; i < Area.childCount; i++)
        {
            // A copy of i for the listener: the for variable is shared across iterations, so
            // capturing i directly would make every item use its final value.
            int id = i;
            var item = Area.GetChild(i);
            // Indexes mCoinList by child index, so Area must have no more children than the list
            // has entries.
            item.transform.Find("Text").GetText().text = mCoinList[i] + "元";
            item.GetButton().onClick.AddListener(() =>
            {
                mChangeItem = item;
                //清空
                for (int j = 0; j < Area.childCount; j++)
                {
                    // Every item is reset to white before the new selection is marked red.
                    Area.GetChild(j).GetImage().color = Color.white;
                }

                Debug.Log("金额:" + mCoinList[id]);
                // mCoverRMB must be set before CoverCoinNumber, because that setter runs
                // RefreshCondition, which reads mCoverRMB as the price.
                mCoverRMB = mCoinList[id];
                item.GetImage().color = Color.red;
                // Cost in coupons: 0.5 yuan becomes 5000, and the cast drops any fraction.
                CoverCoinNumber = (int)(mCoinList[id] * 10000);
                item.transform.Find("Text").GetText().color = Color.white;

                for (int k = 0; k < Area.childCount; k++)
                {
                    if (Area.GetChild(k) != item)
                    {
                        // The selected item gets white text on red, and all others get red text on
                        // white.
                        Area.GetChild(k).transform.Find("Text").GetText().color = Color.red;
                    }
                }

                RefreshShowPanel();
            });
        }

        #endregion

        #region 提现按钮

        // A local flag captured by the withdraw listener, so it persists between clicks; it blocks
        // a second withdrawal within one second.
        bool isBanClick = false;
        //领取按钮
        mConvort.GetButton().onClick.AddListener(() =>
        {
            if (VersionSwitch.Instance.GetWithdraw == VersionSwitch.Withdraw.Three)
            {
                //操作间隔1秒
                if (isBanClick)
                {
                    PopDialogControl.Instance.popTipsView("操作过于频繁");
                    return;
                }

                // The balance is checked here again, even though RefreshCondition also disables
                // the button when coins run short.
                if (ConverCoin.Instace.GetCoin < CoverCoinNumber)
                {
                    PopDialogControl.Instance.popTipsView("钱币不足");
                    return;
                }

                isBanClick = true;
                Observable.Timer(TimeSpan.FromSeconds(1f)).Subscribe(_ => { isBanClick = false; }).AddTo(this);

                //压入提现指令
                {
                    float pushValue = mCoverRMB;

                    // Amounts of 20 yuan or more are never pushed; they get a quota-exhausted tip
                    // after one second.
                    if (pushValue >= 20)
                    {
                        Observable.Timer(TimeSpan.FromSeconds(1f))
                            .Subscribe(_ =>
                            {
                                PopDialogControl.Instance.popTipsView("今日提现额度已被领完,请明日再来");
                            });
                        return;
                    }

                    // The start time is read before the push and the end time inside its callback,
                    // and both go into the local log.
                    DateTime starttime = GameClock.GetGameTime;
                    WithdrawManager.PushWithdraw(pushValue, isPushed =>
                    {
                        // When the push fails, nothing is logged or deducted.
                        if (isPushed)
                        {
                            DateTime endtime = GameClock.GetGameTime;
                            //提现成功后;
                            //1.添加提现记录
                            WithdrawManager.AddDataToLocalLog(pushValue, starttime, endtime);
                            //2.扣除礼券
                            ConverCoin.Instace.UpdateCoins(new ConverCoin.ConverCoinInfo()
                            {
                                Describe = "现金兑换",
                                number = -CoverCoinNumber
                            });
                            // Rechecks the conditions against the reduced balance before the item
                            // list is refreshed.
                            RefreshCondition();
                            //3.刷新界面
                            RefreshShowPanel();
                            //4.弹窗
                            PopDialogControl.Instance.popTipsView("提现成功");
                            // The condition area is hidden after a success, even if
                            // RefreshCondition has just shown it.
                            Tx_area.HideCanvasGroup();
                        }
                    });
                }
            }
            else
            {
                // Outside mode Three, withdrawals are refused with a server-error tip after one
                // second.
                Observable.Timer(TimeSpan.FromSeconds(1f)).Subscribe(_ =>
                {
                    PopDialogControl.Instance.popTipsView("服务器异常,请稍后再试");
                });
            }

            // Reached only when no early return fired; this runs once the push call returns,
            // whether or not its callback has run yet.
            RefreshShowPanel();

            RefreshCondition();
        });

        #endregion


        #region 微信登录状态改变

        //微信登录状态改变
        WeChatContral.Instance.mWexinIsLogin.Subscribe(islogin =>
        {
            if (islogin)
            {
                // ConverCoinSprites needs at least two entries: index 1 is used when logged in and
                // index 0 when logged out.
                mConvort.SetTransfromImage(ConverCoinSprites[1]);
            }
            else
            {
                mConvort.SetTransfromImage(ConverCoinSprites[0]);
            }

            RefreshShowPanel();
        }).AddTo(this);

        #endregion

        #region 领取记录

        //领取记录
        WithdrawLogBtn.GetButton().onClick.AddListener(() =>
        {
            if (VersionSwitch.Instance.GetWithdraw == VersionSwitch.Withdraw.Three)
            {
                UIPanelManager.Instance.PushPanel(PanelType.PushLogPanel);
            }
            else
            {
                Observable.Timer(TimeSpan.FromSeconds(1f))
                    .Subscribe(_ =>
                    {
                        PopDialogControl.Instance.popTipsView("服务器异常,请稍后再试");
                    });
            }
        });

        #endregion


        #region 关闭界面

        Close.GetButton().onClick.AddListener(() => { UIPanelManager.Instance.PopPanel(); });

        #endregion

        //刷新展示面板
        RefreshShowPanel();

        //监听微信提现支付结果
        Sender.UpdateWechatData.Subscribe(value =>
        {
            // A true payment result replays the selected item's click, which reruns the selection
            // and both refreshes; for a claimed new-user item that click now only shows the
            // one-time tip.
            if (value == true && mChangeItem != null)
            {
                mChangeItem.GetButton().onClick.Invoke();
            }
        }).AddTo(this);
    }


    /// <summary>
    /// 刷新条件界面
    /// </summary>
    void RefreshCondition()
    {
        Show_coin.text = mCoverCoinNumber.ToString();
        // Collects every active ConditionBase in the scene on each call, so the checks depend on
        // whatever objects are loaded.
        var conditions = GameObject.FindObjectsOfType<ConditionBase>();
        bool isAllComplete = true;
        var price = mCoverRMB;
        List<string> noconditions = new List<string>(3);
        foreach (var condition in conditions)
        {
            if (!condition.IsComplete(price))
            {
                isAllComplete = false;
                noconditions.Add(condition.Condition);
            }
        }

        // Unmet conditions are joined with newlines; when all are met this stays null and Tx_text
        // is given null.
        string condiString = null;
        foreach (var noc in noconditions)
        {
            if (condiString == null)
            {
                condiString = noc;
            }
            else
            {
                condiString += "\n" + noc;
            }
        }

        Tx_text.text = condiString;

        // Three outcomes: enough coins with all conditions met enables the button and hides the
        // list; enough coins with unmet conditions disables it and shows the list; too few coins
        // disables it and hides the list. A balance of 4000 against a cost of 5000 takes the last
        // branch.
        if (mCoverCoinNumber <= ConverCoin.Instace.GetCoin)
        {
            if (isAllComplete)
            {
                mConvort.GetButton().interactable = true;
                Debug.LogError("激活按钮");
                Tx_area.HideCanvasGroup();
            }
            else
            {
                mConvort.GetButton().interactable = false;
                Debug.LogError("失活按钮");
                Tx_area.ShowCanvasGroup();
            }
        }
        else
        {
            mConvort.GetButton().interactable = false;
            Debug.LogError("失活按钮");
            Tx_area.HideCanvasGroup();
        }

        // A new-user amount already in the withdraw log disables the button, whatever the checks
        // above decided.
        if (mTimeCoinlist.Contains(price) && WithdrawManager.IsHaveWithdrawLog(price))
        {
            mConvort.GetButton().interactable = false;
            Debug.LogError("失活按钮");
        }
    }

    //刷新展示面板
    void RefreshShowPanel()
    {
        //提现区域
        for (int i = 0; i < Area.childCount; i++)
        {
            var item = Area.GetChild(i);
            item.transform.Find("Text").GetText().text = mCoinList[i] + "元";

            float coin = mCoinList[i];

            // Only new-user amounts already withdrawn are changed: the text turns grey, the item
            // shows the second new-user icon, and its click only shows the one-time tip.
            if (mTimeCoinlist.Contains(coin) && WithdrawManager.IsHaveWithdrawLog(coin))
            {
                item.GetImage().color = Color.white;
                item.transform.Find("Text").GetText().color = new Color(147f / 255, 147f / 255, 147f / 255);
                item.transform.Find("new").SetTransfromImage(NewPeopleIcons[1]);
                // Removing all listeners also drops the selection listener added in Start, so a
                // claimed item can no longer be selected.
                item.GetButton().onClick.RemoveAllListeners();
                item.GetButton().onClick.AddListener(() =>
                {
                    PopDialogControl.Instance.popTipsView("新人奖励只能领取一次");
                });
            }
        }
    }
}
