/*
 * Runs an action once, after the given number of seconds, using a UniRx timer.
 */
using System;
using UniRx;

public static class UniRxExtension
{
    /// <summary>
    /// time 秒后执行 action
    /// </summary>
    public static void DelayTime(float time, Action action)
    {
        // The subscription is not kept, so the pending action cannot be cancelled.
        Observable.Timer(TimeSpan.FromSeconds(time)).Subscribe(_ => action());
    }
}
