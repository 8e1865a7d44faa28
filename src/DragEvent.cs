/*
 * Receives begin-drag, drag and end-drag events for this object from the event system; it logs
 * begin and end, and dragging itself does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragEvent : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    void Start()
    {

    }

    //拖拽事件
    public void OnBeginDrag(PointerEventData eventData)//开始
    {
        Debug.Log("OnBeginDrag");
    }

    public void OnDrag(PointerEventData eventData)//拖动
    {
        
    }

    public void OnEndDrag(PointerEventData eventData)//结束
    {
        Debug.Log("OnEndDrag");
    }
}
