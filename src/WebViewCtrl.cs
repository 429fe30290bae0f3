/*
 * Unity component that, on Start, configures the web view on its own GameObject to show the
 * Android privacy policy page. WebViewCallbackTest is attached as the load callback and only logs
 * the start, finish and failure of each load. If the GameObject has no WebViewBehavior, Start does
 * nothing.
 */
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UnityEngine;
using UnityEngine.UI;
using Kogarasi.WebView.Android;

/*
 * detail   : WebViewのサンプルスクリプト (C#)
 * Kogarasi.WebView.WebViewBehavior.setCallback() のテストでも利用
 * WebViewオブジェクトへアタッチして利用する
 */
internal class WebViewCallbackTest : Kogarasi.WebView.IWebViewCallback
{

    // ロード開始
    public void onLoadStart(string url)
    {
        UnityEngine.Debug.Log("call onLoadStart : " + url);
    }


    // ロード完了
    public void onLoadFinish(string url)
    {
        UnityEngine.Debug.Log("call onLoadFinish : " + url);
    }


    // ロードに失敗
    public void onLoadFail(string url)
    {
        UnityEngine.Debug.Log("call onLoadFail : " + url);
    }
}

/*
 * detail   : WebViewのサンプルスクリプト (C#)
 * WebViewオブジェクトへアタッチして利用する
 */
public class WebViewCtrl : MonoBehaviour
{
    private WebViewCallbackTest m_callback;

    string URL_IOS = "https://privacy.example/policy-ios.html";
    string URL_ANDROID = "https://privacy.example/policy-android.html";

    void Start()
    {
        m_callback = new WebViewCallbackTest();
        WebViewBehavior obj = GetComponent<WebViewBehavior>();
        // Without a WebViewBehavior on the same GameObject, no page is loaded and no callback is
        // set.
        if (null != obj)
        {
            // The Android address is loaded on every platform, and the page is made visible right
            // after the load call.
            obj.LoadURL(URL_ANDROID);
            obj.SetVisibility(true);
            obj.setCallback(m_callback);
            obj.SetMargins(150, 700, 150, 500);
        }
    }
}
