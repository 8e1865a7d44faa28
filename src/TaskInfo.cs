/*
 * Decides whether the task icon is shown. A polling loop hides mIcon below the task unlock level,
 * and otherwise shows it when an achievement task or a daily task has a reward ready. The two
 * static checks read the task singletons and the user info. CheckDayTask also rewrites the coin
 * rewards of some daily tasks each time it is called, so the polling keeps those numbers up to
 * date.
 */
using DG.Tweening;
using System;
using UniRx;
using UnityEngine;
using static ConfigData;
using static TaskData;

/// <summary>
/// 放在决定是否展示任务icon的方法
/// </summary>
public class TaskInfo : MonoBehaviour
{
    public Transform mIcon;
    // Start is called before the first frame update
    void Start()
    {
        // Polling starts one second after Start and then repeats every second, until this object
        // is destroyed. Both flags are refreshed before the level check, so they stay
        // current even while the icon is hidden.
        Observable.Timer(TimeSpan.FromSeconds(1f)).Subscribe(_ =>
        {
            Observable.Interval(TimeSpan.FromSeconds(1f)).Subscribe(__ =>
            {
                AcheiveBool = AchieveTaskView();
                DayBool = CheckDayTask();
                // Below the unlock level the icon stays hidden, whatever the two flags say.
                if (ControlsBase<UserBaseInfoControl>.Instance.getLv() < LevelUnlockInfo.Unlock_Task)
                {
                    mIcon.HideCanvasGroup();
                    return;
                }
                if (AcheiveBool||DayBool)
                {
                    mIcon.ShowCanvasGroup();
                }
                else
                {
                    mIcon.HideCanvasGroup();
                }
               

            }).AddTo(this);

        }).AddTo(this);
    }
    /// <summary>
    /// Latest results of the two checks; outside code can read them, and only the polling loop
    /// writes them.
    /// </summary>
    public bool AcheiveBool { get; private set; }
    public bool DayBool { get; private set; }
    /// <summary>
    /// Walks the daily tasks and returns true at the first task whose progress has reached its
    /// TaskNumber and whose reward has not been received. An empty task list returns false.
    /// </summary>
    public static bool CheckDayTask()
    {
        bool IsReward=false;
        foreach ( var item in DayTask.Instance.GetTaskInfos)
        {
            DayTask.TaskInfo mInfo = item.Value;
            // The base coin value is read again for each task.
            double value = LvInfo.Instance.GetTaskCoin();
            if (mInfo.RewardType == 1)
            {
                // Only reward-type 1 tasks are repriced through GoldConversion: IDs 3 and 8 use
                // the base value, and IDs 1 and 5 use double it. For example, a base of 500
                // converts 1000 for ID 1.
                if (mInfo.ID == 3 || mInfo.ID == 8)
                {
                    mInfo.RewardNumber = ViewBase<GameView>.Instance.GoldConversion(value);
                }
                else if (mInfo.ID == 1 || mInfo.ID == 5)
                {
                    value *= 2;
                    mInfo.RewardNumber = ViewBase<GameView>.Instance.GoldConversion(value);   
                }

                
            }
          

            int mSchdule = DayTask.Instance.GetSchedule(mInfo.ID);
            int mCompleteSchdule = mInfo.TaskNumber;
            // Progress comes from GetSchedule for the task's ID, and the target comes from
            // TaskNumber.
            if(mSchdule>= mCompleteSchdule&&!DayTask.Instance.IsReceiveReward(mInfo.ID))
            {
                IsReward = true;
            }
             
            // Because the loop stops at the first ready task, tasks after it are not repriced in
            // that pass.
            if(IsReward)
            {
                break;
            }
        }

        return IsReward;
    }
    /// <summary>
    /// Checks the current target of four achievement lines in order: unlocked cars, merged cars,
    /// ads and achievement level. A line whose getter returns null is skipped.
    /// </summary>
    public static  bool AchieveTaskView()
    {
        bool IsReward=false;
        for (int i = 0; i < 4; i++)
        {
            TaskData.TaskInfo info = null;
            if (i == 0)
            {
                info = AchieveTask.Instance.UnlockCar_GetTargetLV();
                
            }
            else if (i == 1)
            {
                info = AchieveTask.Instance.MergeCar_GetTargetLv();
                
            }
            else if(i==2)
            {
                info = AchieveTask.Instance.Ads_GetTargetLv();
                
            }
            else if(i==3)
            {
                info = AchieveTask.Instance.AchieveLv_GetTargetLv();
                
            }
           
            
            if (info != null)
            {
                int mSchdule = 0;
                int type = info.TaskType;
                // TaskType picks the counter: 2 reads CountAds, 6 reads CountMergeCar, 8 reads the
                // player level and 7 reads an unlocked-car bracket. Any other type keeps progress
                // at 0.
                switch (type)
                {
                    case 2:
                         mSchdule = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountAds;
                        break;
                    case 6:
                        mSchdule = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.CountMergeCar;
                        break;
                    case 8:
                        mSchdule = ControlsBase<UserBaseInfoControl>.Instance.getLv();
                        break;
                    case 7:
                      UserInfo mInfo= ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo;
                        // Type 7 picks the unlocked-car counter by the first of these numbers
                        // found in the title ("100" is not taken for "10"). A title matching none
                        // leaves progress at 0.
                        if (info.Title.Contains("10") && !info.Title.Contains("100"))
                        {

                            mSchdule = mInfo.UnlockCar_10;

                        }
                        else if (info.Title.Contains("20"))
                        {
                            mSchdule = mInfo.UnlockCar_20;
                        }
                        else if (info.Title.Contains("30"))
                        {
                            mSchdule =mInfo.UnlockCar_30;
                        }
                        else if (info.Title.Contains("40"))
                        {
                            mSchdule = mInfo.UnlockCar_40;
                        }
                        else if (info.Title.Contains("50"))
                        {
                            mSchdule = mInfo.UnlockCar_50;
                        }
                        else if (info.Title.Contains("60"))
                        {
                            mSchdule = mInfo.UnlockCar_60;
                        }
                        else if (info.Title.Contains("70"))
                        {
                            mSchdule = mInfo.UnlockCar_70;
                        }
                        else if (info.Title.Contains("80"))
                        {
                            mSchdule = mInfo.UnlockCar_80;
                        }
                        else if (info.Title.Contains("90"))
                        {
                            mSchdule = mInfo.UnlockCar_90;
                        }
                        else if (info.Title.Contains("100"))
                        {
                            mSchdule = mInfo.UnlockCar_100;
                        }
                        break;

                    
                }


                // The result reflects only the task being checked. For example, a target of 40
                // with 25 merges gives false before the next line is examined.
                if (mSchdule >= info.TaskNumber)
                {
                    IsReward = true;

                }
                else
                {
                     IsReward = false;
                }
               

                // Stops at the first ready line. If no line is ready the result is false, and it
                // is also false when every getter returned null.
                if (IsReward)
                {
                    break;
                }
            }
           
        }
        return IsReward;
    } 
}
