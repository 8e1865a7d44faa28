/*
 * Runs a welfare panel with two reward tracks, a seven-day sign-in row and an online-time row, and
 * both pay out through ConverCoin.Instace.UpdateCoins. Start builds the sign-in items from
 * SignInSystem, then the online points from OnLineFCT, then calls SetBtn. SetBtn finds today's
 * item by the "Today" text and the overlay state that SignInItem has just set, so it must run
 * after the items are built. A one-second UniRx interval keeps calling UpateCountTime, which
 * unlocks the online claim button once a target time is reached and then redraws the slider.
 * Sign-in progress is stored under PlayerPrefs keys by SignInSystem, and online progress is saved
 * through OnLineFCT.SaveData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

/// <summary>
/// 福利面板
/// </summary>
public class WealPanel : BasePanel
{
    public Button CloseBtn;
    
    /// <summary>
    /// 签到信息
    /// </summary>
    private SignInSystem.SignInInfo mSignInInfo;
    /// <summary>
    /// 签到系统
    /// </summary>
    private SignInSystem system;

    /// <summary>
    /// Effect object taken from EffectManager and reparented onto today's sign-in item; it is
    /// hidden again in OnPause.
    /// </summary>
    private GameObject TodayEffect;

    public Button GetBtn;//领取签到按钮
    /// <summary>
    /// Element 0 is shown while today is not yet signed and element 1 once it is.
    /// </summary>
    public Sprite[] GetBtnSprites;
    /// <summary>
    /// Only element 1 is used, applied to today's item when it is one of the first six.
    /// </summary>
    public Sprite[] TodayBtnSprite;
    private Transform GetBtnEffect;

    private OnLineFCT mOnLine;
    /// <summary>
    /// Target times in seconds of the online rewards not yet claimed today, kept in mOnLine.mDic
    /// order; it is static and rebuilt on each CheckIsCouldAchieve, and each successful claim
    /// removes its entry.
    /// </summary>
    public static List<int> mTimePointList;
    private Text mCountTimeText;
    private Transform mAchieveBtn;
    /// <summary>
    /// First entry of mTimePointList that the run time has reached, or 0 when none has; the claim
    /// listener reads it to find which reward to pay.
    /// </summary>
    private int reachedTimePoint;
    private Image mSpliderImage;
    /// <summary>
    /// Set once the claim button has been unlocked, so the per-second tick does not rewire the
    /// button again; cleared only after a successful claim.
    /// </summary>
    private bool mIsActiveButton = false;
    private GameObject OnLineBtnEffect;
    private Transform mPoints2;
    /// <summary>
    /// All online target times in seconds, built lazily on the first UpdateSlider call.
    /// </summary>
    private List<int> mSliderlist;
    public Sprite[] Sprites_minute;
    public Sprite[] Sprites_isGet;
    void Start()
    {
        // Order matters: SetBtn reads text and overlay state written by ShowStepSignIn.
        ShowStepSignIn();
        ReckonTimeShow();
        SetBtn();

        CloseBtn.onClick.AddListener(() => {
            UIPanelManager.Instance.PopPanel();

        });
        
    }
    public override void OnEnter()
    {
        base.OnEnter();
        var mask = transform.Find("BG");
        mask.localScale = Vector3.zero;
        Sequence s = DOTween.Sequence();
        // The BG mask scales up from zero to ShowScale, then settles to normal size.
        s.Append(mask.DOScale(ShowScale, EnterTime)).Append(mask.DOScale(Vector3.one, EnterResTime));

    }
    public override void OnPause()
    {
        base.OnPause();
        if (TodayEffect != null)
        {
            TodayEffect.SetActive(false);
        }
        // Both button effects are shared objects from EffectManager, so they are switched off
        // while another panel covers this one.
        CloseEffect();
    }
    public override void OnSume()
    {
        base.OnSume();
        SetBtn();
        // OnPause hid the online effect, so it is shown again only if its claim button is
        // currently visible.
        isShowOnlineBtnEffect();

    }

    public override void OnExit()
    {
        base.OnExit();
        UIPanelManager.Instance.DestroyPanel(PanelType.WealPanel);
    }

    #region 签到系统

    /// <summary>
    /// 显示签到
    /// </summary>
    private  void ShowStepSignIn()
    {
        // The constructor loads the sign-in config straight away, so mDic_SignIn is ready on the
        // next line.
        system = new SignInSystem();
        Dictionary<int, SignInSystem.SignInData> temSignInLog = system.mDic_SignIn;
        mSignInInfo = system.GetTodaySignIn();
        Debug.Log("签到信息:"+mSignInInfo.Index+"_"+ mSignInInfo.HadSignIn);
        var ItemTran = transform.Find("BG/SignIn/Six");
        int index = 0;
        // Entries are placed by enumeration position, not by ID: the first six fill the children
        // of "Six" in order, and every entry from the seventh on is set up on the single "seven"
        // item.
        foreach (var kv in temSignInLog)
        {
            index++;
            if (index < 7)
            {
                var mtran = ItemTran.GetChild(index - 1);
                SignInItem(mtran, kv.Value);
            }
            else
            {
                var mtran = transform.Find("BG/SignIn/seven");
                SignInItem(mtran, kv.Value);

            }
        }

    }
    /// <summary>
    /// Chooses one of three states by comparing the item ID with today's Index; for example, with
    /// Index 3, IDs 1 and 2 show as signed, ID 3 shows "Today", and IDs 4 to 7 show their day
    /// number with the button disabled.
    /// </summary>
    void SignInItem(Transform mtran, SignInSystem.SignInData info)
    {
        // The overlay is hidden first so that each state below starts from the same base.
        mtran.Find("had").HideCanvasGroup();
        if (mSignInInfo.Index > info.ID)//该项签到已完成
        {
            mtran.GetText("index").text = "已签到";
            mtran.Find("had").ShowCanvasGroup();
            mtran.GetButton().enabled = false;

        }
        else if (mSignInInfo.Index == info.ID)//该项为今日
        {
            mtran.GetText("index").text = "Today";
            if (mSignInInfo.HadSignIn)
            {
                mtran.Find("had").ShowCanvasGroup();

            }

        }
        else
        {
            mtran.GetText("index").text = string.Format("第{0}天", info.ID);

            // Future days are disabled, so only today's item, or one that was never disabled, can
            // fire the listener below.
            mtran.GetButton().enabled = false;
        }


        mtran.GetText("number").text = info.RewardNumber;
        // The listener checks the state again when clicked, so it does nothing for other days or
        // once today is signed; only RewadType 2 leads to a payout here.
        mtran.GetButton().onClick.AddListener(() =>
        {
            if (mSignInInfo.Index != info.ID)
            {
                return;
            }
            if (mSignInInfo.HadSignIn)
            {
                Debug.Log("今天已经签到");
                return;
            }
            if (info.RewadType == 2)//红包
            {
                ConverCoin.ConverCoinInfo conInfo = new ConverCoin.ConverCoinInfo { 
                    Describe="签到奖励",
                    Data= GameClock.GetGameTime.ToString(),
                    number= TryParseExtension.TryParseDouble(info.RewardNumber),
                    CountDescribe= "signpack"
                };
                string mVideoKey = AdKeyInfo.GetVideoADKey("Sign_video", "签到奖励");
                // Stays null below level 5, so the high-multiplier initial offer is not passed on.
                string mInitKey = null;
                
                if (ControlsBase<UserBaseInfoControl>.Instance.getLv()>=5)//等级达到5才有初始高倍红包
                {
                    mInitKey = AdKeyInfo.GetInitADkey("Sign_init", "签到奖励");
                }
                    
                // Progress is saved only when the callback reports success; a failed or cancelled
                // payout leaves today unsigned and clickable.
                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Five, ConvertCoinGetPanel.ShowType.RedPack, PanelType.WealPanel, conInfo, 300, mVideoKey, mInitKey, (conver) =>
                {
                    if (conver)
                    {
                        system.SaveSignInData();
                        mtran.Find("had").ShowCanvasGroup();
                        mSignInInfo.HadSignIn = true;
                        // Refreshes the claim button and the effects now that today's overlay is
                        // showing.
                        SetBtn();

                        // Finishing day 7 resets the user's SignInDays counter and clears
                        // FuliCheck.SignInTime_7.
                        if (mSignInInfo.Index == 7)
                        {
                            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.SignInDays = 1;
                            FuliCheck.SignInTime_7 = "";
                        }
                    }
                }, false);
            }
        });

    }

    /// <summary>
    /// Rebuilds the big claim button from the item states, so it must run after SignInItem has set
    /// them. The old listener is removed first so that repeated calls from OnSume and the sign-in
    /// callback do not stack handlers.
    /// </summary>
    void SetBtn()
    {
        //--领取按钮--//
        GetBtn.onClick.RemoveAllListeners();
        var btns = GetBtn.transform.parent.Find("Six").GetComponentsInChildren<Button>();
        var hadsign = false;
        Button TodayBtn = null;
        foreach (var item in btns)
        {
            // Today is found only through the "Today" text that SignInItem writes.
            if (item.transform.Find("index").GetText().text == "Today")//该项为今日
            {
                hadsign = item.transform.Find("had").IsShowCanvasGroup();
                TodayBtn = item;
                GetBtn.transform.Find("Image").GetImage().sprite = hadsign ? Sprites_isGet[1] : Sprites_isGet[0];
                GetBtn.transform.Find("Image").GetImage().SetNativeSize();
                break;
            }
        }
        var isSeventh = false;
        // The "seven" item is checked when no signed today was found among the first six. If today
        // was one of those six and still unsigned, this text check simply fails and leaves the
        // earlier values unchanged.
        if (!hadsign)
        {
            var sevenBtn = GetBtn.transform.parent.Find("seven").GetButton();
            if (sevenBtn.transform.Find("index").GetText().text == "Today")//该项为今日
            {
                hadsign = sevenBtn.transform.Find("had").IsShowCanvasGroup();
                GetBtn.transform.Find("Image").GetImage().sprite = hadsign ? Sprites_isGet[1] : Sprites_isGet[0];
                GetBtn.transform.Find("Image").GetImage().SetNativeSize();
                TodayBtn = sevenBtn;
                isSeventh = true;
            }
        }

        Image mBtnIamge = GetBtn.transform.GetImage();
        mBtnIamge.sprite = hadsign ? GetBtnSprites[1] : GetBtnSprites[0];
        if (!hadsign)
        {
            // The effect is borrowed from EffectManager and reparented only on first use; after
            // that it is just toggled.
            if (GetBtnEffect == null)
            {
                GetBtnEffect = EffectManager.Instance.WealPanel_btnEffect.transform;
                GetBtnEffect.SetParent(GetBtn.transform);
                GetBtnEffect.localPosition = Vector3.zero;
                GetBtnEffect.localScale = Vector3.one;
            }
            else
            {
                GetBtnEffect.gameObject.SetActive(true);
            }
        }
        else
        {
            if (GetBtnEffect != null)
            {
                GetBtnEffect.gameObject.SetActive(false);
            }
        }
        mBtnIamge.SetNativeSize();
        //--展示特效--//
        if (!hadsign&& TodayBtn != null)
        {
            // The effect variant (seventh-day or normal) is chosen only the first time and then
            // reused on later calls.
            if (TodayEffect == null)
            {
                if (isSeventh)
                {
                    TodayEffect = EffectManager.Instance.WealPanel_SevenEffect;
                }
                else
                {
                    TodayEffect = EffectManager.Instance.WealPanel_Effect;
                }

                TodayEffect.transform.SetParent(TodayBtn.transform);
                TodayEffect.transform.localScale = Vector3.one;
                TodayEffect.transform.localPosition = Vector3.zero;
                TodayEffect.SetActive(true);
            }
            else
            {
                TodayEffect.SetActive(true);
            }
            if (!isSeventh)
            {
                TodayBtn.transform.SetTransfromImage(TodayBtnSprite[1]);
            }
        }
        else
        {
            if (TodayEffect != null)
            {
                TodayEffect.SetActive(false);
            }
        }
        //--更改领取按钮监听函数--//
        GetBtn.onClick.AddListener(() =>
        {
            if (TodayBtn != null)
            {
                TodayBtn.onClick.Invoke();
            }
        });
    }
    
    


    #endregion

    /// <summary>
    /// 每次显示 结束关闭动画
    /// </summary>
    void CloseEffect()
    {
        if (GetBtnEffect != null)
        {
            GetBtnEffect.gameObject.SetActive(false);
        }
        if (OnLineBtnEffect != null)
        {
            OnLineBtnEffect.gameObject.SetActive(false);
        }
    }
    #region 在线奖励
    /// <summary>
    /// 统计时间
    /// </summary>
    private void ReckonTimeShow()
    {
        // CheckIsCouldAchieve reads mOnLine.mDic, so the OnLineFCT must exist first; RefreshOnLine
        // then colours the points from the slider fill it produced.
        mOnLine = new OnLineFCT();
        CheckIsCouldAchieve();
        RefreshOnLine();
    }
    /// <summary>
    /// 检查是否可以开启时间
    /// </summary>
    void CheckIsCouldAchieve()
    {
        mCountTimeText = transform.Find("BG/OnLine/CountTime/time").GetText();
        mAchieveBtn = transform.Find("BG/OnLine/Button");
        mSpliderImage = transform.Find("BG/OnLine/BG/slider").GetImage();
        // Holds only unclaimed rewards (TodayAchieve == 0), converted from minutes to seconds; for
        // example, a TargetTime of 5 becomes 300.
        mTimePointList = new List<int>(4);
        foreach (var kv in mOnLine.mDic)
        {
            if (kv.Value.TodayAchieve == 0)
            {
                int time = kv.Value.TargetTime * 60;
                mTimePointList.Add(time);
            }
        }
        // UpateCountTime fills the slider before RefreshPoints reads its fill amount.
        UpateCountTime();
        RefreshPoints();
        // AddTo(this) disposes the one-second timer when this component is destroyed.
        Observable.Interval(System.TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {            
            UpateCountTime();            
        }).AddTo(this);
    }
    /// <summary>
    /// 更新倒计时
    /// </summary>
    void UpateCountTime()
    {
        
        // An empty list means every reward has been claimed today: the text shows "已完成" and the
        // claim button stays hidden.
        if (mTimePointList != null && mTimePointList.Count == 0)
        {            
            mCountTimeText.transform.parent.ShowCanvasGroup();            
            mAchieveBtn.HideCanvasGroup();
            if (OnLineBtnEffect != null)
                OnLineBtnEffect.SetActive(false);
            mCountTimeText.text = "已完成";
            return;
        }
        var temDic = mOnLine.mDic;
        int runTime = ReckonTime.GetRunTime;
        reachedTimePoint = 0;
        // Picks the first entry in list order that the run time has reached, comparing in seconds.
        foreach (var item in mTimePointList)
        {
            if (item <= runTime)
            {
                reachedTimePoint = item;                
                break;
            }
        }
        if (OnLineBtnEffect == null)
        {
            OnLineBtnEffect = EffectManager.Instance.WealPanel_btnEffect;
            OnLineBtnEffect.transform.SetParent(mAchieveBtn);
            OnLineBtnEffect.transform.localPosition = Vector3.zero;
            OnLineBtnEffect.transform.localScale = Vector3.one;
        }
        // While a reward is claimable, the guard below returns early on every later tick, which
        // also skips UpdateSlider until the claim succeeds.
        if (reachedTimePoint > 0)
        {

            //可以领取
            if (mIsActiveButton)
            {
                return;
            }
            mIsActiveButton = true;
            mCountTimeText.transform.parent.HideCanvasGroup();            
            mAchieveBtn.ShowCanvasGroup();
            if (!OnLineBtnEffect.activeSelf)
                OnLineBtnEffect.SetActive(true);
            Transform tran = transform.Find("BG/OnLine/BG/Points");
            //可领取的序号
            int mPointIndex = 4 - mTimePointList.Count;
            tran.GetChild(mPointIndex).Find("Image (1)").GetImage().sprite = Sprites_isGet[0];
            tran.GetChild(mPointIndex).Find("Image (1)").GetImage().SetNativeSize();
            mAchieveBtn.GetButton().onClick.RemoveAllListeners();
            mAchieveBtn.GetButton().onClick.AddListener(() =>
            {

                // Finds the dictionary key of the unclaimed reward whose seconds value equals
                // reachedTimePoint.
                int index = 0;
                foreach (var item in temDic)
                {
                    if (item.Value.TodayAchieve == 0)
                    {
                        if (item.Value.TargetTime * 60 == reachedTimePoint)
                        {
                            index = item.Key;
                            break;
                        }
                    }
                }
                OnLineFCT.OnLineData onIndexData = temDic[index];
                ConverCoin.ConverCoinInfo conInfo = new ConverCoin.ConverCoinInfo
                {
                    Describe = "在线奖励",
                    Data = TimeExtension.GetToday(),
                    number = onIndexData.RewardNumber,
                    CountDescribe="line"
                };
                string mVideoKey = AdKeyInfo.GetVideoADKey("OnLine","福利面板在线奖励");
                string mInitKey = AdKeyInfo.GetInitADkey("OnLine", "福利面板在线奖励");
                // With all four rewards still unclaimed, no initial-offer key is passed for this
                // first claim.
                if (mTimePointList.Count == 4)
                {
                    mInitKey = null;
                }
                ConverCoin.Instace.UpdateCoins(ConvertCoinGetPanel.ButtonType.Five, ConvertCoinGetPanel.ShowType.OnLine, PanelType.WealPanel, conInfo, 300, mVideoKey, mInitKey, (conver) =>
                {
                    if (conver)
                    {
                        // Cleared so that the next tick can unlock the button again for the next
                        // reached target.
                        mIsActiveButton = false;
                        temDic[index].TodayAchieve = 1;

                        mOnLine.SaveData();
                        // Removing the paid time before UpateCountTime lets that call move on to
                        // the next target, or show "已完成" when none are left.
                        mTimePointList.Remove(reachedTimePoint);
                        UpateCountTime();
                        RefreshPoints();
                        RefreshOnLine();
                    }
                    else
                    {
                        Debug.Log("领取失败");
                        // A failed payout keeps the reward unclaimed and shows the button effect
                        // again.
                        OnLineBtnEffect.SetActive(true);
                    }
                }, false);

                
            });
        }
        else
        {            
            mCountTimeText.transform.parent.ShowCanvasGroup();            
            mAchieveBtn.HideCanvasGroup();
            // Counts down to the first remaining target; for example, a target of 600 with a run
            // time of 420 shows 180 seconds followed by "可领取".
            mCountTimeText.text = TimeExtension.Second_TransFrom_Math(mTimePointList[0]- runTime) + "可领取";
            if (OnLineBtnEffect.activeSelf)
                OnLineBtnEffect.SetActive(false);
        }
        UpdateSlider();
    }
    /// <summary>
    /// 显示时再次判断特效
    /// </summary>
    void isShowOnlineBtnEffect()
    {
        if (OnLineBtnEffect == null)
        {
            return;
        }
        // The effect's parent is the online claim button, so the effect follows that button's
        // visibility.
        if (OnLineBtnEffect.transform.parent.IsShowCanvasGroup())
        {
            OnLineBtnEffect.SetActive(true);
        }
        else
        {
            OnLineBtnEffect.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新点
    /// </summary>
    private void RefreshPoints()
    {
        if (mPoints2 == null)
        {
            mPoints2 = transform.Find("BG/OnLine/BG/Points2");
        }
        
        int index = GetLightPoint();
        
        for (int i = 0; i < mPoints2.childCount; i++)
        {
            if (i<index)
            {
                mPoints2.GetChild(i).ShowCanvasGroup();
            }
            else
            {
                mPoints2.GetChild(i).HideCanvasGroup();
            }
        }

    }

    /// <summary>
    /// 亮点数
    /// </summary>
    /// <returns></returns>
    private int GetLightPoint()
    {
        int light = 0;
        var image = transform.Find("BG/OnLine/BG/slider").GetImage();
        float per = image.fillAmount;
        if (per == 0)
        {
            light = 0;
            
        }
        else if (per == 1)
        {

            light = 4;
        }
        else if (per > 2.0f / 3.0f)
        {
            light = 3;
        }
        else if (per > 1.0f / 3.0f)
        {
            light = 2;
        }
        else
        {
            light = 1;
        }
        return light;
    }

    /// <summary>
    /// 刷新滑动条
    /// </summary>
    void UpdateSlider()
    {
        if (mSliderlist == null)
        {
            mSliderlist = new List<int>(4);
            foreach (var kv in mOnLine.mDic)
            {
                mSliderlist.Add(kv.Value.TargetTime * 60);//换算成s
            }
        }
        int runTime = ReckonTime.GetRunTime;
        // Full once play time has reached the last target.
        float IndexFillAmount = 1;
        for (int i = 0; i < mSliderlist.Count; i++)
        {
            if (mSliderlist[i] > runTime)
            {
                if (i == 0)
                {
                    IndexFillAmount = 0;
                    break ;
                }
                 
                // Example with targets 300, 600, 1800 and 3600 and a run time of 1200: i is 2,
                // each segment is 1/3, gapFill is (600/1200)/3 = 1/6, so the fill is 1/3 + 1/6 =
                // 0.5.
                float img_fill = 1f / (mSliderlist.Count - 1);//每个间隔 
                int gap = mSliderlist[i] - mSliderlist[i - 1];//两时间点相距值
                float gapFill = ((float)(runTime - mSliderlist[i-1]) / gap)* img_fill;
                IndexFillAmount = img_fill * (i - 1) + gapFill;
                break;
            }
        }
        this.mSpliderImage.fillAmount = IndexFillAmount;

    }


    /// <summary>
    /// 刷新在线奖励
    /// </summary>
    void RefreshOnLine()
    {
        var temDic = mOnLine.mDic;
        var parent = transform.Find("BG/OnLine/BG/Points");
        int index= GetLightPoint();
        for (int i = 0; i < parent.childCount; i++)
        {
            var tran= parent.GetChild(i);
            int temIndex = i + 1;
            if (temDic[temIndex].TodayAchieve == 1)
            {
                var image = tran.Find("Image (1)").GetImage();
                image.sprite = Sprites_isGet[1];
                image.SetNativeSize();
                tran.Find("Image").ShowCanvasGroup();


            }
            else
            {
                var image = tran.Find("Image (1)").GetImage();

                int spindex = 0;
                // Picks the minute sprite by TargetTime; any value other than 5, 10, 30 or 60 uses
                // sprite 0.
                switch (temDic[temIndex].TargetTime)
                {
                    case 5: spindex = 0;break;
                    case 10: spindex = 1; break;
                    case 30: spindex = 2; break;
                    case 60: spindex = 3; break;
                }
                // A point counts as reached when its position is within the lit-point count taken
                // from the slider fill.
                if (temIndex <= index)
                {
                    image.sprite = Sprites_isGet[0];
                    image.SetNativeSize();
                }
                else
                {
                    image.sprite = Sprites_minute[spindex];
                    image.SetNativeSize();
                }
                tran.Find("Image").HideCanvasGroup();
            }
        }

    }




    #endregion
}

/// <summary>
/// Loads the seven-day reward config and tracks sign-in progress in PlayerPrefs: SIGNIN_LASTDAY
/// holds the last completed day (1 to 7) and SIGNIN_LASTTime holds the game time of that sign-in.
/// </summary>
public class SignInSystem
{
    public Dictionary<int, SignInData> mDic_SignIn;
    private string DataPah = "SignInData";
    private ServerSignInData mSignInData = new ServerSignInData();//服务器时间
    public SignInSystem()
    {
        GetData();
    }
    /// <summary>
    /// 获取签到配置数据
    /// </summary>
    public void GetData()
    {
        if (DataPah.IsNullOrEmpty())
        {
            Debug.LogError("路径为空");
            return;
        }
        var dic = ConfigDataManager.Instance.LoadJson<SignInData>(DataPah);
        // Entries are re-keyed by their config ID through AddData.
        mDic_SignIn = new Dictionary<int, SignInData>(dic.Count);
        foreach (var kv in dic)
        {
            mDic_SignIn.AddData(kv.ID, kv);

        }
    }
    /// <summary>
    /// 获取当日签到
    /// </summary>
    /// <returns></returns>
    public SignInInfo GetTodaySignIn()
    {
        int lastday =  PlayerPrefsExtension.GetPlayerPrefsInt("SIGNIN_LASTDAY");
        
        string timestr= PlayerPrefsExtension.GetPlayerPrefsString("SIGNIN_LASTTime");
        bool isHad = false;//是否已签到
        if (timestr.IsNullOrEmpty())
        {
            isHad = false;
        }
        else//有记录
        {
            DateTime time = TimeExtension.StringToDateTime(timestr);
            DateTime now = GameClock.GetGameTime;
            // A game time earlier than the stored one fails both tests and counts as already
            // signed.
            if ((now-time).Days>0|| now.Date>time.Date)
            {
                isHad = false;
            }
            else
            {
                isHad = true;
            }
        }
        if (!isHad)
        {          
            lastday++;
            lastday = lastday == 8 ? 1 : lastday;
        }
        return new SignInInfo { Index = lastday, HadSignIn = isHad } ;
    }
    /// <summary>
    /// 保存签到记录
    /// </summary>
    public void SaveSignInData()
    {
        string temLASTDAY = "SIGNIN_LASTDAY";
        int lastday = PlayerPrefsExtension.GetPlayerPrefsInt(temLASTDAY) + 1;
        lastday = lastday == 8 ? 1 : lastday;
        string temtime = "SIGNIN_LASTTime";
        PlayerPrefsExtension.SetPlayerPrefsInt(temLASTDAY, lastday);
        PlayerPrefsExtension.SetPlayerPrefsString(temtime, GameClock.GetGameTime.ToString());


    }
    /// <summary>
    /// 获取签到日志
    /// </summary>
    private void GetSignInLog()
    {

    }



    /// <summary>
    /// 获取签到服务器时间
    /// </summary>
    public void GetSignInServerData()
    {
        string str = PlayerPrefsExtension.GetPlayerPrefsString("SERVERSIGNINDATA");
        // Replaces mSignInData with whatever JSON is stored under SERVERSIGNINDATA.
        mSignInData = JsonUtility.FromJson<ServerSignInData>(str);
    }
    /// <summary>
    /// 保存签到服务器时间
    /// </summary>
    public void SetSignInServerData()
    {
        string str = JsonUtility.ToJson(mSignInData);
        PlayerPrefsExtension.SetPlayerPrefsString("SERVERSIGNINDATA", str);
    }







    #region 类
    /// <summary>
    /// 签到数据
    /// </summary>
    [System.Serializable]
    public class SignInData
    {
        public int ID;
        public int RewadType;//1,金币，2,红包
        public string RewardNumber;//数量


    }
    /// <summary>
    /// Result of GetTodaySignIn: Index is the 1-to-7 day shown as today, and the panel sets
    /// HadSignIn to true after a successful payout.
    /// </summary>
    public class SignInInfo
    {
        public int Index;
        public bool HadSignIn;
    }
    /// <summary>
    /// 每日领取
    /// </summary>
    [Serializable]
    public class ServerSignInData
    {
        public string LastSignInDay;//上次签到日期
        public string NowTime;//现在时间
        public string FristSignInDay;//第一次签到


    }
    #endregion
}
