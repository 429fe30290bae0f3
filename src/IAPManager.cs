/*
 * Lazily created singleton for in-app purchases that completes no purchase. Purchase logs a
 * warning and invokes the fail callback straight away, never the success one. IsIAPEnabled returns
 * a field that is false and is never changed in this class.
 */
using System;
using UnityEngine;

public class IAPManager
{
    private Action successCallback;
    private Action failCallback;
    private bool IAP_ENBALED = false;

    private static IAPManager instance;

    public static IAPManager GetInstance()
    {
        if (instance == null)
        {
            instance = new IAPManager();
        }

        return instance;
    }

    public void Init() { }

    public void DeInit() { }

    public void Purchase(string productId, Action success = null, Action fail = null)
    {
        Debug.LogWarning("当前平台不支持内购");
        fail?.Invoke();
    }
    
    public bool IsIAPEnabled()
    {
        return IAP_ENBALED;
    }
}
