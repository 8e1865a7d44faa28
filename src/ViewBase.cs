using UnityEngine;

/// <summary>
/// 界面基类: Instance 是场景里当前的那个界面, 销毁后按 Unity 的规则等于 null。
/// </summary>
public class ViewBase<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = this as T;
    }
}
