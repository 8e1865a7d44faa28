/*
 * Counts seconds of play per day under a key built from today, restoring the count at Start and
 * saving it on each increment. The interval skips ticks while RuningTime is false and adds a
 * second once ticks reaches Time.timeScale, so every tick counts at scale 1 and every second tick
 * at scale 2.
 */
using System;
using UnityEngine;
using UniRx;

public class ReckonTime : MonoBehaviour
{
    public bool RuningTime { set; get; } = true;

    static int mSeconds;
    public static int GetRunTime
    {
        get { return mSeconds; }
    }

    void Start()
    {
        GameInit();
        RuningTime = true;
    }

    void GameInit()
    {
        //当天
        string todayKey = TimeExtension.GetToday() + "ReckonTime_Seconds";
        mSeconds = PlayerPrefsExtension.GetPlayerPrefsInt(todayKey, 0);

        int ticks = 0;

        // AddTo(this) ends the interval when this component's object is destroyed.
        Observable.Interval(TimeSpan.FromSeconds(1)).Where(_=> RuningTime).
            Subscribe(_ => 
            {
                ticks++;
                if (ticks >= Time.timeScale)
                {
                    ticks = 0;
                    mSeconds++;
                    PlayerPrefsExtension.SetPlayerPrefsInt(todayKey, mSeconds);
                }
            }).AddTo(this);
    }
}
