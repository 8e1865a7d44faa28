using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;
using DG.Tweening;
using Util;
using LitJson;
using UnityEngine.Networking;
using Beebyte.Obfuscator;

[Skip]
/// <summary>
/// 游戏界面
/// </summary>
public class GameView : ViewBase<GameView>
{
    #region 数据
    /// <summary>
    /// 普通Canvas
    /// </summary>
    public Canvas m_Canvas;
    public Image m_Recycl;             //回收区域
    public Image m_Goal;               //目标完成区域
    public GameObject m_Gold;           //金币
    public Text m_TotalGold;           //总金币
    public Text m_SecondGold;          //每秒收益
    public GameObject m_Brand_1;       //品牌页面1
    public GameObject m_Brand_2;       //品牌页面2
    public Text m_BrandTxt;            //品牌刷新次数
    public Text m_Lv;                 //玩家等级
    public Image m_ExpFill;           //玩家经验值填充度
    public Text m_BuyCarNeedGold;      //购买汽车消耗的金币
    public GameObject m_BuyCarBtn;     //购买按钮
    public GameObject m_ShopBtn;       //商店按钮
    public GameObject m_SpeedUp;       //加速
    public GameObject m_SpeedUpVideo;   //加速开始前
    public GameObject m_SpeedUpTimePanle; //加速进行中
    public Text m_SpeedUpTimeTxt;      //加速Txt
    public GameObject m_SpeedUpEffect;  //加速特效
    public GameObject m_BeachSpeedUpEffect;  //海滩加速特效
    public GameObject m_StartArea;     //起点位置
    public GameObject CarPacks;        //停车格包
    private List<GameObject> m_CarPark;//停车格队列
    public GameObject m_CarRoad;       //公路底图和庄稼底图
    public GameObject m_Shrink;        //加速时底图的缩放
    public int m_PickCarId;            //选中的汽车
    public GameObject m_NormalBtn;     //自然主题按钮
    public GameObject m_BeachBtn;      //海滩主题按钮
    public Image m_Background;       //RoadView场景图片
    public GameObject m_BeachTheme;    //海滩主题
    public Button m_MenuBtn;           //菜单按钮
    public Text m_CarGold;             //商店兑换金币
    public Text m_Diamond;             //介绍兑换钻石
    public Text m_IncomeMultiple;      //当前收益倍率
    public Text m_SpeedMultiple;       //当前速度倍率
    public List<GameObject> m_StartList = new List<GameObject>(); //起点队列

    public int m_OpenShopCount;        //打开商店记录
    public double m_IncomeMul = 1.0f;     //回收车辆价钱倍率
    public int m_PigCount;             //运钞车产生数
    public double m_SecGold;           //每秒产生金币
    public bool m_IsChange = true;        //计算离线请求收益
    private bool mIsTouchCar;       //第一次触摸车牌
    public bool m_IsTouchCar
    {
        get
        {
            return mIsTouchCar;
        }
        set
        {

            mIsTouchCar = value;
            Debug.Log(value);
        }
    }


    public bool m_IsDrag;
    public float m_SpeedUpTime;        //加速时间
    public float m_RewardMulTime;      //回收时间
    public bool m_IsSpeedUp;           //是否触发加速
    public bool m_IsRewardMul;         //是否触发3倍回收
    public bool m_IsCollect;           //是否集齐品牌
    public bool m_IsSwitchTheme;       //是否切换主题
    private bool m_IsBonus;            //是否开启计时产钱
    private float m_PigBonusInterval = 15f;   //出现宝箱时间间隔
    private float m_GiftCarInterval = 60;      //出现新车时间间隔，单
    private float m_PigBonusTime;      //出现宝箱记录时间
    private float m_GifCarTime;        //新车时间记录
    private float mPigMaxTime = 5 * 60;//海滩主题出现运钞车 300秒=5分钟
    Tween m_SpeedUpTween;              //加速时按钮缩小缩小图标

