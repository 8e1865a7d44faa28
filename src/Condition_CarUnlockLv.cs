/*
 * Compares the highest unlocked car level with a target level chosen from the withdrawal value and
 * the current WithdrawDataType, then shows progress as a fill ratio and text.
 */
using UnityEngine;

public class Condition_CarUnlockLv : ConditionBase
{
    /// <summary>
    /// 车辆解锁累计等级
    /// </summary>
    int mTargetLv;
    int mLv;
   
    protected override bool CompleteCondition(float value)
    {
        Debug.Log(value);
        string lv = null;
        // Each data type from 1 to 3 maps the eight withdrawal amounts, from 0.3 to 200, to a
        // target level stored as a string; for example, type 2 with 5 gives "50". Any other type
        // or amount leaves lv null.
        switch (VersionSwitch.Instance.WithdrawDataType)
        {
            case 1:
                switch (value)
                {
                    case 0.3f: lv = "10"; break;
                    case 0.5f: lv = "17"; break;
                    case 1.5f: lv = "25"; break;
                    case 5f: lv = "35"; break;
                    case 20f: lv = "45"; break;
                    case 50f: lv = "55"; break;
                    case 100f: lv = "70"; break;
                    case 200f: lv = "85"; break;
                    default:
                        break;
                }

                break;
            case 2:
                switch (value)
                {
                    case 0.3f: lv = "10"; break;
                    case 0.5f: lv = "20"; break;
                    case 1.5f: lv = "35"; break;
                    case 5f: lv = "50"; break;
                    case 20f: lv = "60"; break;
                    case 50f: lv = "75"; break;
                    case 100f: lv = "85"; break;
                    case 200f: lv = "90"; break;
                    default:
                        break;
                }
                break;
            case 3:
                switch (value)
                {
                    case 0.3f: lv = "15"; break;
                    case 0.5f: lv = "30"; break;
                    case 1.5f: lv = "45"; break;
                    case 5f: lv = "60"; break;
                    case 20f: lv = "75"; break;
                    case 50f: lv = "80"; break;
                    case 100f: lv = "85"; break;
                    case 200f: lv = "90"; break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }


        // The string target is parsed here. With type 1 and value 1.5 the target is 25, so a car
        // level of 30 passes the check below.
        mTargetLv = lv.TryParseInt();
        mLv = Sender.UnlockCarLv.Value;
        Debug.Log(mLv + "-" + mTargetLv);
        return mLv >= mTargetLv;

    }

    protected override void InfoSetting()
    {
        // The cast to float makes 17/25 give 0.68 rather than integer 0. Unity clamps fillAmount
        // to 0..1, so a level above the target shows a full bar.
        SchduleValue.fillAmount = (float)mLv / mTargetLv;
        Info.text = $"当前车辆最高等级为{mLv}/{mTargetLv}级";
        Condition = $"车辆等级需达到{mTargetLv}级";
    }
}
