/// <summary>
/// 微信安卓层回调 (带服务器回传的文本, 如提现记录)
/// </summary>
public class WeChat_AndroidHelps
{
    public delegate void Callback(string message);
}
