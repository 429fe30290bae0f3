/*
 * Forwards UI pointer-click and end-drag events on a GameObject to two public delegates, passing
 * that GameObject and the event data. A delegate left null is skipped. GetListener reuses a
 * listener already on the object, so repeated calls share one component and its delegates.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace SydaVan.UI
{
    /// <summary>
    /// UI事件监听，挂在需要监听的物体上
    /// </summary>
    public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IEndDragHandler
    {
        public delegate void VoidDelegate(GameObject go, BaseEventData eventData);

        public VoidDelegate onClick;
        public VoidDelegate onEndDrag;

        /// <summary>
        /// 获取物体上的监听，没有则添加
        /// </summary>
        public static EventTriggerListener GetListener(GameObject go)
        {
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (listener == null)
            {
                listener = go.AddComponent<EventTriggerListener>();
            }
            return listener;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            onClick?.Invoke(gameObject, eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            onEndDrag?.Invoke(gameObject, eventData);
        }
    }
}
