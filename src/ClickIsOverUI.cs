/*
 * Answers whether a touch or screen point lies over UI, in three ways: the event system's own
 * pointer check for a finger ID, a raycast through every raycaster the current EventSystem knows,
 * or a raycast through one canvas's GraphicRaycaster. All three read EventSystem.current, so one
 * must exist in the scene. Instance is a shared static object, and the class keeps no other state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClickIsOverUI
{
    public static ClickIsOverUI Instance = new ClickIsOverUI();

    /// <summary>
    /// 检查手机触摸是否在UI上，游戏中最好使用这个方式来进行判定
    /// </summary>
    /// <param name="fingerID">触摸点ID
    /// <para>fingerId 参考 https://docs.unity3d.com/ScriptReference/EventSystems.EventSystem.IsPointerOverGameObject.html</para>
    /// <para>内存分析 https://docs.unity3d.com/Manual/MobileOptimizationPracticalScriptingOptimizations.html </para>
    /// </param>
    /// <returns></returns>
    public bool IsPointerOverUIObject(int fingerID)
    {
        return EventSystem.current.IsPointerOverGameObject(fingerID);
    }

    /// <summary>
    /// 检查鼠标触摸是否在UI上，游戏中最好使用这个方式来进行判定
    /// </summary>
    /// <param name="screenPosition">点击的屏幕位置，例如Input.mousePosition</param>
    /// <returns></returns>
    public bool IsPointerOverUIObject(Vector3 screenPosition)
    {
        // Only x and y of screenPosition are used; z is dropped.
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current) { position = new Vector3(screenPosition.x, screenPosition.y) };
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        // A hit from any raycaster registered with the event system counts, not only UI graphics.
        return results.Count > 0;
    }

    /// <summary>
    /// 检查鼠标触摸是否在UI上，游戏中最好使用这个方式来进行判定
    /// </summary>
    /// <param name="canvas">点击的我们的UI画布，我们要查询的父物体</param>
    /// <param name="screenPosition">点击的位置，鼠标触摸都有这个参数，我们传过去就是了</param>
    /// <returns></returns>
    public bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition)
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current) { position = screenPosition };
        // The canvas must carry a GraphicRaycaster, and only graphics under that canvas are
        // tested.
        GraphicRaycaster uiRaycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();
        List<RaycastResult> results = new List<RaycastResult>();
        uiRaycaster.Raycast(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
}
