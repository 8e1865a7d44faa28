/*
 * Shows a level-reward box whose badge counts unclaimed level rewards, worked out as player level
 * minus the claimed-reward index. One second after Start, it refreshes each time the player-level
 * stream emits. A click either shows a tip when nothing is pending or opens the coin-reward panel
 * for the next level. The index moves forward only when that panel reports success.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class LvBox :MonoBehaviour {


    public Text mText;

    public Transform Show;

    // Use this for initialization
    void Start () {

        // Both subscriptions are tied to this object's lifetime through AddTo, so they end when it
        // is destroyed.
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_=> {
            Sender.PlayerLv.Subscribe(lv=> {
                RefreshView();
            }).AddTo(this);
        }).AddTo(this);

        UIExtension.GetButton(transform).onClick.AddListener(()=> {
            Click();
        });
    }

    private void Click()
    {
        var index = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetLvRewardIndex;

        // When the index equals the level, every reward has been claimed.
        if (index == ControlsBase<UserBaseInfoControl>.Instance.getLv())
        {
            /*未完成*/
            ControlsBase<PopDialogControl>.Instance.popTipsView("请先升级吧");
            return;
        }
        else
        {
            Debug.Log("领取等级奖励:"+index) ;
            /*完成*/
            var videoKey = AdKeyInfo.GetVideoADKey("LvBox_vide", "升级奖励宝箱");
            string initKey = null;
            // The second ad key is only requested at level 5 or above; below that, null is passed.
            if (ControlsBase<UserBaseInfoControl>.Instance.getLv() >= 5)
            {
                 initKey = AdKeyInfo.GetInitADkey("LvBox_Init", "升级奖励宝箱");
            }
            else
            {
                initKey = null;
            }
            ConverCoin.ConverCoinInfo info = new ConverCoin.ConverCoinInfo
            {
                Describe = "人物升级",
                Data = GameClock.GetGameTime.ToString(),
                number =  LvInfo.Instance.GetUpGradeCoin(index+1),
                CountDescribe = "levelbox",
                BoxLv = (index+1)
            };
            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.PeopleLv
                ,PanelType.None,info,
                videoKey,initKey, (bool callback) =>
            {
                // A false callback leaves the index unchanged, so the same reward can be tried
                // again.
                if (callback)
                {
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetLvRewardIndex++;
                    RefreshView();
                }
            }, false);
        }
    }


    void RefreshView()
    {
        var index = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetLvRewardIndex;
        // Example: at level 4 with index 1 the badge shows 3, and at 0 the box's canvas group is
        // hidden.
        var pendingCount = ControlsBase<UserBaseInfoControl>.Instance.getLv() - index;
        if (pendingCount==0)
        {
            Show.HideCanvasGroup();
        }
        else
        {
            Show.ShowCanvasGroup();
        }
       
        mText.text =pendingCount.ToString();
    }
 }
