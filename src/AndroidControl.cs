/// <summary>
/// 安卓层回调 (广告结果等)
/// </summary>
public class AndroidControl
{
    public delegate void Callback();
}
