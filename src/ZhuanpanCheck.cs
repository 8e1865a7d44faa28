/*
 * Drives the turntable red dot. The dot is hidden at Start. Every three seconds afterwards it is
 * shown only when the player has reached the turntable unlock level and TodayFreeLottery is below
 * 10.
 */
using UniRx;
using UnityEngine;





/// <summary>
/// 转盘红点
/// </summary>
public class ZhuanpanCheck : MonoBehaviour
{
    public Transform RedPoint;

    // Start is called before the first frame update
    void Start()
    {
        RedPoint.HideCanvasGroup();
        var isShow=false;
      
        // The first check runs three seconds after Start, so the dot stays hidden until then.
        Observable.Interval(System.TimeSpan.FromSeconds(3)).Subscribe(_ =>
        {
            // Reset on every tick, so a player below the unlock level always gets the dot hidden.
            isShow = false;
            if (Sender.PlayerLv.Value < LevelUnlockInfo.Unlock_TurnTable)
            {
                
            }
            else
            {
               var mCount = ControlsBase<UserBaseInfoControl>.Instance.m_UserInfo.TodayFreeLottery;
                if (mCount < 10)
                {
                    isShow = true;
                }

            }
            if (isShow)
            {
                RedPoint.ShowCanvasGroup();
            }
            else
            {
                RedPoint.HideCanvasGroup();
            }
              
        }).AddTo(this);
    }
}
