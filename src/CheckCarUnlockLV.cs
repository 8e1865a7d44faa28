/*
 * Shows the Points marker when the player's car-unlock level has reached a milestone (10, 20, 50
 * or 90) whose reward flag is still 0, and hides it otherwise. After a one-second delay it copies
 * the current level from UserBaseInfoControl into Sender.UnlockCarLv, runs Check once, and then
 * subscribes to level changes and to reward-claim notifications. All three subscriptions are bound
 * with AddTo to this component, so they end when it is destroyed.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;
using System;
/// <summary>
/// 升级模块积分发送一次数据
/// </summary>
public class CheckCarUnlockLV : MonoBehaviour
{
    public Transform Points;
    void Start()
    {
        // Starts hidden, so nothing shows during the one-second wait before the first Check.
        Points.HideCanvasGroup();
        Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            // The shared level is seeded before the subscription below is made.
            Sender.UnlockCarLv.Value = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
            Check();
            Sender.UnlockCarLv.Subscribe(value =>
           {
               bool canshow = false;
               // Only an exact milestone value can show the marker, and this handler never hides
               // it. For example, value 25 falls to default and leaves the current visibility
               // unchanged.
               switch (value)
               {
                   case 10:
                       if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_10 == 0)
                       {
                           canshow = true;
                       }
                       break;
                   case 20:
                       if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_20 == 0)
                       {
                           canshow = true;
                       }
                       break;
                   case 50:
                       if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_50 == 0)
                       {
                           canshow = true;
                       }
                       break;
                   case 90:
                       if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_90 == 0)
                       {
                           canshow = true;
                       }
                       break;
                   default:
                       break;
               }
               if (canshow)
               {
                   Points.ShowCanvasGroup();
               }
           }).AddTo(this);
            // A claim made in MergeTargetPanel sets this flag, and Check runs again so the marker
            // can be hidden.
            Sender.UnlockCarLvGetReward.Subscribe(_1 =>
            {
                Check();
            }).AddTo(this);
        }).AddTo(this);




    }
    private void Check()
    {
        int unlockCarLv = ControlsBase<UserBaseInfoControl>.Instance.getUnlockCarLv();
        bool canShow = false;
        // Only the bracket that holds the current level is tested. For example, level 35 lies in
        // the 20–49 bracket, so only GetUnlockRewardLv_20 decides. Levels below 10 always hide the
        // marker.
        if (unlockCarLv >= 10)
        {
            if (unlockCarLv < 20)
            {
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_10 == 0)
                {
                    canShow = true;
                }
            }
            else if (unlockCarLv < 50)
            {
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_20 == 0)
                {
                    canShow = true;
                }
            }
            else if (unlockCarLv < 90)
            {
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_50 == 0)
                {
                    canShow = true;
                }
            }
            else
            {
                if (ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.GetUnlockRewardLv_90 == 0)
                {
                    canShow = true;
                }
            }
        }

        if (canShow)
        {
            Points.ShowCanvasGroup();
        }
        else
        {
            Points.HideCanvasGroup();
        }
    }
}
