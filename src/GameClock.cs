/*
 * Keeps a game clock that starts from a server timestamp and then runs locally. Init runs
 * automatically at load: it creates a persistent object carrying this component and calls
 * CheckServerTime. That call requests the timestamp over HTTP, turns it into mServerTime, copies
 * its parts into the static year-to-millisecond fields and raises ServerTimeSuccess; an error or
 * an empty reply raises ServerTimeFaild instead. Once the success flag is up, FixedUpdate advances
 * those fields and GetGameTime assembles them into a DateTime. StartRunGameClock offers a second
 * way to advance the same fields, on a background thread that adds one second per sleep.
 */
using System;
using System.Threading;
using UnityEngine;
using UniRx;

public class GameClock : MonoBehaviour
{
    /// <summary>
    /// Raised after the fields are set; FixedUpdate does nothing before that.
    /// </summary>
    public static ReactiveProperty<bool> ServerTimeSuccess = new ReactiveProperty<bool>(false);
    public static ReactiveProperty<bool> ServerTimeFaild = new ReactiveProperty<bool>(false);


    /// <summary>
    /// Only StartRunGameClock creates or replaces this thread.
    /// </summary>
    static Thread mClockThread;

    static DateTime mServerTime;
    /// <summary>
    /// A float so fractional per-step amounts accumulate; GetGameTime truncates it, so 999.7 reads
    /// as 999.
    /// </summary>
    static float millisecond;
    static int second;
    static int minute;
    static int hour;
    static int day;
    static int month;
    static int year;
    public static DateTime GetGameTime
    {
        get
        {
            // Call only after ServerTimeSuccess is true: before that every field is zero, and the
            // DateTime constructor rejects a year, month or day of 0.
            return new DateTime(year, month, day, hour, minute, second, (int)millisecond);
        }
    }
    /// <summary>
    /// Runs after the first scene loads without any object placed in a scene; DontDestroyOnLoad
    /// keeps the clock alive across scene changes.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void Init()
    {
        GameObject mGameObj = new GameObject("GameClock");
        mGameObj.AddComponent<GameClock>();
        DontDestroyOnLoad(mGameObj);
        CheckServerTime();

    }

    public static void CheckServerTime()
    {
        GetServerTime(time =>
        {
            Debug.Log("当前时间戳: "+time);
            // An empty response or a failed request raises the failure flag instead.
            if (!time.IsNullOrEmpty())
            {
                mServerTime = TryParseExtension.TryParseDouble(TryParseExtension.AutoCheckString(time)).ConvertIntDateTime_millisecond();

                Debug.LogError(mServerTime);

                // The fields are filled before the flag is raised, so FixedUpdate and subscribers
                // never see the zeroed fields.
                InitGameTime();
                ServerTimeSuccess.Value = true;
            }
            else
            {
                ServerTimeFaild.Value = true;
            }
                
        });
    }

    /// <summary>
    /// The callback gets the response text on success and null on error.
    /// </summary>
    static void GetServerTime(Action<string> netSuccessed)
    {
        ObservableWWW.GetWWW("http://game.timeserver.example/api/apps/game/timestamp.action").
        Subscribe(value => 
        {
            netSuccessed(value.text);
        }, error => netSuccessed(null));
    }

    static void StartRunGameClock()
    {
        // Aborting the previous thread keeps a single thread adding seconds.
        if (mClockThread != null)
        {
            mClockThread.Abort();
        }
        mClockThread = new Thread(RunGame);
        mClockThread.Start();
    }
    static void RunGame()
    {
        //第一个时间
        DateTime mTime = mServerTime;
        millisecond = mTime.Millisecond;
        second = mTime.Second;
        minute = mTime.Minute;
        hour = mTime.Hour;
        day = mTime.Day;
        month = mTime.Month;
        year = mTime.Year;

        while (true)
        {
            // Each pass adds one second, zeroes millisecond and carries upward: 23:59:59 on 31
            // December becomes 00:00:00 on 1 January of the next year.
            Thread.Sleep(1000);
            second++;
            millisecond = 0;
            if (second >= 60)
            {
                second = 0;
                minute++;
                if (minute >= 60)
                {
                    minute = 0;
                    hour++;
                    if (hour >= 24)
                    {
                        hour = 0;
                        day++;
                        // Month length comes from the current year and month, so 28 February 2023
                        // rolls to 1 March while 28 February 2024 goes to the 29th.
                        if (day > DateTime.DaysInMonth(year, month))
                        {
                            day = 1;
                            month++;
                            if (month >= 13)
                            {
                                month = 1;
                                year++;
                            }
                        }
                    }
                }
            }
        }
    }


    static void InitGameTime()
    {
        DateTime mTime = mServerTime;
        millisecond = mTime.Millisecond;
        second = mTime.Second;
        minute = mTime.Minute;
        hour = mTime.Hour;
        day = mTime.Day;
        month = mTime.Month;
        year = mTime.Year;
    }

    void FixedUpdate()
    {
        if (!ServerTimeSuccess.Value) return;

        // Adds 20 ms per fixed step, which matches the default 0.02 s step. At timeScale 1 there
        // are 50 steps per real second, giving 1000 ms. At timeScale 2 the steps run twice as
        // often and add 10 ms each (at 1.5, 13.3 ms; at 0.5, 40 ms), so the clock still follows
        // real time.
        millisecond += 20 / Time.timeScale;
        if (millisecond >= 1000)
        {
            // Subtracting 1000 rather than zeroing keeps the remainder: 1010 ms becomes one more
            // second plus 10 ms.
            millisecond -= 1000;
            second++;
            if (second >= 60)
            {
                second = 0;
                minute++;
                if (minute >= 60)
                {
                    minute = 0;
                    hour++;
                    if (hour >= 24)
                    {
                        hour = 0;
                        day++;
                        if (day > DateTime.DaysInMonth(year, month))
                        {
                            day = 1;
                            month++;
                            if (month >= 13)
                            {
                                month = 1;
                                year++;
                            }
                        }
                    }
                }
            }
        }
    }

}
