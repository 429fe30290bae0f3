// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer events and their handler
// interfaces. No devices here: EventSystem.Click raises what a tap on an object would. Not Unity's code.
using System;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class AbstractEventData
    {
        public bool used { get; private set; }
        public void Use() => used = true;
    }

    public class BaseEventData : AbstractEventData
    {
        /// <summary>
        /// The event system passed in is dropped in this stub, unlike Unity, which keeps it so the
        /// event data can reach the current input module and the selected object.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public int pointerId { get; set; }
        public GameObject pointerPress { get; set; }
    }

    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; private set; }

        void Awake() => current = this;

        /// <summary>
        /// Both overloads give false in this stub wherever the pointer is, unlike Unity, which asks
        /// the input module whether the pointer is over a UI object.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;

        /// <summary>
        /// A tap on an object at a screen point: pointer down, up and click go to the handlers on the
        /// object, or on its nearest parent that has one, as the engine's input module sends them.
        /// </summary>
        public static void Click(GameObject target, Vector2 screenPosition)
        {
            var data = new PointerEventData(null) { position = screenPosition, pressPosition = screenPosition, pointerPress = target };
            Input.mousePosition = screenPosition;
            Raise<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Raise<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            Raise<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        }

        /// <summary>A drag on an object from one screen point to another.</summary>
        public static void Drag(GameObject target, Vector2 from, Vector2 to)
        {
            var data = new PointerEventData(null) { position = from, pressPosition = from, pointerPress = target };
            Input.mousePosition = from;
            Raise<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Raise<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
            data.position = to;
            Input.mousePosition = to;
            data.delta = to - from;
            Raise<IDragHandler>(target, h => h.OnDrag(data));
            Raise<IEndDragHandler>(target, h => h.OnEndDrag(data));
            Raise<IPointerUpHandler>(target, h => h.OnPointerUp(data));
        }

        static void Raise<T>(GameObject target, Action<T> call) where T : class
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.GetComponents<T>();
                if (handlers.Length == 0) continue;
                foreach (T h in handlers)
                {
                    try { call(h); }
                    catch (Exception e) { Engine.LogException(e); }
                }
                return;
            }
        }
    }
}
