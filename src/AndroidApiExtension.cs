/// <summary>
/// 安卓设备接口
/// </summary>
public class AndroidApiExtension
{
    /// <summary>
    /// 设备号
    /// </summary>
    public static string IMEI
    {
        get { return Android.Device.Imei; }
    }
}
