/*
 * Plays DOTween delay, rotate, move, scale and fade animations on its own transform or on UI
 * graphics and sprites. Each one is built as a Sequence kept in a list, so the list can be paused,
 * resumed, and killed when the object is destroyed. Each method returns delay plus duration, so
 * callers can chain steps by summing the results. Fades over many objects find or add an instance
 * of this component on every target and call Fade on it, so each target owns and cleans up its own
 * sequences. Group fades add one more callback-only sequence here, timed to the same total.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CustomAnimCompoent : MonoBehaviour
{
  /// <summary>
  /// Sequences are added and never removed here; OnDestroy kills whichever remain.
  /// </summary>
  List<Sequence> mDotweenSequences = new List<Sequence>();
  // Start is called before the first frame update
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }

  private void OnDestroy()
  {
    //安全检查
    for (int i = 0; i < mDotweenSequences.Count; i++)
    {
      // Kill(false) stops each sequence without jumping to its end, so pending callbacks, such as
      // those from DelayEvent, do not run once the object is gone.
      if (mDotweenSequences[i] != null)
      {
        //参数设置false
        mDotweenSequences[i].Kill(false);
      }
    }
  }

  public void PlaySequence()
  {
    foreach (Sequence sequence in mDotweenSequences)
    {
      // Applies to every stored sequence, including ones that have already finished.
      sequence.Play();
    }
  }

  public void PauseSequence()
  {
    foreach (Sequence sequence in mDotweenSequences)
    {
      sequence.Pause();
    }
  }

  //延时调用
  public float DelayEvent(float delayTime, Action callBack)
  {
    // Only an interval followed by the callback. There is no tween duration, so the return is
    // delayTime alone: DelayEvent(1.5f, cb) returns 1.5.
    Sequence sequence = DOTween.Sequence();
    sequence.AppendInterval(delayTime);
    sequence.AppendCallback(() =>
    {
      callBack?.Invoke();
    });
    mDotweenSequences.Add(sequence);
    return delayTime;
  }

  //旋转
  public float Rotate(Vector3 endValue, float duration, float delayTime = 0f, Ease ease = Ease.Linear, Action callBack = null)
  {
    Sequence sequence = DOTween.Sequence();
    sequence.AppendInterval(delayTime);
    // DORotate takes Euler angles as the end value.
    sequence.Append(transform.DORotate(endValue, duration).SetEase(ease));
    sequence.AppendCallback(() =>
    {
      callBack?.Invoke();
    });
    mDotweenSequences.Add(sequence);
    return duration + delayTime;
  }

  public float MoveLocalPosition(Vector3 startValue, Vector3 endValue, float duration, float delayTime = 0f, Ease ease = Ease.Linear, Action callBack = null)
  {
    // The start position is applied at once, before the delay, so the object jumps there and waits
    // delayTime before moving.
    transform.localPosition = startValue;
    Sequence sequence = DOTween.Sequence();
    sequence.AppendInterval(delayTime);
    sequence.Append(transform.DOLocalMove(endValue, duration).SetEase(ease));
    sequence.AppendCallback(() =>
    {
      callBack?.Invoke();
    });
    mDotweenSequences.Add(sequence);
    return duration + delayTime;
  }

  public float ScaleUp(Vector3 endValue, float duration, float delayTime = 0f, Ease ease = Ease.Linear, Action callBack = null)
  {
    // Scale is zeroed immediately, so the object stays invisible through the delay before growing
    // to endValue.
    transform.localScale = Vector3.zero;
    // The lookup is on this same object; the sequence is stored in whichever instance GetComponent
    // returns.
    CustomAnimCompoent animCompoent = gameObject.GetComponent<CustomAnimCompoent>();
    if (animCompoent == null)
    {
      animCompoent = gameObject.AddComponent<CustomAnimCompoent>();
    }
    animCompoent.Scale(endValue, duration, delayTime, ease, callBack);
    return duration + delayTime;
  }

  /// <summary>
  /// Works like ScaleUp, except it starts from the current scale instead of zero.
  /// </summary>
  public float ScaleDown(Vector3 endValue, float duration, float delayTime = 0f, Ease ease = Ease.Linear, Action callBack = null)
  {
    CustomAnimCompoent animCompoent = gameObject.GetComponent<CustomAnimCompoent>();
    if (animCompoent == null)
    {
      animCompoent = gameObject.AddComponent<CustomAnimCompoent>();
    }
    animCompoent.Scale(endValue, duration, delayTime, ease, callBack);
    return duration + delayTime;
  }

  public float Scale(Vector3 endValue, float duration, float delayTime = 0f, Ease ease = Ease.Linear, Action callBack = null)
  {
    Sequence sequence = DOTween.Sequence();
    sequence.AppendInterval(delayTime);
    // Scale(Vector3.one, 0.3f, 0.2f) waits 0.2 s, scales over 0.3 s, then calls back, and returns
    // 0.5.
    sequence.Append(transform.DOScale(endValue, duration).SetEase(ease));
    sequence.AppendCallback(() =>
    {
      callBack?.Invoke();
    });
    mDotweenSequences.Add(sequence);
    return duration + delayTime;
  }

  //渐变显示
  public float FadeInAll(float duration, float delayTime = 0f, Ease ease = Ease.Linear, Action callBack = null)
  {
    // GetComponentsInChildren includes this object itself and, by default, skips inactive objects.
    Image[] images = GetComponentsInChildren<Image>();
    Text[] texts = GetComponentsInChildren<Text>();
    SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();

    foreach (Image image in images)
    {
      if (!image.gameObject.activeSelf)
      {
        continue;
      }
      // The current alpha becomes the fade target. For example, an image at alpha 0.8 is set to 0
      // now and then faded back to 0.8.
      float startAlpha = image.color.a;
      image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
      CustomAnimCompoent animCompoent = image.GetComponent<CustomAnimCompoent>();
      if (animCompoent == null)
      {
        animCompoent = image.gameObject.AddComponent<CustomAnimCompoent>();
      }
      // No callback is passed per target; the single callback comes from the sequence built after
      // the loops.
      animCompoent.Fade(startAlpha, duration, delayTime, ease);
    }

    foreach (Text text in texts)
    {
      if (!text.gameObject.activeSelf)
      {
        continue;
      }
      float startAlpha = text.color.a;
      text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
      CustomAnimCompoent animCompoent = text.GetComponent<CustomAnimCompoent>();
      if (animCompoent == null)
      {
        animCompoent = text.gameObject.AddComponent<CustomAnimCompoent>();
      }
      animCompoent.Fade(startAlpha, duration, delayTime, ease);
    }

    foreach (SpriteRenderer sprite in sprites)
    {
      if (!sprite.gameObject.activeSelf)
      {
        continue;
      }
      float startAlpha = sprite.color.a;
      sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
      CustomAnimCompoent animCompoent = sprite.GetComponent<CustomAnimCompoent>();
      if (animCompoent == null)
      {
        animCompoent = sprite.gameObject.AddComponent<CustomAnimCompoent>();
      }
      animCompoent.Fade(startAlpha, duration, delayTime, ease);
    }
    //发送一个回调
    Sequence sequence = DOTween.Sequence();
    // Timed to the shared total rather than waiting on the per-target fades, so it fires after
    // duration + delayTime even when no target was found.
    sequence.AppendInterval(duration + delayTime);
    sequence.AppendCallback(() =>
    {
      callBack?.Invoke();
    });
    mDotweenSequences.Add(sequence);
    return duration + delayTime;
  }

  //渐变显示
  public float FadeIn(float duration, float delayTime = 0f, Ease ease = Ease.Linear, Action callBack = null)
  {
    // Only this object is faded, and only the first of Image, Text or SpriteRenderer found,
    // checked in that order. If none exists, nothing is scheduled and callBack is not called, yet
    // the total is still returned.
    if (transform.GetComponent<Image>() != null)
    {
      Image image = transform.GetComponent<Image>();
      float startAlpha = image.color.a;
      image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
      CustomAnimCompoent animCompoent = image.GetComponent<CustomAnimCompoent>();
      if (animCompoent == null)
      {
        animCompoent = image.gameObject.AddComponent<CustomAnimCompoent>();
      }
      // Here the callback goes to Fade itself, so it fires when that fade ends.
      animCompoent.Fade(startAlpha, duration, delayTime, ease, callBack);
    }
    else if (transform.GetComponent<Text>() != null)
    {
      Text text = transform.GetComponent<Text>();
      float startAlpha = text.color.a;
      text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
      CustomAnimCompoent animCompoent = text.GetComponent<CustomAnimCompoent>();
      if (animCompoent == null)
      {
        animCompoent = text.gameObject.AddComponent<CustomAnimCompoent>();
      }
      animCompoent.Fade(startAlpha, duration, delayTime, ease, callBack);
    }
    else if (transform.GetComponent<SpriteRenderer>() != null)
    {
      SpriteRenderer sprite = transform.GetComponent<SpriteRenderer>();
      float startAlpha = sprite.color.a;
      sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
      CustomAnimCompoent animCompoent = sprite.GetComponent<CustomAnimCompoent>();
      if (animCompoent == null)
      {
        animCompoent = sprite.gameObject.AddComponent<CustomAnimCompoent>();
      }
      animCompoent.Fade(startAlpha, duration, delayTime, ease, callBack);
    }
    return duration + delayTime;
  }

  //渐变隐藏
  public float FadeOut(float duration, float delayTime = 0f, Ease ease = Ease.Linear, Action callBack = null)
  {
    // Unlike FadeInAll, targets are not filtered by activeSelf and alpha is not reset, so each
    // target fades from its current alpha to 0.
    Image[] images = GetComponentsInChildren<Image>();
    Text[] texts = GetComponentsInChildren<Text>();
    SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();

    foreach (Image image in images)
    {
      CustomAnimCompoent animCompoent = image.GetComponent<CustomAnimCompoent>();
      if (animCompoent == null)
      {
        animCompoent = image.gameObject.AddComponent<CustomAnimCompoent>();
      }
      animCompoent.Fade(0, duration, delayTime, ease);
    }

    foreach (Text text in texts)
    {
      CustomAnimCompoent animCompoent = text.GetComponent<CustomAnimCompoent>();
      if (animCompoent == null)
      {
        animCompoent = text.gameObject.AddComponent<CustomAnimCompoent>();
      }
      animCompoent.Fade(0, duration, delayTime, ease);
    }

    foreach (SpriteRenderer sprite in sprites)
    {
      CustomAnimCompoent animCompoent = sprite.GetComponent<CustomAnimCompoent>();
      if (animCompoent == null)
      {
        animCompoent = sprite.gameObject.AddComponent<CustomAnimCompoent>();
      }
      animCompoent.Fade(0, duration, delayTime, ease);
    }
    //发送一个回调
    {
      // A callback-only sequence timed to the same total, as in FadeInAll.
      Sequence sequence = DOTween.Sequence();
      sequence.AppendInterval(duration + delayTime);
      sequence.AppendCallback(() =>
      {
        callBack?.Invoke();
      });
      mDotweenSequences.Add(sequence);
    }
    return duration + delayTime;
  }

  /// <summary>
  /// Picks one graphic on this object with priority Image, then Text, then SpriteRenderer. endValue
  /// is the target alpha, and the return is the total: Fade(0, 0.5f, 0.2f) returns 0.7.
  /// </summary>
  public float Fade(float endValue, float duration, float delayTime = 0f, Ease ease = Ease.Linear, Action callBack = null)
  {
    Image image = gameObject.GetComponent<Image>();
    Text text = gameObject.GetComponent<Text>();
    SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
    // Created before the checks, but stored only when a target is found.
    Sequence sequence = DOTween.Sequence();
    if (image != null)
    {
      sequence.AppendInterval(delayTime);
      sequence.Append(image.DOFade(endValue, duration));
      sequence.AppendCallback(() =>
      {
        callBack?.Invoke();
      });
      mDotweenSequences.Add(sequence);
    }
    else if (text != null)
    {
      sequence.AppendInterval(delayTime);
      sequence.Append(text.DOFade(endValue, duration));
      sequence.AppendCallback(() =>
      {
        callBack?.Invoke();
      });
      mDotweenSequences.Add(sequence);
    }
    else if (sprite != null)
    {
      sequence.AppendInterval(delayTime);
      sequence.Append(sprite.DOFade(endValue, duration));
      sequence.AppendCallback(() =>
      {
        callBack?.Invoke();
      });
      mDotweenSequences.Add(sequence);
    }
    return duration + delayTime;
  }
}
