/*
 * Compares the lifetime count of completed daily tasks with a target chosen from the withdrawal
 * value and WithdrawDataType, then shows that count as a fill ratio and text.
 */
using UnityEngine;

public class Condition_TaskComplete : ConditionBase
{
    /// <summary>
    /// 累计完成每日任务数（时长成就）
    /// </summary>
    int mCompleteTarget;
    int mComplete;
    protected override bool CompleteCondition(float value)
    {
        // Stays 0 when the type or amount matches no case, and then the comparison below passes
        // for any count of zero or more.
        int target = 0;
        // Types 2 and 3 differ only at 0.3 (9 against 10). Type 1 uses lower targets from 20
        // upward, for example 260 instead of 340 at 20.
        switch (VersionSwitch.Instance.WithdrawDataType)
        {
            case 1:
                switch (value)
                {
                    case 0.3f: target = 9; break;
                    case 0.5f: target = 40; break;
                    case 1.5f: target = 80; break;
                    case 5f: target = 160; break;
                    case 20f: target = 260; break;
                    case 50f: target = 380; break;
                    case 100f: target = 500; break;
                    case 200f: target = 620; break;
                    default:
                        break;
                }

                break;
            case 2:
                switch (value)
                {
                    case 0.3f: target =9; break;
                    case 0.5f: target = 40; break;
                    case 1.5f: target = 80; break;
                    case 5f: target = 160; break;
                    case 20f: target = 340; break;
                    case 50f: target = 450; break;
                    case 100f: target = 600; break;
                    case 200f: target = 1000; break;
                    default:
                        break;
                }
                break;
            case 3:
                switch (value)
                {
                    case 0.3f: target = 10; break;
                    case 0.5f: target = 40; break;
                    case 1.5f: target = 80; break;
                    case 5f: target = 160; break;
                    case 20f: target = 340; break;
                    case 50f: target = 450; break;
                    case 100f: target = 600; break;
                    case 200f: target = 1000; break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
        mCompleteTarget = target;
        // Progress is the running total of completed daily tasks held in the user info record.
        mComplete = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.DayTaskCompletes;
        Debug.Log(mComplete + "-" + mCompleteTarget);
        return mComplete >= mCompleteTarget;

    }
    /// <summary>
    /// 更新显示
    /// </summary>
    protected override void InfoSetting()
    {
        // For example, 120 completed against a target of 160 fills the bar to 0.75.
        SchduleValue.fillAmount = (float)mComplete / mCompleteTarget;
        Info.text = $"完成每日任务总数进度{mComplete}/{mCompleteTarget}";
        Condition = $"每日任务完成总数需要到达{mCompleteTarget}";
    }
}