    //记录多次购买 将汽车转化为钞票
    private int m_BuyCarCount;
    private int m_MergerCarCount;
    private int m_GiftCarCount;
    private float mPigElapsedTime = 0; //存储海滩主题 运钞车产生时间
    #endregion
    void Start()
    {
        Application.targetFrameRate = 60;
        JsonExtension.Extension();//注册方法
        InitGame();              //初始化数据
        ShowGuide();
        CoinCar.Instance.Init();  //初始化获得金币的交通工具
        AudioManager.PlayBGM("BGM");
        AudioManager.SetBGMVolume(0.7f);
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            Sender.Gold.Subscribe(value =>
            {
                m_TotalGold.text = ViewBase<GameView>.Instance.GoldConversion(value);

            });
        });
    }


    void Update()
    {
        // 返回键弹出退出框
        if (Input.GetKeyDown(KeyCode.Escape) && !(UIPanelManager.Instance.GetPeekPanel() is QuitPanel)) UIPanelManager.Instance.PushPanel(PanelType.QuitPanel);
        #region 加速倒计时
        if (m_IsSpeedUp)
        {
            if (m_SpeedUpTime > 0)
            {
                m_SpeedUpTime -= Time.deltaTime / Time.timeScale;
                m_SpeedUpTimeTxt.text = TimeUtil.GetSecondStrings((long)m_SpeedUpTime);
            }
            else
            {
                SpeedUpEnd();
            }
        }
        #endregion

        #region 三倍回收倒计时
        if (m_IsRewardMul)
        {
            if (m_RewardMulTime > 0)
            {
                m_RewardMulTime -= Time.deltaTime / Time.timeScale;
            }
            else
            {
                RewardMulEnd();
            }
        }
        #endregion

        #region 产生运钞车
        //海滩主题和运钞车主题
        if (!CoinCar.Instance.mCoinCarIsRunning.Value && ControlsBase<UserBaseInfoControl>.Instance.getLv() >= 4)
        {
            mPigElapsedTime += Time.deltaTime;
            if (mPigElapsedTime >= mPigMaxTime)
            {
                mPigElapsedTime = 0;
                ViewBase<GameView>.Instance.PigBonus();
            }
        }
        else
        {
            mPigElapsedTime = 0;
        }
        #endregion 

        #region 出现新车计时奖励
        if (m_GifCarTime >= m_GiftCarInterval)
        {
            m_GifCarTime = 0;
        }
        #endregion
    }

    #region 初始化界面
    /// <summary>
    /// 初始化界面和数据
    /// </summary>
    private void InitGame()
    {
        ControlsBase<UserBaseInfoControl>.Instance.Init();                   //用户资料初始化
        //初始化Define
        ControlsBase<RoadControl>.Instance.LoadCarRgbDefine();
        ControlsBase<TaskControl>.Instance.LoadTaskDefine();
        ControlsBase<CarControl>.Instance.LoadCarGainDefine();
        ControlsBase<EquipControl>.Instance.LoadEquipDefine();

        ConverCoin.Instace.Init();            //转化金币类的初始化
        AchieveTask.Instance.Init();          //成就类初始化
        GiftContral.Instance.Init();          //礼物控制类初始化
        LvInfo.Instance.Init();               //升级信息初始化
        HelperSystemData.Instance.Init();    //游戏助手初始化
        Coins_Flower.Instance.Init();         //花钱控制类初始化
        CarPrice.Instacen.Init();             //车辆信息
        Wechat.Instance.CountLogic();        //计算微信红包
        if (m_IsSwitchTheme)
        {
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Load/SwitchTheme");
        } else
        {
            Instantiate(Resources.Load<GameObject>("Prefab/Load/Loading"), GameObject.Find("Canvas/UIPanelCavas").transform, false);
        }
        RefreshView();
        //初始化每日任务
        DateTime gameTime = GameClock.GetGameTime;
        string nowTime = gameTime.Year + "/" + gameTime.Month + "/" + gameTime.Day;
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            m_GiftCarInterval = 80 - 2 * ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
            if(m_GiftCarInterval < 15)
            {
                m_GiftCarInterval = 15;
            }
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.LastTaskTime != nowTime)
            {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.LoginGameDays++;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.LastTaskTime = nowTime;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.DailyTask = new int[2];
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayMergeCar = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayFreeLottery = 0;

                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayUnlockNewCar = 0;

                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayShopBuyCar = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCoinCar = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayBallom = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdHelperProp = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayAdCoinsIsShowPanel = true;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCreatPigNumber = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCompleteInest = 0;

                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_DAU = false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_SurpriseBox_Ad2= false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_SurpriseBox_noAd2 =false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_Turntable_noAd2 =false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_Turntable_AD2 =false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_CarUpLevel_noAd2 = false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_CarUpLevel_Ad2 = false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_OnLine_Ad2 = false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_OnLine_noAd2 = false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_SignInReward_Ad2 = false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_SignReward_Ad2 = false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_TaskReward_Ad2 = false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_TaskReward_noAd2 = false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_SpeedUp2 = false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_Invest2 =false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_MainPanel_TiXian2 = false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_QB_TiXian2 = false;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_RBY_Click2 = false;

                SaveDataManager.Instance.SaveDate();
            }
        }
        else//海滩任务刷新
        {
            m_GiftCarInterval = 80 - 2 * ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv();
            if (m_GiftCarInterval < 15)
            {
                m_GiftCarInterval = 15;
            }
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachLastTaskTime != nowTime)
            {
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachLastTaskTime = nowTime;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDailyTask = new int[2];
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayMergeCar = 0;
                ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayFreeLottery = 0;
                SaveDataManager.Instance.SaveDate();
            }
        }
        //停车位设置
        ParkSpace[] parkSpaces = CarPacks.GetComponentsInChildren<ParkSpace>();
        m_CarPark = new List<GameObject>(parkSpaces.Length);
        foreach (var item in parkSpaces)
        {
            m_CarPark.Add(item.gameObject);
        }
        for (int i = 0; i < m_CarPark.Count; i++)
        {
            var go = m_CarPark[i];
            go.SetActive(true);
            go.GetComponent<ParkSpace>().m_ParkSpaceId = i + 1;
            go.transform.Find("CarShadow").gameObject.SetActive(false);
            ControlsBase<CarParkControl>.Instance.AddParkSpace(i + 1, go.GetComponent<ParkSpace>());
        }


        int unlockLv = ControlsBase<UserBaseInfoControl>.Instance.getLv(); //解锁车辆的车龄条件 控制客户和库存车
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            unlockLv = ControlsBase<UserBaseInfoControl>.Instance.getLv();
        }
        else
        {
            unlockLv = ControlsBase<UserBaseInfoControl>.Instance.getBeachLv();
        }
        if (unlockLv >= 10)
        {
            unlockLv = 10;   //车龄10之后开放库存卖车位
        }
        int index = 0;           //记录已经有车的停车位的数量

        ControlsBase<CarControl>.Instance.Clear();
        Dictionary<int, CarInfo> carInfoDict = ControlsBase<CarControl>.Instance.m_dictCarInfo;
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            carInfoDict = ControlsBase<CarControl>.Instance.m_dictCarInfo;
        }
        else
        {
            carInfoDict = ControlsBase<CarControl>.Instance.m_dictBeachCarInfo;
        }
        //汽车位置设置
        foreach (var item in carInfoDict)
        {
            GameObject go = CreatCar(item.Value, ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[item.Value.parkId].transform);
            if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
            {
                ControlsBase<CarControl>.Instance.AddCar(item.Value.Id, go.GetComponent<Car>());
            }
            else
            {
                ControlsBase<CarControl>.Instance.AddBeachCar(item.Value.Id, go.GetComponent<Car>());
            }

            ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj[item.Value.parkId].m_CarId = item.Value.Id;
            index++;
        }
        CalculationSecondGold();
        List<RoadCar> carList = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();      //判断是否有汽车堵塞
        if (carList.Count >= m_StartList.Count)
        {
            m_Brand_1.SetActive(false);
            m_Brand_2.SetActive(true);
            SetBonusState(true);                //达到目标 可产生宝箱
        }
        else
        {
            m_Brand_1.SetActive(true);
            m_Brand_2.SetActive(false);
            SetBonusState(false);
            m_BrandTxt.text = carList.Count + "/" + m_StartList.Count;
        }
        RefreshStartArea();                     //刷新起跑按钮点
        //判断是否有加速
        long nowTimeStamp = TimeUtil.GetTimeStamp(true);
        long passTime = nowTimeStamp - ControlsBase<UserBaseInfoControl>.Instance.getRealTimeStamp();  //计算时间间隔
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            passTime = nowTimeStamp - ControlsBase<UserBaseInfoControl>.Instance.getRealTimeStamp();
            if (ControlsBase<UserBaseInfoControl>.Instance.getRealTimeStamp() == 0)
            {
                passTime = 0;
            }
            if (ControlsBase<UserBaseInfoControl>.Instance.getSpeedUpTime() - passTime > 0)
            {
                //触发加速
                SpeedUpStart((int)(ControlsBase<UserBaseInfoControl>.Instance.getSpeedUpTime() - passTime));
            }
        }
        else
        {
            passTime = nowTimeStamp - ControlsBase<UserBaseInfoControl>.Instance.getBeachRealTimeStamp();
            if (ControlsBase<UserBaseInfoControl>.Instance.getBeachRealTimeStamp() == 0)
            {
                passTime = 0;
            }
            if (ControlsBase<UserBaseInfoControl>.Instance.getBeachSpeedUpTime() - passTime > 0)
            {
                //触发加速
                SpeedUpStart((int)(ControlsBase<UserBaseInfoControl>.Instance.getBeachSpeedUpTime() - passTime));
            }
        }


        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            if (m_IsSpeedUp)
            {
                m_CarRoad.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/Car_Road_02");
            }
            else
            {
                m_CarRoad.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/Car_Road_01");
            }
            m_NormalBtn.transform.localPosition = new Vector3(300, 580);
            m_BeachBtn.transform.localPosition = new Vector3(340, 505);
            m_Background.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/crm_bg");
            m_BeachTheme.SetActive(false);
            m_MenuBtn.transform.localPosition = new Vector3(-320, 480);
        }
        else
        {
            m_CarRoad.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_car_road_01");
            m_NormalBtn.transform.localPosition = new Vector3(340, 580);
            m_BeachBtn.transform.localPosition = new Vector3(300, 505);
            m_Gold.transform.Find("gold").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_bill_01");
            m_Gold.transform.Find("gold").GetComponent<Image>().SetNativeSize();
            m_Background.sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_bg_01");
            m_BeachTheme.SetActive(true);
            m_MenuBtn.transform.localPosition = new Vector3(-320, 480);

        }


        //初始化微信红包领取信息
        WeChatContral.Instance.Init();
    }
    /// <summary>
    /// 汽车初始化状态
    /// </summary>
    /// <param name="mcarInfo"></param>
    /// <param name="mparent"></param>
    /// <returns></returns>
    public GameObject CreatCar(CarInfo mcarInfo, Transform mparent)
    {
        GameObject carGo = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/Car"));

        carGo.transform.SetParent(mparent, false);
        carGo.transform.localPosition = GameConfig.StallObjLocalPostion;
        carGo.transform.localScale = GameConfig.StallObjDefalutScale;
        Car car = carGo.GetComponent<Car>();
        car.m_CarId = mcarInfo.Id;
        car.m_ParkSpaceId = mcarInfo.parkId;
        car.m_CarLv = mcarInfo.Lv;
        car.m_CarPrice = mcarInfo.price;
        car.InitCar();
        GameObject info = Instantiate(Resources.Load<GameObject>("StallECO/Prefabs/Schdule"), carGo.transform, false);
        carGo.GetComponent<Car>().mStallInfo = info.transform;
        info.GetComponent<StallInfoSchdule>().Coins = CarPrice.Instacen.GetCarInfo(mcarInfo.Lv).CoinBySeconds;
        info.GetComponent<StallInfoSchdule>().SetCarLv(mcarInfo.Lv);

        return carGo;
    }
    /// <summary>
    /// 设置起步点
    /// </summary>
    /// <param name="state"></param>
    public void SetBonusState(bool state)
    {
        m_IsBonus = state;
    }
    /// <summary>
    /// 刷新起点位置
    /// </summary>
    public void RefreshStartArea()
    {
        List<RoadCar> carList = ControlsBase<RoadControl>.Instance.GetAllRoadCarObj();
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            for (int i = 0; i < m_StartList.Count; i++)
            {
                if (i >= m_StartList.Count - carList.Count)
                {
                    m_StartList[i].GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/crm_start_2");
                }
                else
                {
                    m_StartList[i].GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/crm_start_1");
                }
            }
        }
        else
        {
            for (int i = 0; i < m_StartList.Count; i++)
            {
                if (i >= m_StartList.Count - carList.Count)
                {
                    m_StartList[i].GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_start_02");
                }
                else
                {
                    m_StartList[i].GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_start_01");
                }
            }
            foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)
            {
                item.Value.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_car_parking_01");
            }
        }
    }
    /// <summary>
    /// 计算每秒收益
    /// </summary>
    public void CalculationSecondGold()
    {
        List<Car> carObj = new List<Car>();
        foreach (var item in ControlsBase<CarControl>.Instance.m_dictCarObj)
        {
            carObj.Add(item.Value);
        }
        double gold = 0;
        for (int i = 0; i < carObj.Count; i++)
        {
            gold += CarPrice.Instacen.GetCarInfo(carObj[i].m_CarLv).CoinBySeconds;
        }
        ControlsBase<UserBaseInfoControl>.Instance.setSecondGold(gold);
        if (m_IsSpeedUp)
        {
            gold *= Time.timeScale;
        }
        Debug.Log("计算赋值CalculationSecondGold");
        m_SecondGold.text = GoldConversion(gold) + "/秒";
    }
    /// <summary>
    /// 金币单位转换
    /// </summary>
    /// <param name="gold"></param>
    public string GoldConversion(double gold)
    {
        double goldTens = gold;            //位数处理
        string goldConter = goldTens.ToString("N0");//处理大数动态变化问题
        if (goldTens >= Mathf.Pow(10, 3 * 12 + 1))
        {
            goldTens = goldTens / Mathf.Pow(10, 3 * 12);
            goldConter = (int)goldTens + "hh";
        }
        else if (goldTens >= Mathf.Pow(10, 3 * 11 + 1))
        {
            goldTens = goldTens / Mathf.Pow(10, 3 * 11);
            goldConter = (int)goldTens + "gg";
        }
        else if (goldTens >= Mathf.Pow(10, 3 * 10 + 1))
        {
            goldTens = goldTens / Mathf.Pow(10, 3 * 10);
            goldConter = (int)goldTens + "ff";
        }
        else if (goldTens >= Mathf.Pow(10, 3 * 9 + 1))
        {
            goldTens = goldTens / Mathf.Pow(10, 3 * 9);
            goldConter = (int)goldTens + "ee";
        }
        else if (goldTens >= Mathf.Pow(10, 3 * 8 + 1))
        {
            goldTens = goldTens / Mathf.Pow(10, 3 * 8);
            goldConter = (int)goldTens + "dd";
        }
        else if (goldTens >= Mathf.Pow(10, 3 * 7 + 1))
        {
            goldTens = goldTens / Mathf.Pow(10, 3 * 7);
            goldConter = (int)goldTens + "cc";
        }
        else if (goldTens >= Mathf.Pow(10, 3 * 6 + 1))
        {
            goldTens = goldTens / Mathf.Pow(10, 3 * 6);
            goldConter = (int)goldTens + "bb";
        }
        else if (goldTens >= Mathf.Pow(10, 3 * 5 + 1))
        {
            goldTens = goldTens / Mathf.Pow(10, 3 * 5);
            goldConter = (int)goldTens + "aa";
        }
        else if (goldTens >= Mathf.Pow(10, 3 * 4 + 1))
        {
            goldTens = goldTens / Mathf.Pow(10, 3 * 4);
            goldConter = (int)goldTens + "T";
        }
        else if (goldTens >= Mathf.Pow(10, 3 * 3 + 1))
        {
            goldTens = goldTens / Mathf.Pow(10, 3 * 3);
            goldConter = (int)goldTens + "B";
        }
        else if (goldTens >= Mathf.Pow(10, 6))
        {
            goldTens = goldTens / Mathf.Pow(10, 3 * 2);
            goldConter = (int)goldTens + "M";
        }
        else if (goldTens >= Mathf.Pow(10, 3 * 1 + 1))
        {
            goldTens = goldTens / Mathf.Pow(10, 3 * 1);
            goldConter = (int)goldTens + "K";
        }
        return goldConter;
    }
    #endregion
    #region 玩家信息
    /// <summary>
    /// 玩家等级升级
    /// </summary>
    public void LvUp()
    {
        Debug.Log("人物升级...");
        UIPanelManager.Instance.PushPanel(PanelType.UpPeopleLvPanel);
    }
    #endregion
    #region 汽车相关
    /// <summary>
    /// 点击购买汽车
    /// </summary>
    public void ClickBuyCar()
    {
        GameObject effect = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Effect/Buy_Car_Effect_01"));
        effect.transform.SetParent(m_BuyCarNeedGold.transform.parent, false);
        DOTween.Sequence().AppendInterval(1.0f * Time.timeScale).AppendCallback(() =>
        {
            GameObject.Destroy(effect);
        });
        int buyCarLv = 1;
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            buyCarLv = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() - 4;
        }
        else
        {
            buyCarLv = ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() - 4;
        }
        BuyCarLv();
        if (buyCarLv < 1)
        {
            buyCarLv = 1;
        }
        this.BuyCar(buyCarLv);
    }
    private void BuyCarLv()
    {
        Debug.LogError("此处可更改购买车辆底线逻辑");
    }

    /// <summary>
    /// 购买汽车
    /// </summary>
    public void BuyCar(int lv, bool isFree = false, bool isDiscount = false)
    {
        #region 特殊处理
        m_BuyCarCount++;
        if (m_BuyCarCount >= 37)               //连续购买37次引导看烟
        {
            m_BuyCarCount = 0;
            AdControl.Instance.ShowRwAd("xc_video", null);
        }
        #endregion
        bool haveSpace = false;     //设置是否还有空间
        foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)    //寻找可以停车的位置
        {
            if (item.Value.m_CarId == 0 && !GiftContral.Instance.CheckParkIsHaveObject(item.Value.transform))
            {
                int carId = 0;
                haveSpace = true;
                for (int i = 1; i <= 15; i++)    //寻找不同ID的汽车
                {
                    if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
                    {
                        if (ControlsBase<CarControl>.Instance.m_dictCarObj.ContainsKey(i))
                        {
                            continue;  //存在
                        }
                        else
                        {
                            carId = i;      //不存在该车辆，符合要求，给新的汽车ID
                            break;
                        }
                    }
                    else
                    {
                        if (ControlsBase<CarControl>.Instance.m_dictBeachCarObj.ContainsKey(i))
                        {
                            continue;  //存在
                        }
                        else
                        {
                            carId = i;      //不存在该车辆，符合要求，给新的汽车ID
                            break;
                        }
                    }
                }
                int[] buyCarCounts;
                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
                {
                    buyCarCounts = ControlsBase<UserBaseInfoControl>.Instance.getBuyCarCount();
                }
                else
                {
                    buyCarCounts = ControlsBase<UserBaseInfoControl>.Instance.getBeachBuyCarCount();
                }
                double price = CarPrice.Instacen.GetCarPrice(lv);
                //方案2：当达到车辆等级6，商店第四辆车免费
                if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0 && lv + 1 >= ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() - 2 && ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() >= 6)
                {
                    if (ControlsBase<UserBaseInfoControl>.Instance.addDiamond(-lv))
                    {
                        //购买成功时调用，更新最后一次购买车的时间
                        CarPrice.Instacen.UpdateBuyCarTime(lv);
                        GameObject car = CreatCar(new CarInfo { Id = carId, parkId = item.Key, Lv = lv, price = price }, item.Value.transform);
                        car.GetComponent<Image>().DOFade(0.5f, 0);
                        bool isFreeUpgrade = false;//是否免费升级
                        #region 升级车辆
                        //升级车辆
                        if (lv == ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() - 4
                            && ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() >= 6 && UnityEngine.Random.Range(0, 10) == 0)
                        {
                            UIPanelManager.Instance.PushPanel(PanelType.FreeUpgrade);
                            Transform FreeUpgradeTrans = UIPanelManager.Instance.GetPeekPanel().transform;
                            FreeUpgradeTrans.GetComponent<FreeUpgrade>().PlayAnimation(lv);
                            FreeUpgradeTrans.transform.Find("background").Find("btn").GetComponent<Button>().onClick.AddListener(() =>
                            {
                                AdControl.Instance.ShowRwAd(AdKeyInfo.GetVideoADKey("FreeUpCar", "免费升级车辆"), () =>
                                {
                                    if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
                                    {
                                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                                    }
                                    else
                                    {
                                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd++;
                                    }
                                    isFreeUpgrade = true;
                                    car.GetComponent<Car>().m_CarLv += 1;
                                    car.GetComponent<Car>().InitCar();
                                    UIPanelManager.Instance.PopPanel();
                                    Destroy(GameObject.Find("Shop(Clone)"));
                                    DOTween.Sequence().Append(car.transform.DOScale(GameConfig.StallObjDefalutScale + new Vector3(0.15f, 0.15f, 0.15f), 0.15f * Time.timeScale))
                                               .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale, 0.15f * Time.timeScale))
                                               .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale + new Vector3(0.15f, 0.15f, 0.15f), 0.15f * Time.timeScale))
                                               .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale, 0.15f * Time.timeScale));

                                }, () =>
                                {
                                    ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
                                });
                            });
                        }
                        #endregion
                        GameObject itemCar = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
                        itemCar.GetComponent<Image>().sprite = ParkSpace.GetParkIcon(lv);
                        itemCar.GetComponent<Image>().SetNativeSize();
                        itemCar.transform.SetParent(m_BuyCarBtn.transform, false);
                        itemCar.transform.SetParent(item.Value.transform.parent.transform, true);
                        itemCar.transform.localScale = GameConfig.StallObjDefalutScale;
                        itemCar.transform.DOLocalMove(item.Value.transform.localPosition + GameConfig.StallObjLocalPostion, 0.4f * Time.timeScale, false);
                        DOTween.Sequence().AppendInterval(0.4f * Time.timeScale).AppendCallback(() =>
                        {
                            car.GetComponent<Image>().DOFade(1, 0);
                        });
                        DOTween.Sequence().AppendInterval(0.45f * Time.timeScale).AppendCallback(() =>
                        {
                            if (isFree | isDiscount)
                            {
                                DOTween.Sequence().Append(car.transform.DOScale(GameConfig.StallObjDefalutScale + new Vector3(0.15f, 0.15f, 0.15f), 0.15f * Time.timeScale))
                                       .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale, 0.15f * Time.timeScale))
                                       .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale + new Vector3(0.15f, 0.15f, 0.15f), 0.15f * Time.timeScale))
                                       .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale, 0.15f * Time.timeScale));
                            }

                            Destroy(itemCar);

                        });
                        ControlsBase<CarControl>.Instance.AddCar(carId, car.GetComponent<Car>());
                        item.Value.m_CarId = carId;
                        //是否免费
                        if (isFree)
                        {
                            break;
                        }
                        if (isFreeUpgrade)
                        {
                            lv--;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    if (ControlsBase<UserBaseInfoControl>.Instance.addGold(-price))   //上面购买成功的同时扣掉金币
                    {
                        CarPrice.Instacen.UpdateBuyCarTime(lv);
                        GameObject car = CreatCar(new CarInfo { Id = carId, parkId = item.Key, Lv = lv, price = price }, item.Value.transform);
                        car.GetComponent<Image>().DOFade(0.5f, 0);
                        bool isFreeUpgrade = false;//是否免费升级
                        #region 升级车辆
                        //升级车辆
                        if (lv == ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() - 4
                            && ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() >= 6 && UnityEngine.Random.Range(0, 10) == 0)
                        {
                            UIPanelManager.Instance.PushPanel(PanelType.FreeUpgrade);
                            Transform FreeUpgradeTrans = UIPanelManager.Instance.GetPeekPanel().transform;
                            FreeUpgradeTrans.GetComponent<FreeUpgrade>().PlayAnimation(lv);
                            FreeUpgradeTrans.transform.Find("background").Find("btn").GetComponent<Button>().onClick.AddListener(() =>
                            {
                                AdControl.Instance.ShowRwAd(AdKeyInfo.GetVideoADKey("FreeUpCar", "免费升级车辆"), () =>
                                {
                                    if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
                                    {
                                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                                    }
                                    else
                                    {
                                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd++;
                                    }
                                    isFreeUpgrade = true;
                                    car.GetComponent<Car>().m_CarLv += 1;
                                    car.GetComponent<Car>().InitCar();
                                    UIPanelManager.Instance.PopPanel();
                                    Destroy(GameObject.Find("Shop(Clone)"));
                                    DOTween.Sequence().Append(car.transform.DOScale(GameConfig.StallObjDefalutScale + new Vector3(0.15f, 0.15f, 0.15f), 0.15f * Time.timeScale))
                                               .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale, 0.15f * Time.timeScale))
                                               .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale + new Vector3(0.15f, 0.15f, 0.15f), 0.15f * Time.timeScale))
                                               .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale, 0.15f * Time.timeScale));

                                }, () =>
                                {
                                    ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
                                });
                            });
                        }
                        #endregion
                        GameObject itemCar = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
                        itemCar.GetComponent<Image>().sprite = ParkSpace.GetParkIcon(lv);
                        itemCar.GetComponent<Image>().SetNativeSize();
                        itemCar.transform.SetParent(m_BuyCarBtn.transform, false);
                        itemCar.transform.SetParent(item.Value.transform.parent.transform, true);
                        itemCar.transform.localScale = GameConfig.StallObjDefalutScale;
                        itemCar.transform.DOLocalMove(item.Value.transform.localPosition + GameConfig.StallObjLocalPostion, 0.4f * Time.timeScale, false);
                        DOTween.Sequence().AppendInterval(0.4f * Time.timeScale).AppendCallback(() =>
                        {
                            car.GetComponent<Image>().DOFade(1, 0);
                        });
                        DOTween.Sequence().AppendInterval(0.45f * Time.timeScale).AppendCallback(() =>
                        {
                            if (isFree | isDiscount)
                            {
                                DOTween.Sequence().Append(car.transform.DOScale(GameConfig.StallObjDefalutScale + new Vector3(0.15f, 0.15f, 0.15f), 0.15f * Time.timeScale))
                                       .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale, 0.15f * Time.timeScale))
                                       .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale + new Vector3(0.15f, 0.15f, 0.15f), 0.15f * Time.timeScale))
                                       .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale, 0.15f * Time.timeScale));
                            }

                            Destroy(itemCar);

                        });
                        ControlsBase<CarControl>.Instance.AddCar(carId, car.GetComponent<Car>());
                        item.Value.m_CarId = carId;
                        //是否免费
                        if (isFree)
                        {
                            break;
                        }
                        if (isFreeUpgrade)
                        {
                            lv--;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                buyCarCounts[lv - 1] += 1;
                if (ViewBase<ShopView>.Instance)
                {
                    ViewBase<ShopView>.Instance.RefreshView(lv - 1);
                }
                ControlsBase<UserBaseInfoControl>.Instance.setBuyCarCount(buyCarCounts);

                break;
            }
        }
        if (!haveSpace)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView("没有更多空间");
        }
        if (ViewBase<ShopView>.Instance)
        {
            ViewBase<ShopView>.Instance.RefreshView();
        }

        RefreshView();
        SaveDataManager.Instance.SaveDate();
    }

    /// <summary>
    /// 有空位吗
    /// </summary>
    /// <returns></returns>
    public bool ParkIsHaveSpace()
    {
        bool haveSpace = false;
        foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)    //寻找可以停车的位置
        {
            if (item.Value.m_CarId == 0 && !GiftContral.Instance.CheckParkIsHaveObject(item.Value.transform))
            {
                haveSpace = true;
                break;
            }
        }
        return haveSpace;
    }

    public void BuyCarWithGold(int lv, bool isFree = false)
    {
        bool haveSpace = false;     //设置是否还有空间
        foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)    //寻找可以停车的位置
        {
            if (item.Value.m_CarId == 0 && !GiftContral.Instance.CheckParkIsHaveObject(item.Value.transform))
            {
                int carId = 0;
                haveSpace = true;
                for (int i = 1; i <= 15; i++)    //寻找不同ID的汽车
                {
                    if (!ControlsBase<CarControl>.Instance.m_dictCarObj.ContainsKey(i))
                    {
                        carId = i;      //不存在该车辆，符合要求，给新的汽车ID
                        break;
                    }
                }
                int[] buyCarCounts = ControlsBase<UserBaseInfoControl>.Instance.getBuyCarCount();

                double price = CarPrice.Instacen.GetCarPrice(lv);
                if (isFree)
                {
                    Destroy(GameObject.Find("Shop(Clone)"));
                    price = 0;
                }
                if (ControlsBase<UserBaseInfoControl>.Instance.addGold(-price))   //上面购买成功的同时扣掉金币
                {
                    CarPrice.Instacen.UpdateBuyCarTime(lv);
                    GameObject car = CreatCar(new CarInfo { Id = carId, parkId = item.Key, Lv = lv, price = price }, item.Value.transform);
                    car.GetComponent<Image>().DOFade(0.5f, 0);
                    bool isFreeUpgrade = false;//是否免费升级
                                               //方案2：当达到车辆等级6，商店第四辆车免费
                    if (ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() >= 6)
                    {
                        int result = UnityEngine.Random.Range(0, 10);
                        Debug.Log("购买汽车随机概率:" + result);
                        if (result == 0)
                        {
                            UIPanelManager.Instance.PushPanel(PanelType.FreeUpgrade);
                            Transform FreeUpgradeTrans = UIPanelManager.Instance.GetPeekPanel().transform;
                            FreeUpgradeTrans.GetComponent<FreeUpgrade>().PlayAnimation(lv);
                            FreeUpgradeTrans.transform.Find("background").Find("btn").GetComponent<Button>().onClick.AddListener(() =>
                            {
                                string key = AdKeyInfo.GetVideoADKey("FreeUpCar", "视频免费升级车辆");
                                AdControl.Instance.ShowRwAd(key, () =>
                                {
                                    if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
                                    {
                                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayWatchAd++;
                                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds++;
                                    }
                                    else
                                    {
                                        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTodayWatchAd++;
                                    }
                                    isFreeUpgrade = true;
                                    car.GetComponent<Car>().m_CarLv += 1;
                                    car.GetComponent<Car>().InitCar();
                                    Destroy(GameObject.Find("Shop(Clone)"));
                                    DOTween.Sequence().Append(car.transform.DOScale(GameConfig.StallObjDefalutScale + new Vector3(0.15f, 0.15f, 0.15f), 0.15f * Time.timeScale))
                                               .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale, 0.15f * Time.timeScale))
                                               .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale + new Vector3(0.15f, 0.15f, 0.15f), 0.15f * Time.timeScale))
                                               .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale, 0.15f * Time.timeScale));
                                    UIPanelManager.Instance.PopPanel();
                                }, () =>
                                {
                                    ControlsBase<PopDialogControl>.Instance.popTipsView("广告未展示或跳过");
                                });
                            });
                        }
                    }
                    GameObject itemCar = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Car/itemCar"));
                    itemCar.GetComponent<Image>().sprite = ParkSpace.GetParkIcon(lv);
                    itemCar.GetComponent<Image>().SetNativeSize();
                    itemCar.transform.SetParent(m_BuyCarBtn.transform, false);
                    itemCar.transform.SetParent(item.Value.transform.parent.transform, true);
                    itemCar.transform.localScale = GameConfig.StallObjDefalutScale;
                    itemCar.transform.DOLocalMove(item.Value.transform.localPosition + GameConfig.StallObjLocalPostion, 0.4f * Time.timeScale, false);
                    DOTween.Sequence().AppendInterval(0.4f * Time.timeScale).AppendCallback(() =>
                    {
                        car.GetComponent<Image>().DOFade(1, 0);
                    });
                    DOTween.Sequence().AppendInterval(0.45f * Time.timeScale).AppendCallback(() =>
                    {
                        if (isFree)
                        {
                            DOTween.Sequence().Append(car.transform.DOScale(GameConfig.StallObjDefalutScale + new Vector3(0.15f, 0.15f, 0.15f), 0.15f * Time.timeScale))
                                       .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale, 0.15f * Time.timeScale))
                                       .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale + new Vector3(0.15f, 0.15f, 0.15f), 0.15f * Time.timeScale))
                                       .Append(car.transform.DOScale(GameConfig.StallObjDefalutScale, 0.15f * Time.timeScale));
                        }

                        Destroy(itemCar);

                    });
                    ControlsBase<CarControl>.Instance.AddCar(carId, car.GetComponent<Car>());
                    item.Value.m_CarId = carId;
                    //是否免费
                    if (isFree)
                    {
                        break;
                    }
                    if (isFreeUpgrade)
                    {
                        lv--;
                    }
                }
                else
                {
                    break;
                }
                buyCarCounts[lv - 1] += 1;
                if (ViewBase<ShopView>.Instance)
                {
                    ViewBase<ShopView>.Instance.RefreshView(lv - 1);
                }
                ControlsBase<UserBaseInfoControl>.Instance.setBuyCarCount(buyCarCounts);

                break;
            }
        }
        if (!haveSpace)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView("没有更多空间");
        }
        if (ViewBase<ShopView>.Instance)
        {
            ViewBase<ShopView>.Instance.RefreshView();
        }

        RefreshView();
        SaveDataManager.Instance.SaveDate();
        ViewBase<GameView>.Instance.CalculationSecondGold();
    }
    #endregion
    #region 运钞车
    /// <summary>
    /// 运钞车主题下生成运钞车
    /// </summary>
    public void PigBonus()
    {
        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayCreatPigNumber++;
        GameObject pig = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/RoadCar/Pig"));
        Debug.LogError("创建运钞车:" + GameClock.GetGameTime);
        pig.transform.SetParent(m_CarRoad.transform, false);
    }
    #endregion
    #region 车辆交互
    /// <summary>
    /// 车辆合并
    /// </summary>
    public void CarMerger()
    {
        m_MergerCarCount++;
        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayMergeCar++;
        ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountMergeCar++;
    }

    /// <summary>
    /// 获得礼物
    /// </summary>
    public void CarGift()
    {
        m_GiftCarCount++;
    }

    /// <summary>
    /// 车辆进入收费站
    /// </summary>
    /// <param name="lv"></param>
    public void CarGoal(int lv)
    {
        AudioManager.PlayEffectAudio("gold");  //收钱声
        double gold = CarPrice.Instacen.GetCarInfo(lv).CoinByCircle;
        ControlsBase<UserBaseInfoControl>.Instance.addGold(gold);
        GameObject go = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Goal/AddGold"));
        go.transform.Find("num").GetComponent<Text>().text = GoldConversion(gold);
        DOTween.Sequence().AppendCallback(() =>
        {
            int v = UnityEngine.Random.Range(50, 150);
            go.transform.DOBlendableLocalMoveBy(new Vector3(0, v), 1.0f * Time.timeScale);
            DOTween.Sequence().AppendInterval(0.5f * Time.timeScale).AppendCallback(() =>
            {
                go.transform.Find("num").Find("Text").GetComponent<Text>().DOFade(0, 1.0f * Time.timeScale);
                go.transform.Find("num").Find("Image").GetComponent<Image>().DOFade(0, 1.0f * Time.timeScale);
                go.transform.Find("num").GetComponent<Text>().DOFade(0, 1.0f * Time.timeScale);
            });
        }).AppendInterval(1.5f * Time.timeScale).AppendCallback(() =>
        {
            Destroy(go);
        });
        go.transform.SetParent(m_Goal.transform.parent, false);
        go.transform.localPosition = m_Goal.transform.localPosition + new Vector3(0, 50);
        RefreshView();

        m_Gold.transform.localScale = new Vector3(1.3f, 1.3f);
        DOTween.Sequence().Append(m_Gold.transform.DOScale(new Vector3(1.5f, 1.5f), 0.15f * Time.timeScale))
                    .Append(m_Gold.transform.DOScale(new Vector3(1.3f, 1.3f), 0.15f * Time.timeScale));
        m_Goal.transform.localScale = Vector3.one;
        DOTween.Sequence().Append(m_Goal.transform.DOScale(new Vector3(1.3f, 1.3f), 0.15f * Time.timeScale))
                  .Append(m_Goal.transform.DOScale(Vector3.one, 0.15f * Time.timeScale));

        //通过特效
        GameObject effect = EffectManager.Instance.Coin_bomb;
        effect.transform.SetParent(m_Goal.transform, false);
        effect.transform.localPosition = Vector3.zero;

        DOTween.Sequence().AppendInterval(2f * Time.timeScale).AppendCallback(() =>
        {
            Destroy(effect);
        });
        //商店小红点
        if (ViewBase<ShopView>.Instance)
        {
            ViewBase<ShopView>.Instance.RefreshView();
        }
        SaveDataManager.Instance.SaveDate();
    }

    /// <summary>
    /// 车辆进入收费站 告知车辆下一个停车格坐标
    /// </summary>
    /// <param name="lv"></param>
    /// <param name="pos"></param>
    /// <param name="parent"></param>
    public void CarGoal(int lv, Vector3 pos, Transform parent)
    {
        if (lv == 0)
        {
            return;
        }

        AudioManager.PlayEffectAudio("gold");  //收钱声
        double gold = CarPrice.Instacen.GetCarInfo(lv).CoinByCircle;
        ControlsBase<UserBaseInfoControl>.Instance.addGold(gold);
        GameObject go = Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Goal/AddGold"));
        go.transform.Find("num").GetComponent<Text>().text = GoldConversion(gold);
        DOTween.Sequence().AppendCallback(() =>
        {
            DOTween.Sequence().AppendInterval(0.5f * Time.timeScale).AppendCallback(() =>
            {
                go.transform.Find("num").Find("Text").GetComponent<Text>().DOFade(0, 1.0f * Time.timeScale);
                go.transform.Find("num").Find("Image").GetComponent<Image>().DOFade(0, 1.0f * Time.timeScale);
                go.transform.Find("num").GetComponent<Text>().DOFade(0, 1.0f * Time.timeScale);
            });
        }).AppendInterval(1.5f * Time.timeScale).AppendCallback(() =>
        {
            Destroy(go);
        });
        go.transform.SetParent(parent, false);
        go.transform.localPosition = this.transform.localPosition;
        RefreshView();

        m_Gold.transform.localScale = new Vector3(1.3f, 1.3f);
        DOTween.Sequence().Append(m_Gold.transform.DOScale(new Vector3(1.5f, 1.5f), 0.15f * Time.timeScale))
                    .Append(m_Gold.transform.DOScale(new Vector3(1.3f, 1.3f), 0.15f * Time.timeScale));
        m_Goal.transform.localScale = Vector3.one;
        DOTween.Sequence().Append(m_Goal.transform.DOScale(new Vector3(1.3f, 1.3f), 0.15f * Time.timeScale))
                  .Append(m_Goal.transform.DOScale(Vector3.one, 0.15f * Time.timeScale));

        //通过特效
        GameObject effect = EffectManager.Instance.Coin_Stall;
        effect.transform.SetParent(parent, false);
        effect.transform.localPosition = Vector3.zero + new Vector3(0, -40, 0);
        effect.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        DOTween.Sequence().AppendInterval(2f * Time.timeScale).AppendCallback(() =>
        {
            Destroy(effect);
        });
        //商店小红点
        if (ViewBase<ShopView>.Instance)
        {
            ViewBase<ShopView>.Instance.RefreshView();
        }
        SaveDataManager.Instance.SaveDate();
    }
    #endregion

    #region 商店
    /// <summary>
    /// 商店点击
    /// </summary>
    public void ClickShop()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() < 6)
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("解锁6级车后开放");
                return;
            }
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Shop/Shop");
        }
        else
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() < 6)
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("解锁6级车后开放");
                return;
            }

            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/Shop/Shop");
        }
    }
    /// <summary>
    /// 加速处理
    /// </summary>
    public void ClickSpeedUp()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getLv() < LevelUnlockInfo.Unlock_SpeedUp)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView(LevelUnlockInfo.Unlock_SpeedUp + "级解锁");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.SpeedUpView);
    }
    /// <summary>
    /// 开始回收三倍
    /// </summary>
    public void RewardMulStart()
    {
        m_IsRewardMul = true;
        m_RewardMulTime = 60;
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TrackLv == 0)  //没有6倍回收持续时间
            {
                m_IncomeMul = 5;
            }
            else                                                                      //6倍回收持续时间
            {
                foreach (var item in ControlsBase<EquipControl>.Instance.m_dictEquipData)
                {
                    if (item.Value.type == 1 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TrackLv == item.Value.lv)
                    {
                        m_IncomeMul = 5 + item.Value.effect;//6倍回收收益时长 暂时+3
                    }
                }
            }
        }
        else//海滩设备
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTrackLv == 0)
            {
                m_IncomeMul = 5;
            }
            else
            {
                foreach (var item in ControlsBase<EquipControl>.Instance.m_dictEquipData)
                {
                    if (item.Value.type == 1 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTrackLv == item.Value.lv)
                    {
                        m_IncomeMul = 5 + item.Value.effect;//6倍回收收益时长 暂时+3
                    }
                }
            }

        }

        m_IncomeMultiple.text = "X" + m_IncomeMul;
    }
    /// <summary>
    /// 回收三倍结束
    /// </summary>
    public void RewardMulEnd()
    {
        m_IsRewardMul = false;
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TrackLv == 0)
            {
                m_IncomeMul = 1;
            }
            else
            {
                foreach (var item in ControlsBase<EquipControl>.Instance.m_dictEquipData)
                {
                    if (item.Value.type == 1 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TrackLv == item.Value.lv)
                    {
                        m_IncomeMul = 1 + item.Value.effect;
                    }
                }
            }
        }
        else
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTrackLv == 0)   //海滩
            {
                m_IncomeMul = 1;
            }
            else
            {
                foreach (var item in ControlsBase<EquipControl>.Instance.m_dictEquipData)
                {
                    if (item.Value.type == 1 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTrackLv == item.Value.lv)
                    {
                        m_IncomeMul = 1 + item.Value.effect;
                    }
                }
            }
        }
        m_IncomeMultiple.text = "X" + m_IncomeMul;
    }
    /// <summary>
    /// 加速开始
    /// </summary>
    /// <param name="time">加速时长</param>
    public void SpeedUpStart(int time)
    {
        if (m_SpeedUpTween != null)
        {
            m_SpeedUp.transform.DOScale(Vector3.one, 0);
            m_SpeedUpTween.Pause();
        }
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            m_CarRoad.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/Car_Road_02");
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[1] == 0)
            {
                Time.timeScale = 2;   //游戏整体加速
            }
            else
            {
                //读取表格数据
                foreach (var item in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (item.Value.type == 2 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[1] == item.Value.lv)
                    {
                        Time.timeScale = 2 + item.Value.rate;   //游戏整体加速
                    }
                }
            }
        }
        else
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[1] == 0)
            {
                Time.timeScale = 2;   //游戏整体加速
            }
            else
            {
                //读取表格数据
                foreach (var item in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (item.Value.type == 2 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[1] == item.Value.lv)
                    {
                        Time.timeScale = 2 + item.Value.rate;   //游戏整体加速
                    }
                }
            }
        }

        m_SpeedMultiple.text = "X" + Time.timeScale;

        m_SpeedUpTime += time;             //加速时间设定 可用于离线三倍时间设定
        m_IsSpeedUp = true;                //加速时间设定 可用于离线三倍时间设定
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            m_SpeedUpEffect.SetActive(true);
            m_BeachSpeedUpEffect.SetActive(false);
        }
        else
        {
            m_SpeedUpEffect.SetActive(false);
            m_BeachSpeedUpEffect.SetActive(true);
        }
        m_SpeedUpTimePanle.SetActive(true);
        m_SpeedUpVideo.SetActive(false);
        foreach (var item in ControlsBase<RoadControl>.Instance.m_dictRoadCarObj)
        {
            item.Value.transform.Find("trail").gameObject.SetActive(false);
            item.Value.transform.Find("trailSpeedUp").gameObject.SetActive(true);
            if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
            {
                int lv = ControlsBase<CarControl>.Instance.m_dictCarObj[item.Key].m_CarLv;
            }
            else
            {
                int lv = ControlsBase<CarControl>.Instance.m_dictBeachCarObj[item.Key].m_CarLv;
            }
        }


        CalculationSecondGold();
        SaveDataManager.Instance.SaveDate();
    }
    /// <summary>
    /// 加速结束
    /// </summary>
    public void SpeedUpEnd()
    {
        if (m_SpeedUpTween != null)
        {
            m_SpeedUpTween.Restart();
        }
        m_SpeedUpEffect.SetActive(false);
        m_BeachSpeedUpEffect.SetActive(false);
        m_SpeedUpTimePanle.SetActive(false);
        m_SpeedUpVideo.SetActive(true);
        m_SpeedUpTime = 0;
        m_IsSpeedUp = false;
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            m_CarRoad.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/Car_Road_01");
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[1] == 0)
            {
                Time.timeScale = 1;   //游戏整体还原
            }
            else
            {
                //读取表格数据
                foreach (var item in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (item.Value.type == 2 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[1] == item.Value.lv)
                    {
                        Time.timeScale = 1 + item.Value.rate;   //游戏整体还原
                    }
                }
            }
        }
        else
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[1] == 0)
            {
                Time.timeScale = 1;   //游戏整体还原
            }
            else
            {
                //读取表格数据
                foreach (var item in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (item.Value.type == 2 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[1] == item.Value.lv)
                    {
                        Time.timeScale = 1 + item.Value.rate;   //游戏整体还原
                    }
                }
            }
        }

        m_SpeedMultiple.text = "X" + Time.timeScale;
        foreach (var item in ControlsBase<RoadControl>.Instance.m_dictRoadCarObj)
        {
            item.Value.transform.Find("trail").gameObject.SetActive(true);
            item.Value.transform.Find("trailSpeedUp").gameObject.SetActive(false);
        }

        CalculationSecondGold();
    }
    /// <summary>
    /// 礼物到达停车格重写
    /// </summary>
    public void Override_Gift()
    {
    }
    #endregion 

    #region 功能按钮
    /// <summary>
    /// 介绍兑换点击
    /// </summary>
    public void ClickCarGold()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() < 10)
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("解锁10级车后开放");
                return;
            }
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/CurrencyExchange");
        }
        else
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() < 10)
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("解锁10级车后开放");
                return;
            }
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/CurrencyExchange");
        }
    }


    /// <summary>
    /// 钻石兑换点击
    /// </summary>
    public void ClickDiamond()
    {
        Debug.LogError("废弃代码");
    }
    /// <summary>
    /// 抽奖点击
    /// </summary>
    public void ClickWheel()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getLv() < LevelUnlockInfo.Unlock_TurnTable)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView(LevelUnlockInfo.Unlock_TurnTable + "级解锁");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.LuckyWheelView);
    }
    /// <summary>
    /// 吹泡泡
    /// </summary>
    public void ClickTime()
    {
        ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/TimePropView");
    }
    /// <summary>
    /// 任务处理
    /// </summary>
    public void ClickTask()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getLv() < LevelUnlockInfo.Unlock_Task)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView(LevelUnlockInfo.Unlock_Task + "级解锁");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.TaskView);
    }
    /// <summary>
    /// 增益处理
    /// </summary>
    public void ClickGain()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() < 10)
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("解锁12级车后开放");
                return;
            }
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/CarGainView");
        }
        else
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.getBeachUnlockCarLv() < 10)
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("解锁12级车后开放");
                return;
            }
            ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/New/CarGainView");
        }

    }
    /// <summary>
    /// 点击主题
    /// </summary>
    /// <param name="id"></param>
    public void ClickTheme(int id)
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == id)
        {
            return;
        }
        if (id != 0)
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv() < 20)
            {
                ControlsBase<PopDialogControl>.Instance.popTipsView("解锁20级车后开放");
                return;
            }
        }
        m_IsSwitchTheme = true;  //正在切换主题


        //清理道路上的物体
        //Car和礼物已经消失
        foreach (var item in m_CarRoad.GetComponentsInChildren<Transform>())
        {
            if (item.name != "CarRoad" && item.name != "goal"
                && item.name != "StartAreaLayout" && item.name != "StartArea")
            {
                Destroy(item.gameObject);
            }
        }

        //stalls里面的车
        foreach (var item in m_CarPark[0].transform.parent.GetComponentsInChildren<Transform>())
        {
            if (item.name == "Gift(Clone)" || item.name == "Box_Open_Effect_01(Clone)")
            {
                Destroy(item.gameObject);
            }
        }

        //清理停车区域
        foreach (var item in ControlsBase<CarParkControl>.Instance.m_dictParkSpaceObj)
        {

            item.Value.transform.Find("CarShadow").gameObject.SetActive(false);
            item.Value.transform.Find("tips").gameObject.SetActive(false);
            if (item.Value.transform.Find("Car(Clone)"))
            {
                Destroy(item.Value.transform.Find("Car(Clone)").gameObject);
            }
            item.Value.m_CarId = 0;
            item.Value.m_IsRun = false;
            item.Value.m_ParkSpaceId = 0;
        }

        ControlsBase<UserBaseInfoControl>.Instance.setThemeId(id);
        SaveDataManager.Instance.SaveDate();
        ControlsBase<CarParkControl>.Instance.Clear();
        ControlsBase<CarParkControl>.Instance.Clear();
        ControlsBase<RoadControl>.Instance.Clear();
        m_StartList.Clear();
        SpeedUpEnd();
        m_GifCarTime = 0;
        m_PigBonusTime = 0;
        if (m_SpeedUpTween != null)
        {
            m_SpeedUpTween.Pause();
        }
        InitGame();

        m_IsSwitchTheme = false;
    }

    /// <summary>
    /// 玩家助手按钮
    /// </summary>
    public void Click_Helper()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getLv() < LevelUnlockInfo.Unlock_Helper)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView(LevelUnlockInfo.Unlock_Helper + "级解锁");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.HelperPanel);
    }
    /// <summary>
    /// 购物按钮
    /// </summary>
    public void Click_Map()
    {
        UIPanelManager.Instance.PushPanel(PanelType.MapPanel);
    }
    /// <summary>
    /// 投资按钮
    /// </summary>
    public void Click_Invest()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getLv() < LevelUnlockInfo.Unlock_Invest)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView(LevelUnlockInfo.Unlock_Invest + "级解锁");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.InvestPanel);
    }
    /// <summary>
    /// 汽车商店按钮
    /// </summary>
    public void Click_CarShop()
    {
        if (GuidePanel.Instance != null && GuidePanel.Instance.GetGuideIndex <= GuidePanel.Instance.MaxGuideStep)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView("请先完成引导");
            return;
        }
        if (ControlsBase<UserBaseInfoControl>.Instance.getLv() < LevelUnlockInfo.Unlock_CarShop)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView(LevelUnlockInfo.Unlock_CarShop + "级解锁");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.CarShopPanel);
    }
    /// <summary>
    /// 点击福利
    /// </summary>
    public void Click_Weal()
    {
        if (GuidePanel.Instance != null && GuidePanel.Instance.GetGuideIndex <= GuidePanel.Instance.MaxGuideStep)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView("请先完成引导");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.WealPanel);
    }
    /// <summary>
    /// 提现
    /// </summary>
    public void Click_Tixian()
    {
        if (GuidePanel.Instance != null && GuidePanel.Instance.GetGuideIndex < 4)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView("请先完成引导");
            return;
        }
        AdControl.Instance.UMStatistics("MainPanel_TiXian");
        if (!ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_MainPanel_TiXian2)
        {
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_MainPanel_TiXian2 = true;
            AdControl.Instance.UMStatistics("MainPanel_TiXian2");
        }
        UIPanelManager.Instance.PushPanel(PanelType.WithdrawPanel);
    }
    /// <summary>
    /// 点击目标完成按钮
    /// </summary>
    public void Click_GetMaxCar()
    {
        if (GuidePanel.Instance != null && GuidePanel.Instance.GetGuideIndex <= GuidePanel.Instance.MaxGuideStep)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView("请先完成引导");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.MergeTargetPanel);
    }
    /// <summary>
    /// 点击金币转化钻石
    /// </summary>
    public void Click_Wallet()
    {
        if (GuidePanel.Instance != null && GuidePanel.Instance.GetGuideIndex <= GuidePanel.Instance.MaxGuideStep)
        {
            ControlsBase<PopDialogControl>.Instance.popTipsView("请先完成引导");
            return;
        }
        UIPanelManager.Instance.PushPanel(PanelType.WalletPanel);
    }
    /// <summary>
    /// 震动
    /// </summary>
    public void Vibration()
    {
#if UNITY_ANDROID
        if (ControlsBase<UserBaseInfoControl>.Instance.getVibrationState() && Application.platform == RuntimePlatform.Android)
        {
            try
            {
                long[] pattern = new long[] { 0, 50 };
                using (AndroidJavaClass unityClassJC = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    AndroidJavaObject activity = unityClassJC.GetStatic<AndroidJavaObject>("currentActivity");
                    //长度为 2 的数组表示静止状态的持续时间和后续振动的持续时间交替的模式。
                    //您可以提供一个非负的重复索引，以指定要重复的模式索引（即从该索引中重启振动）。此模式将持续，直到调用 Cancel() 为止。如果您想要一组无限制地重复的振动，请将 'repeat' 设置为 0。 要在没有重复的情况下进行振动，请将 'repeat' 设置为 -1。 
                    activity.Call("StartShock", pattern, -1);
                }
            }
            catch (Exception)
            {
            }
        }
#endif
    }
    #endregion
    #region 界面显示
    /// <summary>
    /// 刷新界面
    /// </summary>
    public void RefreshView()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getThemeId() == 0)
        {

            m_TotalGold.text = GoldConversion(ControlsBase<UserBaseInfoControl>.Instance.getGold());
            m_Brand_2.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/game/crm_brand_2"); //游戏玩法界面

            m_Lv.text = ControlsBase<UserBaseInfoControl>.Instance.getLv() + "";
            m_CarGold.text = GoldConversion(ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CarGold);
            m_Diamond.text = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Diamond.ToString();
            m_ExpFill.fillAmount = ControlsBase<UserBaseInfoControl>.Instance.GetScheduleExp();
            //速度倍率显示
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[1] == 0)
            {
                if (m_IsSpeedUp)
                {
                    Time.timeScale = 2;
                }
                else
                {
                    Time.timeScale = 1;
                }
            }
            else
            {
                //读取表格数据
                foreach (var item in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (item.Value.type == 2 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GainLv[1] == item.Value.lv)
                    {
                        if (m_IsSpeedUp)
                        {
                            Time.timeScale = 2 + item.Value.rate;   //游戏整体加速
                        }
                        else
                        {
                            Time.timeScale = 1 + item.Value.rate;   //游戏整体加速
                        }
                    }
                }
            }
            m_SpeedMultiple.text = "X" + Time.timeScale;
            //收益倍率显示
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TrackLv == 0)
            {
                if (m_IsRewardMul)
                {
                    m_IncomeMul = 5;
                }
                else
                {
                    m_IncomeMul = 1;
                }
            }
            else
            {
                foreach (var item in ControlsBase<EquipControl>.Instance.m_dictEquipData)
                {
                    if (item.Value.type == 1 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TrackLv == item.Value.lv)
                    {
                        if (m_IsRewardMul)
                        {
                            m_IncomeMul = 5 + item.Value.effect;
                        }
                        else
                        {
                            m_IncomeMul = 1 + item.Value.effect;
                        }

                    }
                }
            }
            m_IncomeMultiple.text = "X" + m_IncomeMul;
        }
        else     //海滩界面显示
        {
            m_TotalGold.text = GoldConversion(ControlsBase<UserBaseInfoControl>.Instance.getBeachGold());
            m_BuyCarNeedGold.transform.Find("gold").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_bill_01");
            m_Brand_2.transform.Find("gold").GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_bill_01");
            m_Brand_2.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/Beach_Game/beach_brand_01");
            m_Lv.text = ControlsBase<UserBaseInfoControl>.Instance.getBeachLv() + "";
            m_CarGold.text = GoldConversion(ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachCarGold);
            m_Diamond.text = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachDiamond.ToString();
            m_ExpFill.fillAmount = GetPeopleExpSchdule();

            //速度倍率显示
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[1] == 0)
            {
                if (m_IsSpeedUp)
                {
                    Time.timeScale = 2;
                }
                else
                {
                    Time.timeScale = 1;
                }
            }
            else
            {
                //读取表格数据
                foreach (var item in ControlsBase<CarControl>.Instance.m_dictGainData)
                {
                    if (item.Value.type == 2 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachGainLv[1] == item.Value.lv)
                    {
                        if (m_IsSpeedUp)
                        {
                            Time.timeScale = 2 + item.Value.rate;   //游戏整体加速
                        }
                        else
                        {
                            Time.timeScale = 1 + item.Value.rate;   //游戏整体加速
                        }
                    }
                }
            }
            m_SpeedMultiple.text = "X" + Time.timeScale;
            //收益倍率显示
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTrackLv == 0)
            {
                if (m_IsRewardMul)
                {
                    m_IncomeMul = 5;
                }
                else
                {
                    m_IncomeMul = 1;
                }
            }
            else
            {
                foreach (var item in ControlsBase<EquipControl>.Instance.m_dictEquipData)
                {
                    if (item.Value.type == 1 && ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.BeachTrackLv == item.Value.lv)
                    {
                        if (m_IsRewardMul)
                        {
                            m_IncomeMul = 5 + item.Value.effect;
                        }
                        else
                        {
                            m_IncomeMul = 1 + item.Value.effect;
                        }

                    }
                }
            }
            m_IncomeMultiple.text = "X" + m_IncomeMul;
        }
    }
    /// <summary>
    /// 海滩升级经验
    /// </summary>
    public float GetPeopleExpSchdule()
    {
        float maxExp = ControlsBase<UserBaseInfoControl>.Instance.getBeachLv() * 8;
        float p = ControlsBase<UserBaseInfoControl>.Instance.getBeachExp() / maxExp;
        Debug.LogError("经验值:" + p);
        return p;
    }

    /// <summary>
    /// 显示引导
    /// </summary>
    public void ShowGuide()
    {
    }
    #endregion
    #region 回收

    /// <summary>
    /// 显示回收界面
    /// </summary>
    public void ShowRecycle()
    {
        ViewBase<GameView>.Instance.m_Recycl.transform.ShowCanvasGroup();
        ViewBase<GameView>.Instance.m_BuyCarBtn.HideCanvasGroup();
        int lv = ControlsBase<CarControl>.Instance.m_dictCarObj[ViewBase<GameView>.Instance.m_PickCarId].m_CarLv;
        double gold = CarPrice.Instacen.GetCarPrice(lv) / 100;
        ViewBase<GameView>.Instance.m_Recycl.transform.Find("Text").GetText().text = string.Format("可获得:{0}", ViewBase<GameView>.Instance.GoldConversion(gold));
    }
    /// <summary>
    /// 隐藏回收界面
    /// </summary>
    public void HideRecycle()
    {
        ViewBase<GameView>.Instance.m_Recycl.transform.HideCanvasGroup();
        ViewBase<GameView>.Instance.m_BuyCarBtn.ShowCanvasGroup();
    }
    /// <summary>
    /// 计算离线奖励
    /// </summary>
    public double CountOffLineReward(int seconds)
    {
        if (seconds > 360 * 60)
        {
            seconds = 360 * 60;
        }
        return seconds * ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.SecondGold;
    }
    /// <summary>
    /// 延迟出现物体
    /// </summary>
    /// <param name="mtrans"></param>
    public void DelayTimeShowObj(Transform mtrans)
    {
        mtrans.ShowCanvasGroup();
        if (GuidePanel.Instance != null && GuidePanel.Instance.GetGuideIndex < 4)   //跳过非引导步骤显示
        {
            return;
        }
        var mCG = mtrans.GetComponent<CanvasGroup>();
        mCG.alpha = 0;
        mCG.interactable = false;
        UniRxExtension.DelayTime(2f, () =>
         {
             if (mtrans != null)
             {
                 mtrans.GetComponent<CanvasGroup>().DOFade(1, 0.3f);
                 mCG.interactable = true;
             }
         });
    }
    #endregion
}
