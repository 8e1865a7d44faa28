/*
 * Extension helpers for UI lookups and visibility. The getters fetch Text, Image or Button
 * components from a Transform, optionally by a child path. Visibility is switched through a
 * CanvasGroup instead of SetActive, so hidden objects keep their scripts and layout running but
 * neither show nor take clicks. GetCanvasGroup adds the group on demand, so the Show, Hide and
 * IsShow calls work on any object. The remaining helpers rebuild a layout, attach EventTrigger
 * listeners and set the clipboard.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// UI 的扩展方法。Show/HideCanvasGroup 用 CanvasGroup 显示/隐藏 (alpha 与点击), 没有 CanvasGroup 时添加一个。
/// </summary>
public static class UIExtension
{
    public static Text GetText(this Transform self, string path = null)
    {
        // A null path reads the component on self; a path that finds no child makes the
        // GetComponent call throw.
        return (path == null ? self : self.Find(path)).GetComponent<Text>();
    }

    /// <summary>
    /// 子物体 "Text" 上的 Text
    /// </summary>
    public static Text GetChiText(this Transform self)
    {
        return self.Find("Text").GetComponent<Text>();
    }

    public static Image GetImage(this Transform self)
    {
        return self.GetComponent<Image>();
    }

    public static Button GetButton(this Transform self)
    {
        return self.GetComponent<Button>();
    }

    public static Button GetButton(this GameObject self)
    {
        return self.GetComponent<Button>();
    }

    public static void SetTransfromImage(this Transform self, Sprite sprite)
    {
        self.GetComponent<Image>().sprite = sprite;
    }

    public static void SetImage(this Image self, Sprite sprite)
    {
        self.sprite = sprite;
    }

    public static void ShowCanvasGroup(this Transform self)
    {
        SetCanvasGroup(self.gameObject, true);
    }

    public static void ShowCanvasGroup(this GameObject self)
    {
        SetCanvasGroup(self, true);
    }

    public static void HideCanvasGroup(this Transform self)
    {
        SetCanvasGroup(self.gameObject, false);
    }

    public static void HideCanvasGroup(this GameObject self)
    {
        SetCanvasGroup(self, false);
    }

    // GuidePanel 通过 using static 直接调用 ShowCanvasGroup(x)/HideCanvasGroup(x) (x 为 Transform 或 GameObject),
    // 这种写法找不到扩展方法
    public static void ShowCanvasGroup(UnityEngine.Object self)
    {
        // The argument is tried as a GameObject first and is otherwise cast to Component for its
        // gameObject; any other Object type throws InvalidCastException.
        SetCanvasGroup(self as GameObject ?? ((Component)self).gameObject, true);
    }

    public static void HideCanvasGroup(UnityEngine.Object self)
    {
        SetCanvasGroup(self as GameObject ?? ((Component)self).gameObject, false);
    }

    public static bool IsShowCanvasGroup(this Transform self)
    {
        // An object without a CanvasGroup gets one with alpha 1 here, so it reports as shown.
        return GetCanvasGroup(self.gameObject).alpha > 0;
    }

    static void SetCanvasGroup(GameObject target, bool show)
    {
        CanvasGroup group = GetCanvasGroup(target);
        // interactable and blocksRaycasts follow alpha, so a hidden element neither takes clicks
        // nor blocks clicks meant for elements beneath it.
        group.alpha = show ? 1 : 0;
        group.interactable = show;
        group.blocksRaycasts = show;
    }

    static CanvasGroup GetCanvasGroup(GameObject target)
    {
        CanvasGroup group = target.GetComponent<CanvasGroup>();
        if (group == null)
        {
            group = target.AddComponent<CanvasGroup>();
        }
        return group;
    }

    public static void DestroyTrans(this Transform self)
    {
        UnityEngine.Object.Destroy(self.gameObject);
    }

    /// <summary>
    /// 放到同级最后 (显示在最上层)
    /// </summary>
    public static void SettingLast(this Transform self)
    {
        self.SetAsLastSibling();
    }

    /// <summary>
    /// 文字改变后立即重新排列水平布局
    /// </summary>
    public static void Refresh_HorizontalLayoutGroup(Transform self)
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(self as RectTransform);
    }

    public static void AddTriggersListener(this GameObject self, EventTriggerType type, Action<BaseEventData> action)
    {
        // Entries are appended, so calling this twice for one event type runs both actions.
        EventTrigger trigger = self.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = self.AddComponent<EventTrigger>();
        }
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(data => action(data));
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// 复制到剪贴板
    /// </summary>
    public static void SetCopy(this string self)
    {
        GUIUtility.systemCopyBuffer = self;
    }
}
