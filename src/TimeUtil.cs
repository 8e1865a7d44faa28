using System;

public static class TimeUtil
{
    /// <summary>
    /// 当前 Unix 时间戳: bSecond 为 true 时单位是秒, 否则毫秒
    /// </summary>
    public static long GetTimeStamp(bool bSecond)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;
        return bSecond ? now.ToUnixTimeSeconds() : now.ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// 秒数显示为 "HH:mm:ss"
    /// </summary>
    public static string GetSecondStrings(this long self)
    {
        if (self < 0)
        {
            self = 0;
        }
        return string.Format("{0:00}:{1:00}:{2:00}", self / 3600, self % 3600 / 60, self % 60);
    }
}
