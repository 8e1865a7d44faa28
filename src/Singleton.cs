using System;

namespace Util
{
    /// <summary>
    /// 普通类(非 MonoBehaviour)的单例, 第一次访问时创建 (允许非 public 的构造函数)。
    /// 类自己的 X.Instance 可写成 Util.Singleton&lt;X&gt;.Instance, 两种访问得到同一个对象;
    /// ControlsBase&lt;T&gt; 也存放在这里。
    /// </summary>
    public class Singleton<T> where T : class
    {
        static T mInstance;

        public static T Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = (T)Activator.CreateInstance(typeof(T), true);
                }
                return mInstance;
            }
        }
    }
}
