using DG.Tweening;

using UnityEngine;

//Dotween拓展
public static class DoTweenExtension
{
    /// <summary>
    /// 特色落下放大动画
    /// </summary>
    /// <param name="mtrans"></param>
    /// <param name="duration"></param>
    /// <param name="skipTimes"></param>
    /// <param name="skipSpeed"></param>
    public static void DoAnimation_heartbeat(this Transform mtrans, float duration, int skipTimes,float skipSpeed)
    {
    }
}
