/*
 * Parses numbers with the invariant culture and returns 0 on any failure, so a bad value and a
 * real 0 look the same to callers.
 */
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// 数字解析 (不区分地区, 小数点为 '.'); 解析不了的值为 0
/// </summary>
public static class TryParseExtension
{
    public static int TryParseInt(this string self)
    {
        int value;
        return int.TryParse(self, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    public static double TryParseDouble(this string self)
    {
        double value;
        return double.TryParse(self, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    public static float TryParseFloat(this string self)
    {
        float value;
        return float.TryParse(self, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    /// <summary>
    /// 取出文本中的第一串数字 (如服务器返回的时间戳)
    /// </summary>
    public static string AutoCheckString(string self)
    {
        // Returns the first run of digits, or an empty string when there is none; a null input
        // throws.
        return Regex.Match(self, @"\d+").Value;
    }
}
