/*
 * Keeps a stack of open panels and a cache of created panels per type. PushPanel pauses the
 * current top, creates or reuses the requested panel and enters it; PopPanel exits the top and
 * resumes the panel below it. The cache and the stack are separate: DestroyPanel removes an entry
 * from the cache only, so a panel should already be popped when it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 面板栈。每种面板从预制体 Prefab/Panel/&lt;名字&gt; 创建一次, 放在 Canvas/UIPanelCavas 下
/// (名字为 "&lt;预制体名&gt;(Clone)"), 直到 DestroyPanel 把它销毁, 下次 PushPanel 再重新创建。
/// 预制体名就是面板脚本的类名; 只有下面两种类型的名字和类名不同。
/// </summary>
public class UIPanelManager : Util.Singleton<UIPanelManager>
{
    static readonly Dictionary<PanelType, string> mPanelPath = new Dictionary<PanelType, string>
    {
        { PanelType.OffLinePanel, "Prefab/Panel/OutLinePanel" },
        { PanelType.ContinueInverstPanel, "Prefab/Panel/ContinueIverstPanel" },
    };

    Dictionary<PanelType, BasePanel> mPanelDict = new Dictionary<PanelType, BasePanel>();
    Stack<BasePanel> mPanelStack = new Stack<BasePanel>();

    /// <summary>
    /// 栈顶面板暂停, 新面板入栈并进入
    /// </summary>
    public void PushPanel(PanelType type)
    {
        if (mPanelStack.Count > 0)
        {
            mPanelStack.Peek().OnPause();
        }
        BasePanel panel = GetPanel(type);
        // 先入栈再 OnEnter: OnEnter 里可能立刻 PopPanel (AddCoinsAdPanel)
        mPanelStack.Push(panel);
        panel.OnEnter();
    }

    /// <summary>
    /// 栈顶面板退出, 下面的面板恢复
    /// </summary>
    public void PopPanel()
    {
        if (mPanelStack.Count == 0)
        {
            return;
        }
        mPanelStack.Pop().OnExit();
        if (mPanelStack.Count > 0)
        {
            // OnSume is called only when a panel remains under the one just popped.
            mPanelStack.Peek().OnSume();
        }
    }

    /// <summary>
    /// 销毁该类型的面板 (各面板在 OnExit 里调用)
    /// </summary>
    public void DestroyPanel(PanelType type)
    {
        BasePanel panel;
        // An unknown or already destroyed type does nothing.
        if (mPanelDict.TryGetValue(type, out panel))
        {
            mPanelDict.Remove(type);
            Object.Destroy(panel.gameObject);
        }
    }

    public BasePanel GetPeekPanel()
    {
        return mPanelStack.Count > 0 ? mPanelStack.Peek() : null;
    }

    BasePanel GetPanel(PanelType type)
    {
        BasePanel panel;
        if (!mPanelDict.TryGetValue(type, out panel))
        {
            string path;
            if (!mPanelPath.TryGetValue(type, out path))
            {
                path = "Prefab/Panel/" + type;
            }
            // The prefab root must carry a BasePanel component; otherwise null is cached and the
            // OnEnter that follows in PushPanel throws.
            GameObject panelObject = Object.Instantiate(Resources.Load<GameObject>(path), GameObject.Find("Canvas/UIPanelCavas").transform, false);
            panel = panelObject.GetComponent<BasePanel>();
            mPanelDict.Add(type, panel);
        }
        return panel;
    }
}
