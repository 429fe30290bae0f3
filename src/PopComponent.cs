/*
 * Shows a modal dialog with a message and OK/Cancel callbacks. AddPopDialog plays the dialog's
 * enter action, fills in the text and stores the callbacks. ButtonEvent, wired with "ok" or
 * "cancel", plays a click sound, hides the root and calls the matching callback. The static
 * gManager holds the most recently awakened copy for GetInstance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopComponent : MonoBehaviour
{
    public GameObject rootNode;
    public Transform Animation_eject;
    public GameObject cancelBtn = null; //取消按钮
    public Text content = null; //内容
    public Text tittle = null; //标题
    public Text textOk = null; //ok文本
    public Text textCancel = null; //取消文本

    private Action cbOK = null;
    private Action cbCancel = null;
    public DialogActionComponent mDialogAction;

    static PopComponent gManager = null;
    public static PopComponent GetInstance()
    {
        return PopComponent.gManager;
    }

    // Use this for initialization
    void Awake()
    {
        gManager = this;
    }

    void Start()
    {

    }

    public void AddPopDialog(string content, Action cbOK, Action cbCancel, string okText = "", string cancelText = "")
    {
        mDialogAction.DialogIn();
        rootNode.SetActive(true);
        this.content.text = content;
        // When only a cancel callback is given, it is moved into the OK slot. The cancel button's
        // visibility below follows the cbCancel parameter rather than the stored field. So for
        // (null, onClose), OK runs onClose and a visible cancel button only closes the dialog.
        if (cbOK == null && cbCancel != null)
        {
            this.cbOK = cbCancel;
            this.cbCancel = cbOK;
        }
        else
        {
            this.cbOK = cbOK;
            this.cbCancel = cbCancel;
        }
        this.cancelBtn.SetActive(cbCancel != null);
    }

    /// <summary>
    /// Grows Animation_eject from zero scale by 0.1 every 0.01 s until its x scale reaches at least
    /// 1, which takes about ten steps.
    /// </summary>
    IEnumerator ShowUIAnimation()
    {
        if (Animation_eject == null)
        {
            yield break;
        }
        Animation_eject.localScale = new Vector3(0, 0, 1);
        float i = 0;
        while (Animation_eject.localScale.x < 1)
        {
            yield return new WaitForSeconds(0.01f);
            i += 0.1f;
            Animation_eject.localScale = new Vector3(i, i, 1);
        }
    }



    /// <summary>
    /// Any string other than "ok" or "cancel" still plays the click sound but leaves the dialog
    /// open.
    /// </summary>
    public void ButtonEvent(string content)
    {
        AudioManager.Instance.PlayDefaultClickSound();
        switch (content)
        {
            case "ok":
                rootNode.SetActive(false);
                if (cbOK != null)
                {
                    cbOK();
                }
                break;
            case "cancel":
                rootNode.SetActive(false);
                if (cbCancel != null)
                {
                    cbCancel();
                }
                break;
            default:
                break;
        }
    }
}
