/*
 * Shows the four car-level milestone rewards (10, 20, 50, 90) as locked, claimable or claimed,
 * along with a level label, milestone markers and a fill bar. Start wires the close button, maps
 * each level to a child of BG/Show, wires the claim buttons and then calls Refresh. A claim opens
 * the coin-conversion flow with an ad key. On success it sets that level's reward flag to 1,
 * raises Sender.UnlockCarLvGetReward (which CheckCarUnlockLV listens to), saves, and refreshes.
 * Refresh reads the current unlock level and sets each row, the markers and the bar from it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Util;
public class MergeTargetPanel : BasePanel
{
    //奖励按钮（未激活，激活，领取完成）
    [Header("未激活等级图片")]
    public Sprite[] LvSprite1;
    //激活时按钮图片
    [Header("激活等级图片")]
    public Sprite[] LvSprite2;
    //领取状态
    public Sprite[] BtnStatues;
    //领取按钮
    public Sprite[] BtnsSprites;
    //退出按钮
    public Button CloseBtn;
    //列举各个位置
    Dictionary<int, Transform> mDic_lv_trans ;
    public Text Lv_Show;
    public override void OnEnter()
    {
        base.OnEnter();
        Transform BG = transform.Find("BG");
        // The panel starts at zero size, grows to ShowScale and then settles back to one.
        BG.localScale = Vector3.zero;
        DG.Tweening.Sequence mquence = DOTween.Sequence();
        mquence.Append(BG.DOScale(BasePanel.ShowScale, BasePanel.EnterTime)).Append(BG.DOScale(Vector3.one, BasePanel.EnterResTime));
    }
    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.MergeTargetPanel);
    }

    private void Start()
    {
        CloseBtn.onClick.AddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
        InitDic();
        SetButtons();
        Refresh();
    }
    private void InitDic()
    {
        Transform mTransShow = transform.Find("BG/Show");
        mDic_lv_trans = new Dictionary<int, Transform>(4);
        // The child order is reversed: child 0 holds level 90 and child 3 holds level 10.
        mDic_lv_trans.AddData(90, mTransShow.GetChild(0));
        mDic_lv_trans.AddData(50, mTransShow.GetChild(1));
        mDic_lv_trans.AddData(20, mTransShow.GetChild(2));
        mDic_lv_trans.AddData(10, mTransShow.GetChild(3));

    }
    private void SetButtons()
    {
        foreach (var item in mDic_lv_trans)
        {
            int rewardNumber = 0;
            // The level is copied to a local so the claim callback uses the value from this pass
            // of the loop.
            int mLv = item.Key;
            switch (item.Key)
            {
                case 10:
                    // Each milestone pays ten times the one before it: 1000, 10000, 100000 and
                    // 1000000.
                    rewardNumber = 1000;
                    break;
                case 20:
                    rewardNumber = 10000;
                    break;
                case 50:
                    rewardNumber = 100000;
                    break;
                case 90:
                    rewardNumber = 1000000;
                    break;
                default:
                    break;
            }
            // Listeners are added once, in Start. Refresh only changes sprites and raycast state,
            // so whether a row can be clicked depends on SetItem.
            item.Value.Find("Btn").GetButton().onClick.AddListener(() =>
            {
                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Two, ConvertCoinGetPanel.ShowType.RedPack, PanelType.WealPanel, new ConverCoin.ConverCoinInfo
                {
                    Describe = "合成奖励",
                    Data = GameClock.GetGameTime.ToString(),
                    number = rewardNumber,
                    CountDescribe = "seniorcar"
                    ,
                    BoxLv = item.Key
                }, AdKeyInfo.GetVideoADKey("FreeUpCar", "升级面板奖励"), null, (bool callback) =>
                 {
                     // Flags change only on a true result. A false result leaves the reward
                     // claimable and the view unchanged.
                     if (callback)
                     {
                         switch (mLv)
                         {
                             case 10:
                                 ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_10 = 1;
                                 Sender.UnlockCarLvGetReward.Value = true;
                                 break;
                             case 20:
                                 ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_20 = 1;
                                 Sender.UnlockCarLvGetReward.Value = true;
                                 break;
                             case 50:
                                 ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_50 = 1;
                                 Sender.UnlockCarLvGetReward.Value = true;
                                 break;
                             case 90:
                                 ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_90 = 1;
                                 Sender.UnlockCarLvGetReward.Value = true;
                                 break;
                             default:
                                 break;
                         }
                         // Saves before refreshing, so the claimed state persists even if the
                         // panel closes right away.
                         SaveDataManager.Instance.SaveDate();
                         Refresh();
                     }
                 }, false);
            });
        }
    }
    private void Refresh()
    {
        int mCurLv = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
        foreach (var item in mDic_lv_trans)
        {
            int mStatue = 0;  //0未激活 1激活 2领取
            // A level below a milestone keeps state 0, whatever its reward flag holds.
            if (mCurLv >= item.Key)
            {
                switch (item.Key)
                {
                    case 10:
                        mStatue = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_10 == 1 ? 2: 1;
                        break;
                    case 20:
                        mStatue = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_20 == 1 ? 2 : 1;
                        break;
                    case 50:
                        mStatue = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_50 == 1 ? 2 : 1;
                        break;
                    case 90:
                        mStatue = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_90 == 1 ? 2 : 1;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                mStatue = 0;
            }
            SetItem(item.Value, mStatue);
        }
        Lv_Show.text = string.Format("当前等级{0}级", mCurLv);
        ShowPoint();
        SliderContral();
    }
    private void SetItem(Transform mtrans, int statue)
    {
        Transform mBtnBG = mtrans.Find("Btn");
        mtrans.Find("Menban").HideCanvasGroup();
        switch (statue)
        {
            case 0:          //未激活
                mBtnBG.GetImage().enabled = true;
                // Turning off raycasts means the button's image no longer catches clicks, so a
                // locked reward cannot be claimed.
                mBtnBG.GetImage().raycastTarget = false;
                mBtnBG.GetImage().sprite = BtnsSprites[0];
                mBtnBG.Find("Image").GetImage().sprite = BtnStatues[0];
                mBtnBG.Find("Image").GetImage().SetNativeSize();
                break;
            case 1:          //已激活
                mBtnBG.GetImage().enabled = true;
                mBtnBG.GetImage().raycastTarget = true;
                mBtnBG.GetImage().sprite = BtnsSprites[1];
                mBtnBG.Find("Image").GetImage().sprite = BtnStatues[1];
                mBtnBG.Find("Image").GetImage().SetNativeSize();
                break;
            case 2:          //已领取
                // Hiding the button image and showing the Menban overlay marks the row as claimed.
                mBtnBG.GetImage().enabled = false;
                mBtnBG.Find("Image").GetImage().sprite = BtnStatues[2];
                mBtnBG.Find("Image").GetImage().SetNativeSize();
                mtrans.Find("Menban").ShowCanvasGroup();
                break;
            default:
                break;
        }
    }
    private void ShowPoint()
    {
        int mCurLv = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
        Transform mpoints = transform.Find("BG/Slider/Points");
        Transform mSpot = transform.Find("BG/Slider/Lv");
        // Each marker is lit when its threshold is reached. Child order matches BG/Show, with
        // level 90 first.
        mpoints.GetChild(0).GetImage().enabled = mCurLv >= 90;
        mpoints.GetChild(1).GetImage().enabled = mCurLv >= 50;
        mpoints.GetChild(2).GetImage().enabled = mCurLv >= 20;
        mpoints.GetChild(3).GetImage().enabled = mCurLv >= 10;
        for (int i = 0; i < mpoints.childCount; i++)
        {
            if (mpoints.GetChild(i).GetImage().enabled)
            {
                // 3 - i maps child i to a sprite index. For example, child 0 (level 90) uses
                // sprite 3, and child 3 (level 10) uses sprite 0.
                mSpot.GetChild(i).GetImage().sprite = LvSprite2[3 - i];
            }
            else
            {
                mSpot.GetChild(i).GetImage().sprite = LvSprite1[3 - i];
            }
        }
    }
    private void SliderContral()
    {
        // The bar is split into three equal thirds covering 10–20, 20–50 and 50–90.
        Image mSilder_Show = transform.Find("BG/Slider/fill").GetImage();
        int mCurLv = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
        if (mCurLv < 10)
        {
            mSilder_Show.fillAmount = 0;
            return;
        }
        float offset = 0;
        float basePoint = 0;
        if (mCurLv >= 90)
        {
            mSilder_Show.fillAmount = 1;
            return;
        }
        else if (mCurLv >= 50)
        {
            // For example, level 70 gives (70 − 50) / 40 = 0.5, which becomes 0.5 / 3 + 2/3 ≈
            // 0.833 below.
            offset = (mCurLv - 50) / 40f;
            basePoint = 2f / 3f;
        }
        else if (mCurLv >= 20)
        {
            // For example, level 35 gives (35 − 20) / 30 = 0.5, which becomes 0.5 / 3 + 1/3 = 0.5
            // below.
            offset = (mCurLv - 20) / 30f;
            basePoint = 1 / 3f;
        }
        else
        {
            offset = (mCurLv - 10) / 10f;
            basePoint = 0;
        }
        // Scales the progress within a segment down to one third of the bar before it is added to
        // that segment's start.
        offset = offset * (1 / 3f);
        mSilder_Show.fillAmount = basePoint + offset;
    }
}
