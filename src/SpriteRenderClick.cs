/*
 * Raises onClick when the mouse button is released over this object's collider, unless a single
 * touch is over a UI element.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SpriteRenderClick : MonoBehaviour
{
    public UnityEvent onClick;

    private void OnMouseUp()
    {
        // With exactly one touch, a release over EventSystem UI is ignored, so UI drawn on top
        // blocks the click.
        if (Input.touchCount == 1)
        {
            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                return;
            }
        }
        onClick?.Invoke();
    }
}
