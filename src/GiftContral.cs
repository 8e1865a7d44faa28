/*
 * Manages gift boxes on the car park's parking spots and keeps them in PlayerPrefs. Init loads the
 * saved state and grants an offline reward based on the time since the last recorded drop. It then
 * finds the spots under the canvas, rebuilds whatever was saved on each spot, and starts a
 * one-second drop loop and a player-level listener. Queued boxes go to the first spot holding no
 * car, box or coin, and opening a box turns it into a car, a coin or a convert coin. Boxes and
 * coins stay saved by spot name until the car is placed or the coin is collected through a reward
 * panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;
using Util;
using Atom;

/// <summary>
/// Drops gift boxes onto free parking spots and saves what sits on each spot. Reward boxes in
/// mRewardGiftList are always placed before timed boxes in mWillGiftList.
/// </summary>
public class GiftContral : IGiftLogic
{
    private static GiftContral mInstance;
    /// <summary>
    /// Created lazily on first access; Init must still run before the saved state, the spots and
    /// the drop loop exist.
    /// </summary>
    public static GiftContral Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GiftContral();
            }
            return mInstance;
        }
    }
    /// <summary>
    /// Seconds between timed drops from mWillGiftList while DelayCreat is false.
    /// </summary>
    private int CreatGiftDisTime = 15;
    private int mWillCreatGiftNumber;
    /// <summary>
    /// Timed boxes waiting for a spot, saved with the rest of the state; InitData replaces this
    /// list with the loaded one or a new one.
    /// </summary>
    private List<GiftInfo> mWillGiftList = new List<GiftInfo>(30);
    /// <summary>
    /// Reward boxes, dropped one per second ahead of timed boxes.
    /// </summary>
    private List<GiftInfo> mRewardGiftList = new List<GiftInfo>(5);


    /// <summary>
    /// Seconds counted toward the next timed drop; reset to 0 when it reaches CreatGiftDisTime.
    /// </summary>
    private int CountTime;
    Transform mCarPark;
    List<Transform> mCarParkList;
    GameObject mGiftPrefab;
    /// <summary>
    /// Set when a timed drop found every spot taken; while set, AutoCreatGift retries each second
    /// instead of waiting out the interval.
    /// </summary>
    bool DelayCreat;
    /// <summary>
    /// Player level that unlocks the first reward set; later sets come every 6 levels after it.
    /// </summary>
    private int GiftOpenLv = 3;
    //******************************************************
    [Serializable]
    protected class GiftInfo
    {
        /// <summary>
        /// Name of the spot's transform, used as the dictionary key; unset for queued boxes, which
        /// have no spot yet.
        /// </summary>
        public string ParkName;
        public string ItemName;
        public double Number;
        /// <summary>
        /// True while the spot shows an unopened box, false once it holds a coin or convert coin.
        /// </summary>
        public bool IsBox;
    }
    /// <summary>
    /// What each spot holds, keyed by spot name; a spot without an entry has nothing saved.
    /// </summary>
    Dictionary<string, GiftInfo> mDic_GiftInfo;

    /// <summary>
    /// Each queued box is saved at once, so a restart keeps the timed queue.
    /// </summary>
    private void AddWillGift(GiftInfo info)
    {
        mWillGiftList.Add(info);
        Save();
    }

    /// <summary>
    /// Needs at least one non-empty queue, which AutoCreatGift checks before dropping; reward boxes
    /// come first, and each queue is served from its front.
    /// </summary>
    private GiftInfo GetWillGiftInfo()
    {
        GiftInfo info;
        if(mRewardGiftList.Count > 0)
        {
            info = mRewardGiftList[0];
            mRewardGiftList.Remove(info);
        }
        else
        {
            info = mWillGiftList[0];
            mWillGiftList.Remove(info);
        }
        return info;
    }

    public void Init()
    {
        InitData();

        //获取离线结束时间
        DateTime offlineTime = LastCreatGiftTime;

        // Example: a last drop two hours ago gives 7200 s, which is over 60 but not over 86400, so
        // ten car boxes are queued. With no saved time the getter returns now, giving about 0 s
        // and no reward.
        int offlineSecond = TimeExtension.GetCountSeconds(DateTime.Now - offlineTime);

        if (offlineSecond > 86400)
        {
            Reward_OffLine_24Hour();
        }
        else if(offlineSecond > 60)
        {
            Reward_OffLine_1Minute();
        }
        // Any assignment stores the current time, so the next start measures its offline span from
        // here.
        LastCreatGiftTime = new DateTime();

        Debug.Log("离线礼包多少个:" + mWillCreatGiftNumber);

        // Spots and the prefab are looked up only on the first Init.
        if (mCarParkList == null)
        {
            this.mCarPark = GameObject.Find("Canvas").transform.Find("GameView/GameView/CarPark");
            this.mCarParkList = new List<Transform>(this.mCarPark.childCount);
            for (int i = 0; i < this.mCarPark.childCount; i++)
            {
                this.mCarParkList.Add(this.mCarPark.GetChild(i));
            }

            this.mGiftPrefab = ResourcesLoad.Load<GameObject>("Prefab/Gift/Gift");
        }

        //先创建
        foreach (var pair in mDic_GiftInfo)
        {
            CreatItem(pair.Value);
        }

        AutoCreatGift();

        ListenerThreeLv();
    }
    /// <summary>
    /// Child names that mark a spot as occupied and also serve as ItemName values; Unity gives
    /// instantiated copies a (Clone) suffix, and the coin builders set these names explicitly.
    /// </summary>
    string CarStr = "Car(Clone)";
    string GiftStr = "Gift(Clone)";
    string CoinStr = "CoinPark(Clone)";
    string ConvertCoinStr = "ConvertCoinPard(Clone)";
    List<string> CheckStr = new List<string>(5);

    private void AutoCreatGift()
    {
        // Ticks every second. With 2 reward boxes and 3 timed boxes queued, the rewards drop at
        // seconds 1 and 2, and the first timed box drops 15 ticks later. If a timed drop finds no
        // spot, DelayCreat makes the following seconds retry until one is placed, after which the
        // 15-tick wait resumes.
        Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            if (mRewardGiftList.Count > 0)
            {
                CreatGift(callback =>
                {
                });
            }
            else if (mWillGiftList.Count > 0)
            {
                if (DelayCreat)
                {
                    CreatGift(callbcal =>
                    {
                        if (!callbcal)
                            DelayCreat = false;
                    });
                }
                else
                {
                    CountTime++;
                    if (CountTime >= CreatGiftDisTime)
                    {
                        CountTime = 0;
                        CreatGift(callback =>
                        {
                            if (callback)
                                DelayCreat = true;
                        });
                    }
                }

            }
        });

        // The interval's first tick comes one second later, so these names are in place before any
        // drop.
        CheckStr.Add(GiftStr);
        CheckStr.Add(CoinStr);
        CheckStr.Add(ConvertCoinStr);
    }

    private void CreatGift(Action<bool> callback)
    {
        // Stays true if the loop finds no free spot; callback(true) then means nothing was placed.
        bool allTaken = true;
        foreach (var park in this.mCarParkList)
        {
            // A spot is free only if it has no car child and none of the CheckStr children.
            bool isCheck = park.Find(CarStr) != null;
            if (!isCheck)
            {
                isCheck = CheckParkIsHaveObject(park);
                if (!isCheck)
                {
                    // Taken from a queue only once a free spot is found, so a full car park leaves
                    // both queues untouched.
                    var info = GetWillGiftInfo();
                    LastCreatGiftTime = new DateTime();
                    GameObject gift = GameObject.Instantiate(mGiftPrefab, new Vector3(0, 100, 0), Quaternion.identity, park);
                    // The zero-duration tweens put the box at y 1000 and x 0 at once; the 0.5 s
                    // tween then drops it to y 30.
                    gift.transform.DOLocalMoveY(1000, 0);
                    gift.transform.DOLocalMoveX(0, 0);
                    gift.transform.DOLocalMoveY(30, 0.5f);
                    gift.transform.GetImage().raycastTarget = true;

                    // Saved as an unopened box before the player opens it, so a restart restores
                    // the box on this spot.
                    AddGift(park.name, info.ItemName, info.Number, true);

                    // The action handed to Gift picks, by ItemName, what takes the box's place on
                    // the same spot.
                    gift.GetComponent<Gift>().SetDelete(() =>
                    {
                        if (info.ItemName == CarStr)
                            CreatCar(park);
                        else if (info.ItemName == CoinStr)
                            CreatCoin(park);
                        else if (info.ItemName == ConvertCoinStr)
                        {
                            // The Red version shows the convert coin; any other version pays ordinary
                            // coins instead.
                            if(VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red)
                            {
                                CreatConvertCoin(park);
                            }
                            else
                            {
                                CreatCoin(park);
                            }
                        }
                    });
                    allTaken = false;
                    break;
                }
            }
        }
        callback(allTaken);
    }

    #region 离线奖励
    /// <summary>
    /// Queues the level-3 set, which Reward_LvToThree grants at most once.
    /// </summary>
    public void Reward_OffLine_24Hour()
    {
        Reward_LvToThree();
        ControlsBase<PopDialogControl>.Instance.popTipsView("获取离线奖励");
    }

    public void Reward_OffLine_1Minute()
    {
        for (int i = 0; i < 10; i++)
        {
            AddWillGift(new GiftInfo() { ItemName = CarStr, Number = 1 });
        }
        ControlsBase<PopDialogControl>.Instance.popTipsView("获取离线奖励");
    }
    /// <summary>
    /// Adds to mRewardGiftList, which is not saved, so boxes still waiting there are gone after a
    /// restart.
    /// </summary>
    public void Reward_4_Car(int n = 4)
    {
        for (int i = 0; i < n; i++)
        {
            mRewardGiftList.Add(new GiftInfo() { ItemName = CarStr, Number = 1 });
        }
        ControlsBase<PopDialogControl>.Instance.popTipsView("获取"+n+"个惊喜礼盒");
    }

    public void Reward_n_Car(int n)
    {
        for (int i = 0; i < n; i++)
        {
            mRewardGiftList.Add(new GiftInfo() { ItemName = CarStr, Number = 1 });
        }
        ControlsBase<PopDialogControl>.Instance.popTipsView("获取" + n + "个惊喜礼盒");
    }
    #endregion
    //******************************************************
    //创建跑道上本来有的物体

    private void CreatItem(GiftInfo info)
    {
        //车要特殊处理
        if (info.IsBox) //创建礼包
        {
            // Restored boxes sit at y 20 on their saved spot without the drop animation; opening
            // one works as in CreatGift.
            Transform trans = this.mCarPark.transform.Find(info.ParkName);
            GameObject gift = GameObject.Instantiate(this.mGiftPrefab, trans, false);
            gift.transform.DOLocalMoveY(20, 0);
            gift.transform.GetImage().raycastTarget = true;
            gift.GetComponent<Gift>().SetDelete(() =>
            {
                if (info.ItemName == CoinStr)
                    CreatCoin(trans);
                else if (info.ItemName == ConvertCoinStr)
                {
                    if(VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red)
                    {
                        CreatConvertCoin(trans);
                    }
                    else
                    {
                        CreatCoin(trans);
                    }
                }
                else if (info.ItemName == CarStr)
                    CreatCar(trans);
            });
        }
        //开始恢复物体
        else
        {
            // Only coins and convert coins are rebuilt here; any other non-box name creates
            // nothing.
            Transform trans = this.mCarPark.transform.Find(info.ParkName);
            if (info.ItemName == CoinStr)
                CreatCoin(trans);
            else if (info.ItemName == ConvertCoinStr)
            {
                if(VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red)
                {
                    CreatConvertCoin(trans);
                }
                else
                {
                    CreatCoin(trans);
                }
            }
        }
    }

    //创建汽车   
    private void CreatCar(Transform mTrans, int carLv = 0)
    {
        int lv;
        // With carLv 0 the level is drawn at random from a third up to a half of the unlocked
        // level, with the upper bound excluded. Unlocked level 12 gives down 4 and up 6, so level
        // 4 or 5; unlocked level 3 gives down 1 and up 2 after the floors, so level 1.
        if (carLv == 0)
        {
            int down = 0;
            int up = 0;
            if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
            {
                down = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() / 3;
                up = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() / 2;
            }
            else
            {
                down = ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() / 3;
                up = ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() / 2;
            }
            
            if (down < 1) down = 1;
            if (up < 2) up = 2;
            lv = UnityEngine.Random.Range(down, up);
        }
        else lv = carLv;

        // Looks for the empty spot entry whose transform is this spot; nothing is created if that
        // spot already holds a car.
        foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)
        {
            if (item.Value.m_CarId == 0)
            {
                if (item.Value.transform == mTrans)
                {
                    int FirstIndex = 0;


                    // Picks the lowest car id from 1 to 15 not in use for the current theme; if
                    // all 15 are taken, FirstIndex stays 0.
                    for (int i = 1; i <= 15; i++)
                    {
                        if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
                        {
                            if (ControlsBase<CarControl>.Instance.m_dictCarObj.ContainsKey(i)) continue;
                            else
                            {
                                FirstIndex = i;
                                break;
                            }
                        }
                        else
                        {
                            if (!ControlsBase<CarControl>.Instance.m_dictBeachCarObj.ContainsKey(i))
                            {
                                FirstIndex = i;
                                break;
                            }
                        }
                        
                    }
                    if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
                    {
                        // Counts are indexed by level minus one, so a level 1 car counts at index
                        // 0.
                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetCarCount[lv - 1]++;
                    }
                    else
                    {
                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGetCarCount[lv - 1]++;
                    }
                    
                    GameObject Car = ViewBase<GameView>.Instance.CreatCar(new CarInfo()
                    {
                        Id = FirstIndex,
                        parkId = item.Key,
                        Lv = lv,
                        price = 0
                    }, item.Value.transform);
                    if(ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
                    {
                        ControlsBase<CarControl>.Instance.AddCar(FirstIndex, Car.GetComponent<Car>());
                    }
                    else
                    {
                        ControlsBase<CarControl>.Instance.AddBeachCar(FirstIndex, Car.GetComponent<Car>());
                    }

                    //车位上关联车ID
                    item.Value.m_CarId = FirstIndex; 
                    break;

                }
            }

        }

        //json数据中吧key删掉
        RemoveKey(mTrans.name);

        // Runs after the spot's gift entry is removed, whether or not a car was placed.
        SaveDataManager.Instance.SaveDate();
    }
    //创建钱币   
    private void CreatCoin(Transform mTrans, double number = 0)
    {
        GameObject mCoinObj = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Gift/Gift_Coin"), mTrans, false);
        mCoinObj.name = CoinStr;
        // The number argument is always replaced by the level's box coin amount, so saved and
        // restored coins take a fresh value.
        number = LvInfo.Instance.GetBoxCoin();
        mCoinObj.transform.Find("Text").GetText().text = ViewBase<GameView>.Instance.GoldConversion(number);
        // Turns the spot's entry into a non-box coin, so a restart rebuilds the coin rather than
        // the box.
        UpdateGiftDic(mTrans.name, CoinStr, number, false);
        mCoinObj.GetButton().onClick.AddListener(() =>
        {
            Debug.Log("点击金币");

            // Either panel reports through its callback; only a true result removes the saved
            // entry and the coin.
            if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Red)
            {
                string _key = AdKeyInfo.GetVideoADKey("Gift_coin_video", "礼盒金币");
                AddCoinPanel.SettingPanel(number, 2, PanelType.None, _key, null, callback =>
                {
                    if (callback)
                    {
                        RemoveKey(mTrans.name);
                        mCoinObj.transform.DestroyTrans();
                    }
                });

            }
            else
            {
                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.RedPack, PanelType.WealPanel,
                    new ConverCoin.ConverCoinInfo { Describe = "合成奖励", Data = DateTime.Now.ToString(), number = number }, (callback) =>
                {
                    if (callback)
                    {
                        RemoveKey(mTrans.name);
                        mCoinObj.transform.DestroyTrans();
                    }
                });
            }

            


        });
    }
    // 替换货币
    private void CreatConvertCoin(Transform mTrans, double number = 0)
    {
        GameObject item = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Gift/Gift_ConvertCoin"), mTrans, false);
        item.name = ConvertCoinStr;
        // Int Random.Range excludes the upper bound, so the amount is 25 to 34, drawn anew on
        // every build, restores included.
        int amount = UnityEngine.Random.Range(25, 35);
        item.transform.Find("Text").GetText().text = amount.ToString();

        UpdateGiftDic(mTrans.name, ConvertCoinStr, amount, false);
        item.GetButton().onClick.AddListener(() =>
        {
            ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Four, ConvertCoinGetPanel.ShowType.RedPack, PanelType.None,
                   new ConverCoin.ConverCoinInfo { Describe = "礼包奖励", number = amount, CountDescribe = "carup" },
                   AdKeyInfo.GetVideoADKey("Gift_coin_video", "汽车位钱币"), null, (callback) =>
                   {
                       if (callback)
                       {
                           RemoveKey(mTrans.name);
                           item.transform.DestroyTrans();
                       }
                   });

            
        });
    }


    /// <summary>
    /// The setter ignores its value and stores the current time as a string; the getter parses it
    /// back and returns now if nothing is stored.
    /// </summary>
    private DateTime LastCreatGiftTime
    {
        set
        {
            PlayerPrefsExtension.SetPlayerPrefsString("GAME_CREATGIFT", DateTime.Now.ToString());
        }
        get
        {
            string timeStr = PlayerPrefsExtension.GetPlayerPrefsString("GAME_CREATGIFT", DateTime.Now.ToString());
            return timeStr.StringToDateTime();
        }
    }

    /// <summary>
    /// True if the spot has a child named in CheckStr; Transform converts to false when Find
    /// returns nothing.
    /// </summary>
    public bool CheckParkIsHaveObject(Transform mtran)
    {
        bool isCheck = false;
        foreach (var name in this.CheckStr)
        {
            var found = mtran.Find(name);
            if (found)
            {
                isCheck = true;
                break;
            }
        }
        return isCheck;

    }

    #region 数据操作
    private void AddGift(string parkName, string itemName, double number, bool isbox)
    {
        GiftInfo info = new GiftInfo()
        {
            ParkName = parkName,
            ItemName = itemName,
            Number = number,
            IsBox = isbox
        };

        // Keyed by spot name, then the whole state is saved.
        mDic_GiftInfo.AddData(info.ParkName, info);
        Save();
    }

    private void UpdateGiftDic(string parkName, string itemName, double number, bool isBox)
    {
        // The spot must already have an entry, or the indexer throws KeyNotFoundException; entries
        // made by AddGift or loaded from the save meet this.
        GiftInfo info = mDic_GiftInfo[parkName];
        info.ItemName = itemName;
        // A zero or negative number keeps the stored amount.
        if (number > 0)
        {
            info.Number = number;
        }
        info.IsBox = isBox;
        Save();

    }

    private void RemoveKey(string key)
    {
        mDic_GiftInfo.Remove(key);
        Save();
    }
    #endregion

    #region 数据
    [System.Serializable]
    protected class GiftData
    {
        /// <summary>
        /// Each field holds its collection already serialized to a JSON string through a
        /// Serialization wrapper, since JsonUtility cannot write a Dictionary directly.
        /// </summary>
        public string mList;
        public string mDIc;
        public string mRewardLvList;
    }


    private void InitData()
    {
        string value = PlayerPrefsExtension.GetPlayerPrefsString("GAME_GIFTINFO", null);
        // With nothing saved, all three collections start empty.
        if (!value.IsNullOrEmpty())
        {
            GiftData _data = JsonUtility.FromJson<GiftData>(value);
            this.mDic_GiftInfo = JsonUtility.FromJson<Serialization<string, GiftInfo>>(_data.mDIc).ToDictionary();
            this.mWillGiftList = JsonUtility.FromJson<Serialization<GiftInfo>>(_data.mList).ToList();
            this.mGetRewardLv = JsonUtility.FromJson<Serialization<int>>(_data.mRewardLvList).ToList();
        }
        else
        {
            mDic_GiftInfo = new Dictionary<string, GiftInfo>();
            this.mWillGiftList = new List<GiftInfo>();
            this.mGetRewardLv = new List<int>(10);
        }
    }

    /// <summary>
    /// Rewrites the whole saved state on every change. mRewardGiftList is left out.
    /// </summary>
    private void Save()
    {
        string key = "GAME_GIFTINFO";
        string dicValue = JsonUtility.ToJson(new Serialization<string, GiftInfo>(mDic_GiftInfo));
        string listValue = JsonUtility.ToJson(new Serialization<GiftInfo>(mWillGiftList));
        string rewardLvValue = JsonUtility.ToJson(new Serialization<int>(mGetRewardLv));

        GiftData _data = new GiftData()
        {
            mList = listValue,
            mDIc = dicValue,
            mRewardLvList = rewardLvValue
        };

        string value = JsonUtility.ToJson(_data);
        PlayerPrefsExtension.SetPlayerPrefsString(key, value);
    }


    private List<int> mGetRewardLv;
    #endregion 


    //监听礼包达到3级开启
    private void ListenerThreeLv()
    {
        // After a one-second delay, listens to the player level: level 3 grants the first set, and
        // levels 9, 15, 21 and so on call Reward_AddSixLv.
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_=> 
        {
            Sender.PlayerLv.Subscribe(lv =>
            {
                if (lv == GiftOpenLv)
                    Reward_LvToThree();
                else if (lv > 0 && (lv - GiftOpenLv) % 6 == 0)
                {
                    Reward_AddSixLv();
                }
            });
        });
    }

    //创建下一级礼包
    public void Reward_LvToThree(bool sixLv = false)
    {
        // The level-3 marker makes this set a one-time grant; a six-level set (sixLv) has its own
        // marker, set by Reward_AddSixLv. The set is 3 car boxes, 6 coin boxes and 1 convert coin
        // box.
        if (!sixLv && mGetRewardLv.Contains(GiftOpenLv)) return;
        // The marker is recorded before queuing, and each AddWillGift below saves it along with
        // the box.
        if (!sixLv) mGetRewardLv.Add(GiftOpenLv);
        for (int i = 0; i < 3; i++)
        {
            AddWillGift(new GiftInfo() { ItemName = CarStr, Number = 1 });
        }
        for (int i = 0; i < 6; i++)
        {
            AddWillGift(new GiftInfo() { ItemName = CoinStr, Number = 10 });
        }

        for (int i =0; i < 1; i++)
        {
            // This amount is saved with the box, but CreatConvertCoin draws its own when the box
            // opens.
            AddWillGift(new GiftInfo() { ItemName = ConvertCoinStr, Number = UnityEngine.Random.Range(25, 35) });
        }
    }
    IDisposable mSixLv;
    //每增加6级创建一套
    public void Reward_AddSixLv()
    {
        // n counts six-level steps past GiftOpenLv, so level 15 gives n = 2 and level 9 gives 1.
        // Each level is recorded only once in mGetRewardLv. Only the latest subscription is kept.
        mSixLv?.Dispose();
        // The handler grants a set for levels 9, 15, 21 and so on; n > 0 skips level 3, which the
        // level-3 marker covers.
        mSixLv = Sender.PlayerLv.Where(lv => lv > 0).Subscribe(lv =>
        {
            if ((lv - GiftOpenLv) % 6 == 0)
            {
                int n = (lv - GiftOpenLv) / 6;
                if (n > 0 && !mGetRewardLv.Contains(lv))
                {
                    mGetRewardLv.Add(lv);
                    Reward_LvToThree(true);
                }
            }
        });
    }
}
