/*
 * Filters UI raycasts so that clicks inside the target image's rectangle pass through this graphic
 * and clicks elsewhere hit it; with no target set, every click hits.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 引导事件穿透
/// </summary>
public class GuidanceEventPenetrate : MonoBehaviour, ICanvasRaycastFilter
{
    private Image _targetImage;
    public void SetTargetImage(Image target)
    {
        _targetImage = target;
    }


    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (_targetImage == null)
            return true;
        return !RectTransformUtility.RectangleContainsScreenPoint(_targetImage.rectTransform, sp, eventCamera);
    }
}
