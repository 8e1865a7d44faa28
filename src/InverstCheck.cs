/*
 * A component that shows a red dot when any investment has run its full time. On Start it loads
 * the invest config, using the coin file in the coin version, and hides the dot. Every 10 seconds
 * it compares each investment's saved start time with game time. AddTo ends the subscription with
 * this component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using System;

public class InverstCheck : MonoBehaviour
{
    public Transform RedPoint;

    private Dictionary<int, Invest> mDic_invest;

    private void Start()
    {
        GetData();
        RedPoint.HideCanvasGroup();
        var isShow = false;
        // The first check fires only after 10 seconds, so the dot stays hidden for at least that
        // long after Start.
        Observable.Interval(TimeSpan.FromSeconds(10))
        .Subscribe(_ =>
        {
            isShow = false;
            // Loop index i maps to ID i+1, so 3 entries give IDs 1, 2 and 3. The config IDs must
            // run contiguously from 1, or the lookup below throws.
            for (int i = 0; i < mDic_invest.Keys.Count; i++)
            {
                var id = i + 1;
                Invest info = mDic_invest[id];
                var startTime = PlayerPrefsExtension.GetPlayerPrefsString($"MINVEST_{id}");
                // An empty start time means this investment is not running, so it is skipped.
                if (!startTime.IsNullOrEmpty())
                {
                    // Mutinues is in minutes. A value of 30 gives 1800 seconds, and the investment
                    // is ready once 1800 seconds have passed since the start.
                    var investSeconds = info.Mutinues * 60;
                    var elapsed = GameClock.GetGameTime - startTime.StringToDateTime();
                    if (investSeconds - elapsed.GetCountSeconds() <= 0)
                    {
                        isShow = true;
                        // One ready investment is enough to show the dot, so the scan stops early.
                        break;
                    }
                }
            }

            if (isShow)
                RedPoint.ShowCanvasGroup();
            else
                RedPoint.HideCanvasGroup();
        }).AddTo(this);
    }

    private void GetData()
    {
        
        var list = Util.Singleton<ConfigDataManager>.Instance.LoadJson<Invest>("Invest");
        if (VersionSwitch.Instance.GetVersion == VersionSwitch.Version.Coin)
        {
            list = Util.Singleton<ConfigDataManager>.Instance.LoadJson<Invest>("Version_Coin/Invest_Coin");
        }
        mDic_invest = new Dictionary<int, Invest>(list.Count);
        foreach (var invest in list)
        {
            mDic_invest.AddData(invest.ID, invest);
        }
    }
}
