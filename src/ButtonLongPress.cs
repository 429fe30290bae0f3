/*
 * Turns pointer input on a UI Image into click, long-press, release, enter and exit events, and
 * swaps the Image between a normal and a pressed sprite. Pointer down schedules OnLongPress after
 * holdTime. Pointer up cancels that schedule, then fires click if the long press has not run yet,
 * and otherwise may fire the release event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonLongPress : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
  [Tooltip("How long must pointer be down on this object to trigger a long press")]
  [SerializeField] private float holdTime = 0.02f;

  [Tooltip("点击事件")]
  public UnityEvent onClick = new UnityEvent();
  [Tooltip("长按事件")]
  public UnityEvent onLongPress = new UnityEvent();
  [Tooltip("抬起事件")]
  public UnityEvent onUpPress = new UnityEvent();
  [Tooltip("进入事件")]
  public UnityEvent onEnterEvent = new UnityEvent();
  [Tooltip("出去事件")]
  public UnityEvent onExitEvent = new UnityEvent();

  private bool held = false;
  private bool isEnter = false;
  public Sprite mNormalSprite;
  public Sprite mPressedSprite;
  /// <summary>
  /// Fetched from this same object in Start, so every pointer handler needs an Image here.
  /// </summary>
  Image mButtonImage;
  public void Start()
  {
    mButtonImage = GetComponent<Image>();
  }

  public void OnPointerDown(PointerEventData eventData)
  {
    mButtonImage.sprite = mPressedSprite;
    held = false;
    // Scheduled by method name, so the string must keep matching the OnLongPress method.
    Invoke("OnLongPress", holdTime);
  }

  public void OnPointerUp(PointerEventData eventData)
  {
    CancelInvoke("OnLongPress");
    mButtonImage.sprite = mNormalSprite;
    // held is true only if OnLongPress ran before release. The release event is further gated on
    // isEnter, which only OnPointerEnter sets to true.
    if (held)
    {
      if (!isEnter)
      {
        onUpPress?.Invoke();
      }
    }
    else
    {
      onClick?.Invoke();
    }
  }

  public void OnPointerExit(PointerEventData eventData)
  {
    // GetPersistentEventCount counts only listeners set in the Inspector, so listeners added with
    // AddListener at runtime do not make exit handling run.
    if (onExitEvent.GetPersistentEventCount() <= 0)
    {
      return;
    }
    mButtonImage.sprite = mNormalSprite;
    isEnter = false;
    onExitEvent?.Invoke();
  }

  public void OnPointerEnter(PointerEventData eventData)
  {
    // Same Inspector-only gate as exit; without it isEnter stays false.
    if (onEnterEvent.GetPersistentEventCount() <= 0)
    {
      return;
    }
    mButtonImage.sprite = mPressedSprite;
    isEnter = true;
    onEnterEvent?.Invoke();
  }

  public void OnPointerClick(PointerEventData eventData)
  {
  }

  void OnLongPress()
  {
    mButtonImage.sprite = mPressedSprite;
    held = true;
    onLongPress?.Invoke();
  }

  public void SetHoldTime(float delayTime)
  {
    holdTime = delayTime;
  }
}
