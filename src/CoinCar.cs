/*
 * Singleton that runs the cash-truck reward. Creating it checks the player level: at 4 or above
 * GameView.PigBonus runs at once, otherwise it runs when the level stream emits exactly 4.
 * GetReward handles each tap on the truck using today's tap count. Every eighth tap goes through a
 * video reward panel whose amount is picked by a luck roll kept in PlayerPrefs, while other taps
 * add gold straight away.
 */
using System;
using LVAttribute;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;

public class CoinCar
{
    private bool mGameStartIsCreat = true;
    private static CoinCar mInstace;
    private int runN;

    public static CoinCar Instance
    {
        get
        {
            if (mInstace == null)
            {
                mInstace = new CoinCar();
            }
            return mInstace;
        }
    }

    /// <summary>
    /// Set true by PigBonus.Start and false by PigBonus.OnDestroy through CoinCarIsRun.
    /// </summary>
    public ReactiveProperty<bool> mCoinCarIsRunning = new ReactiveProperty<bool>();

    public CoinCar()
    {
        ListenerLv();

    }

    public void Init()
    {
    }


    public void CoinCarIsRun(bool isRunning)
    {
        mCoinCarIsRunning.Value = isRunning;
    }

    private void ListenerLv()
    {

        if (ControlsBase<UserBaseInfoControl>.Instance.getLv() >= 4)
        {
            ViewBase<GameView>.Instance.PigBonus();

        }
        else
        {
            Sender.PlayerLv.Subscribe(lv =>
            {
                if (lv == 4)
                {
                    ViewBase<GameView>.Instance.PigBonus();
                }
            });
        }
    }





    
    public void ShowPigGuide(){
        // The guide goes under the UIPanelCavas object. Its skip button stays hidden and the close
        // listener is only added after one second, so early taps cannot close it.
        GameObject obj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefab/Guide/PigGuide"), GameObject.Find("UIPanelCavas").transform, false);

        Transform mSkip = obj.transform.Find("SkipBtn");
        mSkip.HideCanvasGroup();
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ => {
             mSkip.ShowCanvasGroup();
            obj.GetButton().onClick.AddListener(() =>
            {
                GameObject.Destroy(obj);
            });
        });
    }

    /// <summary>
    /// -1 means no stored roll. Because GetReward tests &gt; 0, a stored 0 is treated as absent and
    /// rolled again.
    /// </summary>
    int StoredLuckRate{
        get{
            return PlayerPrefs.GetInt("GAME_COINCAR_LAST", -1);
        }
        set{
            PlayerPrefs.SetInt("GAME_COINCAR_LAST", value);
        }
    }

    public void GetReward(Action<bool> AdSucc ,Action<bool> coinSucc)
    {
        int mClickTimes = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCoinCar;
        Debug.Log("今日点击运钞车次数:" + mClickTimes);
        // Counts 8, 16 and 24 take the special path, while 0 and other counts take the gold path.
        // The count only rises on success, so a failed video keeps it on a multiple of 8 and the
        // next tap retries here.
        if (mClickTimes > 0 && mClickTimes % 8 == 0)
        {
            // Range(0, 100) gives 0 to 99. A stored earlier roll overrides it, so retries keep the
            // same outcome.
            int LuckRate = UnityEngine.Random.Range(0, 100);
            if (StoredLuckRate > 0) {
                LuckRate = StoredLuckRate;
                Debug.Log("金猪概率保持..");
            } else {
                StoredLuckRate = LuckRate;
            }
            if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Coin) {
                // This is forced after storing, so the Coin version always takes the high branch
                // while PlayerPrefs keeps the random roll.
                LuckRate = 90;
            }
            string videoADKey = AdKeyInfo.GetVideoADKey("PigVideo", "金猪多倍视频");
            // Rolls 51 to 99 give the LvInfo cash-truck amount; 0 to 50 give a fixed 300 through
            // the share panel.
            if (LuckRate > 50)
            {
                double mCoinGet = LvInfo.Instance.GetCashTruckCountCoins();
                if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Normal) {
                    //广告
                    AddCoinPanel.SettingPanel(mCoinGet, 2, videoADKey, null, (bool callback) => {
                        //重置状态
                        if (callback) {
                    // Success counts the tap, reports true and clears the stored roll. Failure
                    // shows a tip and keeps the roll for the retry.
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCoinCar++;
                    AdSucc.Invoke(true);
                            StoredLuckRate = -1;
                        } else {
                            ControlsBase<PopDialogControl>.Instance.popTipsView("领取失败");
                            AdSucc.Invoke (false);
                        }
                    });
                    
                } else {
                    ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Video, ConvertCoinGetPanel.ShowType.Watch,PanelType.ConvertCoinColle,new ConverCoin.ConverCoinInfo {
                        Describe = "合成奖励",
                        Data = GameClock.GetGameTime.ToString(),
                        number = mCoinGet
                    },videoADKey,null,(bool callback) =>{
                            if (callback) {
                                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCoinCar++;
                                AdSucc.Invoke(true);
                                StoredLuckRate = -1;
                            } else {
                                ControlsBase<PopDialogControl>.Instance.popTipsView("领取失败");
                                AdSucc.Invoke (false);
                        }
                    });
                }
            }
            else
            {
                //汽车几率
                double mCoinGet = 300;
                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Video, ConvertCoinGetPanel.ShowType.Watch,PanelType.ShareConvertCoinCollect,new ConverCoin.ConverCoinInfo {
                    Describe = "运钞车奖励",
                    Data = GameClock.GetGameTime.ToString(),
                    number = mCoinGet,
                    CountDescribe = "gppack"
                },videoADKey,null,(bool callback) =>{
                    if (callback) {
                    ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCoinCar++;
                    AdSucc.Invoke(true);
                        StoredLuckRate = -1;
                    } else {
                        ControlsBase<PopDialogControl>.Instance.popTipsView("领取失败");
                        AdSucc.Invoke (false);
                        // Unlike the high branch, a failure here also clears the roll, so the next
                        // eighth-tap attempt rolls again.
                        StoredLuckRate = -1;
                    }
                });

            }
        }
        else
        {
            //金币流程
            double mGetCoins = LvInfo.Instance.Get_CashTruckCoin();
            Debug.Log("领取一次的金币:" + mGetCoins);
            // Ordinary taps never fail: gold is added, the count rises and coinSucc always gets
            // true.
            ControlsBase<UserBaseInfoControl>.Instance.addGold(mGetCoins);
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCoinCar++;
            coinSucc.Invoke(true);
        }
    }



}
