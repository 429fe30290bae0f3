// Stand-in for the Kogarasi WebView plug-in: no browser here. LoadURL logs the page and, on the next
// frame, tells the callback that it started and finished loading. Not the plug-in's code.
using UnityEngine;

namespace Kogarasi.WebView
{
    public interface IWebViewCallback
    {
        void onLoadStart(string url);
        void onLoadFinish(string url);
        void onLoadFail(string url);
    }
}

namespace Kogarasi.WebView.Android
{
    public class WebViewBehavior : MonoBehaviour
    {
        IWebViewCallback m_Callback;
        string m_PendingUrl;

        public string url { get; private set; }
        public bool visible { get; private set; }

        public void LoadURL(string loadUrl)
        {
            url = loadUrl;
            m_PendingUrl = loadUrl;
            Debug.Log("[WebView] load " + loadUrl);
        }

        public void SetVisibility(bool state) => visible = state;
        public void setCallback(IWebViewCallback callback) => m_Callback = callback;
        public void SetMargins(int left, int top, int right, int bottom) { }

        void Update()
        {
            if (m_PendingUrl == null || m_Callback == null) return;
            string loaded = m_PendingUrl;
            m_PendingUrl = null;
            m_Callback.onLoadStart(loaded);
            m_Callback.onLoadFinish(loaded);
        }
    }
}
