/*
 * Fades a UI object in or out through a CanvasGroup. ShowByFade or HideByFade sets the start and
 * target alpha, input blocking and a callback. FixedUpdate then eases alpha toward the target,
 * snaps it once within 0.01 and invokes the callback. After a fade to zero it also deactivates the
 * object.
 */
using System;
using UnityEngine;


public class UIFadeInFadeOut : MonoBehaviour
{
    public float alphaSpeed = 2f;
    public float targetAlpha = 0f;

    CanvasGroup canvasGroup = null;
    System.Action callBack = null;
    bool isUpdate = false;

    void FixedUpdate()
    {
        if (canvasGroup == null)
        {
            return;
        }

        if (!isUpdate)
        {
            return;
        }

        if (targetAlpha != canvasGroup.alpha)
        {
            // Lerp covers a fixed fraction of the remaining gap each step. With alphaSpeed 2 and a
            // 0.02 s step that fraction is 4%, so a fade-in goes 0, 0.04, 0.0784 and so on, never
            // quite reaching 1. The 0.01 snap below is what ends the fade.
            canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, targetAlpha, alphaSpeed * Time.fixedDeltaTime);
            if (Mathf.Abs(targetAlpha - canvasGroup.alpha) <= 0.01f)
            {
                canvasGroup.alpha = targetAlpha;
                isUpdate = false;
                callBack?.Invoke();
                if (targetAlpha == 0f)
                {
                    this.transform.gameObject.SetActive(false);
                }
            }
        }
    }

    public void ShowByFade(System.Action cb)
    {
        if (canvasGroup == null)
        {
            // The CanvasGroup is added on the first call, so FixedUpdate does nothing before
            // either method has run.
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
        targetAlpha = 1;
        canvasGroup.alpha = 0;
        this.transform.gameObject.SetActive(true);
        canvasGroup.blocksRaycasts = true;
        callBack = cb;
        isUpdate = true;
    }

    public void HideByFade(System.Action cb)
    {
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
        targetAlpha = 0;
        canvasGroup.alpha = 1;
        this.transform.gameObject.SetActive(true);
        canvasGroup.blocksRaycasts = false;
        callBack = cb;
        isUpdate = true;
    }
}
