/*
 * Animates a dialog in and out. On open, a black mask fades to 0.65 alpha while the content node
 * scales from 0.4 to full size with an overshoot; on close, the reverse runs and then a callback
 * fires. The two live tweens are held in fields so that a new animation or destruction kills them
 * first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DialogActionComponent : MonoBehaviour
{
  public Image mMaskImage;
  public GameObject mActionNode;

  Tween mDOFade;
  Tween mDOScale;
  // Start is called before the first frame update
  void Start()
  {
    DialogIn();
  }

  void OnDestroy()
  {
    ClearTween();
  }

  void ClearTween()
  {
    if (mDOFade != null)
    {
      //参数设置false
      mDOFade.Kill(false);
      mDOFade = null;
    }

    if (mDOScale != null)
    {
      //参数设置false
      mDOScale.Kill(false);
      mDOScale = null;
    }
  }

  public void DialogIn()
  {
    ClearTween();
    if (mMaskImage != null)
    {
      mMaskImage.color = new Color(0, 0, 0, 0);
      mDOFade = mMaskImage.DOFade(0.65f, 0.3f);
      // Clearing the field on completion keeps ClearTween from killing a tween that has already
      // finished.
      mDOFade.onComplete = () => { mDOFade = null; };
    }

    if (mActionNode != null)
    {
      mActionNode.transform.localScale = Vector3.one * 0.4f;
      mDOScale = mActionNode.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
      mDOScale.onComplete = () => { mDOScale = null; };
    }
  }

  /// <summary>
  /// The callback runs once. It fires after the mask fade when a mask exists, otherwise after the
  /// scale, or at once when neither is set. Tweens killed by ClearTween do not complete, so an
  /// earlier DialogOut callback is dropped.
  /// </summary>
  public void DialogOut(Action cb)
  {
    ClearTween();
    if (mMaskImage == null && mActionNode == null)
    {
      cb?.Invoke();
      return;
    }
    if (mMaskImage != null)
    {
      mDOFade = mMaskImage.DOFade(0, 0.3f);
      mDOFade.onComplete = () =>
      {
        mDOFade = null;
        cb?.Invoke();
      };
    }
    if (mActionNode != null)
    {
      mDOScale = mActionNode.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack);
      mDOScale.onComplete = () =>
      {
        mDOScale = null;
        if (mMaskImage == null)
        {
          cb?.Invoke();
        }
      };
    }
  }
}
