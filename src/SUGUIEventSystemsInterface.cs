/*
 * Bundles the five UGUI pointer handler interfaces (enter, down, click, up, exit), so one
 * implementing component receives all of those pointer callbacks from the EventSystem.
 */
using UnityEngine.EventSystems;

/// <summary>
/// UGUI指针事件接口集合
/// </summary>
public interface SUGUIEventSystemsInterface : IPointerEnterHandler, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler, IPointerExitHandler, IEventSystemHandler
{
    void OnPointerEnter(PointerEventData eventData);
    void OnPointerDown(PointerEventData eventData);
    void OnPointerClick(PointerEventData eventData);
    void OnPointerUp(PointerEventData eventData);
    void OnPointerExit(PointerEventData eventData);
}
