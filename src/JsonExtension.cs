using System.Globalization;
using LitJson;

/// <summary>
/// 向 LitJson 注册配置表需要的转换: 超出 int 的整数写入 double, 数字写入 string 字段 (如 RewardNumber)
/// </summary>
public static class JsonExtension
{
    public static void Extension()
    {
        JsonMapper.RegisterImporter<long, double>(value => value);
        JsonMapper.RegisterImporter<int, string>(value => value.ToString(CultureInfo.InvariantCulture));
        JsonMapper.RegisterImporter<long, string>(value => value.ToString(CultureInfo.InvariantCulture));
        JsonMapper.RegisterImporter<double, string>(value => value.ToString(CultureInfo.InvariantCulture));
    }
}
