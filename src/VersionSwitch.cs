/*
 * Scene component that exposes the inspector-chosen version and withdraw mode through a static
 * Instance set in Awake. On Start it shows only the objects for the Coin or Red version and hands
 * the level text and experience bar to GameView for Coin. After two seconds it reports a
 * daily-active event once per day, split Red versus everything else, the same split GetTable
 * returns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Util;

public class VersionSwitch : MonoBehaviour
{
    public static VersionSwitch Instance;

    [Header("版本控制")]
    [SerializeField] private Version mVersion;
    [Header("真假提现版本控制")]
    [SerializeField] private Withdraw MWithdraw;
    [Header("提现版本数据类型控制")]
    public int WithdrawDataType = 1;// :1假数据 0：真数据

    [Header("金币版本显示内容")]
    public GameObject[] CoinShowObjs;

    [Header("红包版本显示内容")]
    public GameObject[] RedShowObjs;

    [Header("人物等级")]
    public Text PeopleLv;
    [Header("人物经验条")]
    public Image PeopleSchdule;


    public enum Version
    {
        Red,
        Coin, New, Normal, ADS, Default, IndonesiaVersion, TOP_BUZZ, v1, Cash // 其他版本

    }
    public enum Withdraw
    {
        True,
        False,
        Enable, CashOut, Three // 其他版本
    }
    void Awake()
    {
        Instance = this;
    }
    public Version GetVersion
    {
        get { return mVersion; }
    }

    public Withdraw GetWithdraw
    {
        get { return MWithdraw; }
    }
    void Start()
    {
        foreach (var item in CoinShowObjs)
        {
            // With any version other than Coin or Red, both object groups end up hidden.
            item.gameObject.SetActive(GetVersion == Version.Coin);
        }
        foreach (var item in RedShowObjs)
        {
            item.gameObject.SetActive(GetVersion == Version.Red);
        }
        if (GetVersion == Version.Coin)
        {
            ViewBase<GameView>.Instance.m_ExpFill = PeopleSchdule;
            ViewBase<GameView>.Instance.m_Lv = PeopleLv;
        }



        // AddTo ties the timer to this component, so it is cancelled if the object is destroyed
        // first; Today_DAU is set before reporting, so no second report is sent while it stays
        // true.
        Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(_ =>
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_DAU)
            {
                return;
            }
            ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.Today_DAU = true;
            if (GetVersion == Version.Red)
            {
                Singleton<AdControl>.Instance.UMStatistics("redDAU", null);
            }
            else
            {
                Singleton<AdControl>.Instance.UMStatistics("comDAU", null);
            }
        }).AddTo(this);



    }

    public string GetTable()
    {
        if (GetVersion == Version.Red)
            return "redDAU";
        else
            return "comDAU";

    }
}
