using UnityEngine;

/// <summary>
/// 面板基类。UIPanelManager 在入栈/被覆盖/恢复/出栈时调用这四个方法;
/// 面板用 CanvasGroup 显示和隐藏 (出栈后未销毁的面板仍在 UIPanelCavas 下, 只是隐藏)。
/// </summary>
public class BasePanel : MonoBehaviour
{
    /// <summary>
    /// 弹出动画: 先放大到 ShowScale (EnterTime 秒), 再回到 1 (EnterResTime 秒)
    /// </summary>
    public static Vector3 ShowScale { get; } = new Vector3(1.1f, 1.1f, 1.1f);
    public static float EnterTime { get; } = 0.3f;
    public static float EnterResTime { get; } = 0.1f;

    public virtual void OnEnter()
    {
        transform.SetAsLastSibling();
        transform.ShowCanvasGroup();
    }

    /// <summary>
    /// 被新面板覆盖: 仍然可见, 但不再接收点击
    /// </summary>
    public virtual void OnPause()
    {
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public virtual void OnSume()
    {
        transform.ShowCanvasGroup();
    }

    public virtual void OnExit()
    {
        transform.HideCanvasGroup();
    }
}
