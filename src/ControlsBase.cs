/// <summary>
/// 控制类的基类: Instance 与 Util.Singleton&lt;T&gt;.Instance 是同一个对象。
/// </summary>
public class ControlsBase<T> where T : class
{
    public static T Instance
    {
        get { return Util.Singleton<T>.Instance; }
    }
}
