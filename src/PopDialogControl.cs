using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 在面板画布 Canvas/UIPanelCavas 上弹出提示和二级界面
/// </summary>
public class PopDialogControl : ControlsBase<PopDialogControl>
{
    const string TipsViewPath = "Prefab/Public/TipsView";

    /// <summary>
    /// 弹出提示: TipsView 约一秒后淡出并自行销毁
    /// </summary>
    public void popTipsView(string content)
    {
        GameObject tips = popSecPageDialog(TipsViewPath);
        if (tips.GetComponent<TipsView>() == null)
        {
            tips.AddComponent<TipsView>();
        }
        // TipsView 从 0 放大弹出
        tips.transform.localScale = Vector3.zero;
        tips.transform.Find("content").GetComponent<Text>().text = content;
    }

    /// <summary>
    /// 在面板画布上创建 path 处的预制体并返回
    /// </summary>
    public GameObject popSecPageDialog(string path)
    {
        return Object.Instantiate(Resources.Load<GameObject>(path), GameObject.Find("Canvas/UIPanelCavas").transform, false);
    }
}
