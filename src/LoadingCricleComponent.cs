/*
 * Shows a spinning loading indicator, either at once or after a delay. The active state of
 * rootNode records that a spinner was asked for, so repeated Add or Remove calls do nothing. Show
 * turns on the circle's parent and spins it with a DOTween rotation, and Hide kills that rotation
 * along with any pending delayed Show.
 */
using UnityEngine;
using DG.Tweening;  //引入此命名空间

public class LoadingCricleComponent : MonoBehaviour
{
    public GameObject cricle = null;    //转圈图片
    public GameObject rootNode;//菊花父类

    static LoadingCricleComponent gManager = null;
    public static LoadingCricleComponent GetInstance()
    {
        return LoadingCricleComponent.gManager;
    }

    // Use this for initialization
    void Awake()
    {
        gManager = this;
    }

    //添加菊花转圈
    public void AddLoadingCricle(float delay = 0)
    {
        // rootNode is switched on at once even when Show is delayed, so the spinner counts as
        // requested before it can be seen.
        if (rootNode.activeSelf)
        {
            return;
        }
        rootNode.SetActive(true);
        if (delay <= 0)
        {
            Show();
        }
        else
        {
            Invoke("Show", delay);
        }
    }

    //关闭菊花转圈
    public void RemoveLoadingCricle()
    {
        if (!rootNode.activeSelf)
        {
            return;
        }
        Hide();
        rootNode.SetActive(false);
    }

    void Show()
    {
        cricle.transform.parent.gameObject.SetActive(true);
        //旋转此菊花转图片  DOLocalRotate(要旋转的角度,旋转时间,旋转模式)
        cricle.transform.DOLocalRotate(new Vector3(0, 0, 180), 1, RotateMode.Fast).SetLoops(100, LoopType.Incremental);
    }
    void Hide()
    {
        // Cancels a delayed Show queued by Invoke, so a spinner removed early never appears.
        this.CancelInvoke("Show");
        // DOKill(true) jumps the tween to its end before killing it.
        cricle.transform.DOKill(true);
        cricle.transform.parent.gameObject.SetActive(false);

    }
}
