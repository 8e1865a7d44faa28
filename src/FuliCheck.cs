/*
 * Runs the welfare entry icon. It shows a red point and a pulsing icon while today's sign-in is
 * pending or an online reward time has been reached, and otherwise shows a countdown to the next
 * online reward. Start queues a one-second check that can destroy the object, creates the
 * SignInSystem and OnLineFCT, builds the list of reward time points and wires the animation flag.
 * Update must not run before Start has set mSystem, because it reads mSystem without a check.
 * After that, Update re-evaluates everything once per second.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class FuliCheck : MonoBehaviour
{
    public Transform RedPoint;

    [Header("倒计时")]
    public Text CountTime;
    public Transform Icon;
    /// <summary>
    /// Peak scale of each pulse in IconAni.
    /// </summary>
    private Vector3 maxScale = new Vector3(1.2f, 1.2f, 1.2f);
    /// <summary>
    /// 签到记录时间
    /// </summary>
    public static string SignInTime_7
    {
        get
        {
            // Defaults to null, so a player who has never signed in fails the IsNullOrEmpty test
            // in Start.
            return PlayerPrefsExtension.GetPlayerPrefsString("GAME_SIGNINTIME", null);
        }
        set
        {
            // Any assignment stores the current game time; the assigned value is not used.
            PlayerPrefsExtension.SetPlayerPrefsString("GAME_SIGNINTIME", GameClock.GetGameTime.ToString());
        }
    }
    void Start()
    {

        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.SignInDays == 1 && !SignInTime_7.IsNullOrEmpty())
            {
                DateTime now = GameClock.GetGameTime;
                // Only the day of the month is compared. For example, the 5th of one month and the
                // 5th of the next month count as the same day, and the object is kept.
                if (now.Day != SignInTime_7.StringToDateTime().Day)
                {
                    GameObject.Destroy(gameObject);
                }
            }

        });

        CheckSignIn();
        CheckOnLine();
        InitIcon();
    }
    #region 福利小红点和右上角数值判定
    private bool mSignInPending;
    private bool mOnlineReady;
    private float mTime;
    private SignInSystem mSystem;
    private OnLineFCT mOnLine;
    private List<int> mTimePointList;
    private int reachedTimePoint;
    void Update()
    {
        // Deltas add up until one second has passed. At about 0.016 s per frame, the body runs
        // roughly every 62 frames, and resetting to 0 drops the overshoot.
        mTime += Time.deltaTime;
        if (mTime < 1)
        {
            return;
        }
        mTime = 0;
        ProfilerSample.BeginSample("Fulicheck1");
        if (!mSystem.GetTodaySignIn().HadSignIn)
        {
            mSignInPending = true;
        }
        else
        {
            mSignInPending = false;
        }
        ProfilerSample.EndSample();
        ProfilerSample.BeginSample("fulicheck2");
        UpateCountTime();
        ProfilerSample.EndSample();
        if (mSignInPending || mOnlineReady)
        {//出现红点
            RedPoint.ShowCanvasGroup();
            isPlayingIconAni.Value = true;
            CountTime.transform.HideCanvasGroup();
        }
        else
        {
            RedPoint.HideCanvasGroup();
            isPlayingIconAni.Value = false;
            // Shows the countdown only while unclaimed online rewards remain.
            if (!mOnlineIsComplete)//在线奖励不可领取并没有完成
            {
                CountTime.transform.ShowCanvasGroup();
            }
            else
            {
                CountTime.transform.HideCanvasGroup();
            }
        }
    }
    private void CheckSignIn()
    {
        RedPoint.HideCanvasGroup();
        mSystem = new SignInSystem();
    }
    private void CheckOnLine()
    {
        ReckonTimeShow();
    }
    private void ReckonTimeShow()
    {
        mOnLine = new OnLineFCT();
        CheckIsCouldAchieve();
    }


    /// <summary>
    /// 检查是否有可以领取的
    /// </summary>
    private void CheckIsCouldAchieve()
    {
        // Rebuilt from OnLineFCT, keeping only entries with TodayAchieve 0.
        mTimePointList = new List<int>(4);
        foreach (var target in mOnLine.mDic)
        {
            if (target.Value.TodayAchieve == 0)
            {
                // Converts the target from minutes to seconds; for example, 5 becomes 300.
                int timepoint = target.Value.TargetTime * 60;
                mTimePointList.Add(timepoint);
            }
        }
        UpateCountTime();
    }


    private bool mOnlineIsComplete;
    /// <summary>
    /// 刷新当前倒计时数据
    /// </summary>
    private void UpateCountTime()
    {
        mOnlineReady = false;
        // When WealPanel's static list is set, it replaces the local one on every tick.
        if (WealPanel.mTimePointList != null)
        {
            mTimePointList = WealPanel.mTimePointList; ;
        }
        if (mTimePointList != null)
        {
            // An empty list means every reward is claimed. mOnlineReady stays false and the countdown
            // stays hidden.
            if (mTimePointList.Count == 0)
            {
                mOnlineIsComplete = true;
                return;
            }
        }

        int runTime = ReckonTime.GetRunTime;
        reachedTimePoint = 0;
        // Takes the first entry in list order that is at most runTime, not the smallest one. A
        // time point of 0 leaves reachedTimePoint at 0 and does not count as reached.
        foreach (var item in mTimePointList)
        {
            if (item <= runTime)
            {
                reachedTimePoint = item;
                break;
            }
        }
        if (reachedTimePoint > 0)//出现红点
        {
            mOnlineReady = true;
        }
        else
        {
            mOnlineReady = false;
            // Counts down to the first entry in the list. For example, entry 300 with runTime 120
            // shows 180 seconds in formatted form.
            CountTime.text = (mTimePointList[0] - runTime).Second_TransFrom_Math();
        }

    }
    #endregion
    #region 图标动画实现
    //播放动画状态
    private ReactiveProperty<bool> isPlayingIconAni = new ReactiveProperty<bool>(false);
    private void InitIcon()
    {

        // Every change in the flag is passed to PlayintIconAni. Update sets the value every
        // second, but the guard there filters out repeats.
        isPlayingIconAni.Subscribe(isPlay =>
        {
            PlayintIconAni(isPlay);
        });
    }
    private bool mIconAniStatue;
    /// <summary>
    /// 控制是否播放
    /// </summary>
    /// <param name="isPlay"></param>
    private void PlayintIconAni(bool isPlay)
    {
        // Stops a second IconAni coroutine from starting while one is already running.
        if (mIconAniStatue == isPlay)
        {
            return;
        }
        mIconAniStatue = isPlay;
        if (mIconAniStatue)
        {
            // The coroutine is started by its name, which is what lets StopCoroutine with the same
            // string stop it.
            StartCoroutine("IconAni");
        }
        else
        {
            StopCoroutine("IconAni");
        }
    }
    /// <summary>
    /// 动画主要方法
    /// </summary>
    /// <returns></returns>
    IEnumerator IconAni()
    {
        // The waits are created once and reused. One loop lasts 0.3 + 0.2 + 0.3 + 2 = 2.8 s, and
        // the last shrink tween runs inside the 2 s wait.
        WaitForSeconds mWait1 = new WaitForSeconds(2f);
        WaitForSeconds mClock3 = new WaitForSeconds(0.3f);
        WaitForSeconds mClock2 = new WaitForSeconds(0.2f);
        while (true)
        {
            Icon.DOScale(maxScale, 0.3f);
            yield return mClock3;
            Icon.DOScale(Vector3.one, 0.2f);
            yield return mClock2;
            Icon.DOScale(maxScale, 0.3f);
            yield return mClock3;
            Icon.DOScale(Vector3.one, 0.2f);
            yield return mWait1;
        }
    }
    #endregion
}
