using System;
using System.Globalization;

/// <summary>
/// 时间工具。计时 (SetTime/GetTime...) 按游戏时钟 GameClock 计算, 时间存在 PlayerPrefs 的 "TIME_"+key 下:
/// 同名的 key (如 GAME_REDPACK_3) 还被当作 int 标记使用。
/// </summary>
public static class TimeExtension
{
    const string TimeKey = "TIME_";

    /// <summary>
    /// 当天 (游戏时钟) 的日期串, 用在每日的 key 里
    /// </summary>
    public static string GetToday()
    {
        return GameClock.GetGameTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 从现在开始计时
    /// </summary>
    public static void SetTime(string key)
    {
        PlayerPrefsExtension.SetPlayerPrefsString(TimeKey + key, GameClock.GetGameTime.DateTimeToString());
    }

    public static void DelateTimeKey(string key)
    {
        PlayerPrefsExtension.DelateKey(TimeKey + key);
    }

    /// <summary>
    /// SetTime 以来过去的秒数, 没有计时为 0
    /// </summary>
    public static int GetTimeInfo(string key)
    {
        string time = PlayerPrefsExtension.GetPlayerPrefsString(TimeKey + key);
        if (time.IsNullOrEmpty())
        {
            return 0;
        }
        return (GameClock.GetGameTime - time.StringToDateTime()).GetCountSeconds();
    }

    /// <summary>
    /// 倒计时 seconds 秒: 已到时返回 0, 否则返回剩余秒数的负数。没有计时则从现在开始计时 (返回 -seconds)。
    /// </summary>
    public static int GetTime(string key, int seconds)
    {
        if (PlayerPrefsExtension.GetPlayerPrefsString(TimeKey + key).IsNullOrEmpty())
        {
            SetTime(key);
            return -seconds;
        }
        int pass = GetTimeInfo(key);
        return pass >= seconds ? 0 : pass - seconds;
    }

    /// <summary>
    /// 过去的秒数减去 seconds (>= 0 表示已过了 seconds 秒); 没有计时返回 0。
    /// </summary>
    public static int GetTimeOver(string key, int seconds)
    {
        if (PlayerPrefsExtension.GetPlayerPrefsString(TimeKey + key).IsNullOrEmpty())
        {
            return 0;
        }
        return GetTimeInfo(key) - seconds;
    }

    public static string DateTimeToString(this DateTime self)
    {
        return self.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 解析 DateTimeToString 和 DateTime.ToString() 写下的时间
    /// </summary>
    public static DateTime StringToDateTime(this string self)
    {
        DateTime time;
        if (DateTime.TryParse(self, out time))
        {
            return time;
        }
        return DateTime.Parse(self, CultureInfo.InvariantCulture);
    }

    public static int GetCountSeconds(this TimeSpan self)
    {
        return (int)self.TotalSeconds;
    }

    /// <summary>
    /// 倒计时显示: 不足一小时 "mm:ss", 否则 "HH:mm:ss"
    /// </summary>
    public static string Second_TransFrom_Math(this int self)
    {
        if (self < 0)
        {
            self = 0;
        }
        TimeSpan span = TimeSpan.FromSeconds(self);
        return self < 3600 ? span.ToString(@"mm\:ss") : string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
    }

    /// <summary>
    /// 时长的文字: "X小时Y分钟", 不足一小时 "Y分钟", 不足一分钟 "Z秒"
    /// </summary>
    public static string SecondTransfrom(this int self)
    {
        int hours = self / 3600;
        int minutes = self % 3600 / 60;
        if (hours > 0)
        {
            return hours + "小时" + minutes + "分钟";
        }
        return minutes > 0 ? minutes + "分钟" : self % 60 + "秒";
    }

    /// <summary>
    /// 毫秒时间戳转本地时间
    /// </summary>
    public static DateTime ConvertIntDateTime_millisecond(this double self)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(self).ToLocalTime();
    }
}
