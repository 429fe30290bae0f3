/*
 * BaseDialog gives each dialog a parameter dictionary and a closing flag, and DialogManager
 * instantiates dialog prefabs under its own GameObject. Each dialog is registered under a custom
 * key or, by default, its resource path, and the loaded prefab is cached under the same key so
 * later creations skip loading. Destroying unregisters the dialog and can drop the cached prefab.
 * The object is removed after an exit animation when one is present. The spinner, pop-up and tip
 * helpers only forward to their own component singletons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseDialog : MonoBehaviour
{
    private Dictionary<string, object> parameters;
    /// <summary>
    /// Set to true by DestroyDialog before the GameObject is destroyed, which can be later when an
    /// exit animation plays first.
    /// </summary>
    private bool isDestroy = false;

    /// <summary>
    /// Returns null both when the key is absent and when no dictionary was set, so callers cannot
    /// tell a stored null from a missing entry.
    /// </summary>
    protected object GetParameter(string key)
    {
        if (null == parameters || !parameters.ContainsKey(key))
        {
            return null;
        }
        return parameters[key];
    }

    public void SetParameter(Dictionary<string, object> parameters)
    {
        this.parameters = parameters;
    }

    public void SetDestroy(bool isDestroy)
    {
        this.isDestroy = isDestroy;
    }

    public bool GetDestroy()
    {
        return this.isDestroy;
    }
}

public class DialogManager : MonoBehaviour
{
    public Canvas UI_CANVAS;
    public static DialogManager Instance;
    private Dictionary<string, BaseDialog> createdDialogs = new Dictionary<string, BaseDialog>();
    private Dictionary<string, GameObject> loadedDialogPrefabs = new Dictionary<string, GameObject>();
    private GameObject dialogNode = null;

    private void Awake()
    {
        Instance = this;
        this.dialogNode = this.gameObject;
    }

    //DialogComponent分为两类，第一类是普通的dialog，第二类是用于显示全局保持存在的组件，需要在销毁dialog时，进行继承的保留
    
    ///<summary>
    ///创建普通弹窗对话框
    ///dialogRes:具体弹窗资源，需要从resources开始到后缀名之前，例如:UI/dialog/DialogTest
    ///parameters：向弹窗传递的参数
    ///customKey：弹窗的自定义key
    ///</summary>
    public void CreateDialog(string dialogRes, Dictionary<string, object> parameters = null, string customKey = null)
    {
        if (dialogRes.Length == 0)
        {
            Debug.LogError("invail dialog res:" + dialogRes);
            return;
        }

        string[] paths = dialogRes.Split('/');
        // The component to look up is named after the last path segment up to its first dot:
        // "UI/dialog/DialogTest" gives "DialogTest". The dialog script's class must bear that
        // name.
        string dialogName = paths[paths.Length - 1].Split('.')[0];
        // The key the dialog and its prefab are registered under.
        string dialogKey = customKey ?? dialogRes;

        // A dialog already open under this key is not created again. It is moved to the last
        // sibling position, which draws it above its siblings, and only its parameter dictionary
        // is replaced.
        if (this.createdDialogs.ContainsKey(dialogKey))
        {
            Debug.LogError("dialog exist:" + dialogRes);
            BaseDialog createdDialog= this.createdDialogs[dialogKey];
            createdDialog.transform.SetAsLastSibling(); 
            createdDialog.SetParameter(parameters);
            return;
        }

        GameObject prefabs = null;
        // The prefab cache and the dialog registry use the same key, so two custom keys for one
        // resource each load and cache it separately.
        if (this.loadedDialogPrefabs.ContainsKey(dialogKey))
        {
            //通过prefabs缓存，不重复载入资源
            prefabs = this.loadedDialogPrefabs[dialogKey];
        }
        else
        {
            prefabs = ResourceManager.Instance.LoadResource<GameObject>(dialogRes);
            if (customKey == null)
            {
                this.loadedDialogPrefabs.Add(dialogRes, prefabs);
            }
            else 
            {
                this.loadedDialogPrefabs.Add(customKey, prefabs);
            }
        }

        if (!prefabs)
        {
            Debug.LogError("invail dialog res:" + dialogRes);
            return;
        }

        prefabs = GameObject.Instantiate(prefabs);
        BaseDialog dialog = prefabs.GetComponent(dialogName) as BaseDialog;
        if (!dialog)
        {
            Debug.LogError("not find dialog script:" + dialogRes);
            // Only the instance is discarded; the prefab stays cached under its key.
            GameObject.Destroy(prefabs);
            return;
        }
        dialog.SetParameter(parameters);
        // worldPositionStays false keeps the prefab's local position and layout relative to the
        // new parent.
        dialog.transform.SetParent(dialogNode.transform,false);

        //查看是否是自定义的key，如果自定义key ，通过自定义key进行管理
        if (customKey != null)
        {
            this.createdDialogs.Add(customKey, dialog);
        }
        else 
        {
            this.createdDialogs.Add(dialogRes, dialog);
        }
        Debug.Log("create dialog:" + dialogRes);
    }

    ///<summary>
    ///通过Base脚本来销毁某个dialog
    ///isClearPrefabs：是否清除缓存中的prefabs资源
    ///</summary>
    public bool DestroyDialog(BaseDialog baseDialog, bool isClearPrefabs = false)
    {
        if (!baseDialog)
        {
            return true;
        }

        string dialogRes = null;
        // Reverse lookup by value is a linear scan. A dialog not registered here is still flagged
        // and destroyed, just with a warning.
        foreach (KeyValuePair<string, BaseDialog> pair in this.createdDialogs)
        {
            if (pair.Value == baseDialog)
            {
                dialogRes = pair.Key;
                break;
            }
        }

        if (dialogRes == null)
        {
            Debug.LogWarning("destroy dialog not find");
        }

        baseDialog.SetDestroy(true);
        if (dialogRes != null)
        {
            this.createdDialogs.Remove(dialogRes);
        }

        // The cached prefab can only be dropped when the dialog's key was found.
        if (isClearPrefabs && dialogRes != null)
        {
            this.loadedDialogPrefabs.Remove(dialogRes);
        }
        Debug.Log("destroy dialog:" + dialogRes);

        //如果节点上有弹窗出场动画，先播放动画，再删除物体
        DialogActionComponent dialogActionComponent = baseDialog.GetComponent<DialogActionComponent>();
        // With a DialogActionComponent, the destroy waits for its DialogOut callback. The object
        // lives on during the exit animation while already being unregistered.
        if (dialogActionComponent != null)
        {
            dialogActionComponent.DialogOut(() =>
            {
                GameObject.Destroy(baseDialog.gameObject);//关闭对话框
            });
        }
        else
        {
            GameObject.Destroy(baseDialog.gameObject);
        }


        return true;
    }

    ///<summary>
    ///通过resources路径来销毁某个dialog
    ///isClearPrefabs：是否清除缓存中的prefabs资源
    ///</summary>
    public bool DestroyDialog(string dialogRes, bool isClearPrefabs = false)
    {
        BaseDialog baseDialog;
        // TryGetValue leaves baseDialog null for an unknown key. This overload then returns false,
        // unlike the object overload, which returns true for null.
        this.createdDialogs.TryGetValue(dialogRes, out baseDialog);
        if (!baseDialog)
        {
            Debug.LogError("not find dialog:" + dialogRes);
            return false;
        }
        return DestroyDialog(baseDialog, isClearPrefabs);
    }

    ///<summary>
    ///销毁所有的弹窗
    ///exceptArr：带剔除的弹窗路径数组，如果传空，那么会销毁场景上所有的弹窗，但是如果自定义key不是弹窗的Resources开始到后缀名之前的路径，则无法被销毁
    ///isClearPrefabs：是否清除缓存中的prefabs资源
    ///</summary>
    public void DestroyAllDialog(string[] exceptArr = null, bool isClearPrefabs = false)
    {
        // Iterates a copy because DestroyDialog removes entries from createdDialogs during the
        // loop.
        foreach (KeyValuePair<string, BaseDialog> pair in new Dictionary<string, BaseDialog>(this.createdDialogs))
        {
            // exceptArr is matched against registry keys, so a dialog created with a custom key is
            // spared only when that custom key is listed.
            if (exceptArr == null || Array.IndexOf(exceptArr, pair.Key) == -1)
            {
                this.DestroyDialog(pair.Value, isClearPrefabs);
            }
        }
    }

    ///<summary>
    ///显示所有的弹窗
    ///</summary>
    public void ShowAllDialog()
    {
        foreach (KeyValuePair<string, BaseDialog> pair in this.createdDialogs)
        {
            pair.Value.gameObject.SetActive(true);
        }
    }

    ///<summary>
    ///隐藏所有的弹窗
    ///</summary>
    public void HideAllDialog()
    {
        foreach (KeyValuePair<string, BaseDialog> pair in this.createdDialogs)
        {
            pair.Value.gameObject.SetActive(false);
        }
    }

    ///<summary>
    ///判断是否有弹窗
    ///</summary>
    public bool IsDialogExist()
    {
        return this.createdDialogs.Count > 0;
    }

    ///<summary>
    ///判断指定弹窗是否存在
    ///</summary>
    public bool IsDialogExist(string dialogRes)
    {
        return this.createdDialogs.ContainsKey(dialogRes);
    }

    ///<summary>
    ///添加一个菊花,调用之前必须调用创建方法，在全局创建
    ///delay：延迟几秒显示菊花
    ///</summary>
    public void AddLoadingCricle(float delay = 0f)
    {
        LoadingCricleComponent.GetInstance().AddLoadingCricle(delay);
    }

    ///<summary>
    ///移除一个菊花,调用之前必须调用创建方法，在全局创建
    ///</summary>
    public void RemoveLoadingCricle()
    {
        LoadingCricleComponent.GetInstance().RemoveLoadingCricle();
    }

    ///<summary>
    ///添加一个类似于Android的弹出窗
    ///content：显示窗口信息
    ///cb：点击的时间
    ///</summary>
    public void AddPopDialog(string content, Action cbOK = null, Action cbCancel = null,string okText = "", string cancelText = "")
    {
        PopComponent.GetInstance().AddPopDialog(content,cbOK,cbCancel, okText, cancelText);
    }

    ///<summary>
    ///添加一个提示文字，自动销毁
    ///content：显示窗口信息
    ///</summary>
    public void AddTipDialog(string content)
    {
        TipComponent.GetInstance().AddTip(content);
    }
}
