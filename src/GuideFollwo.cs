using UnityEngine;

/// <summary>
/// 引导手指: stays on its Target every frame (the buy button, a panel button, the money truck),
/// and is hidden while there is no Target or the Target is gone.
/// </summary>
public class GuideFollwo : MonoBehaviour
{
    public Transform Target { get; set; }

    void LateUpdate()
    {
        if (Target == null)
        {
            transform.HideCanvasGroup();
            return;
        }
        transform.ShowCanvasGroup();
        transform.position = Target.position;
    }
}
