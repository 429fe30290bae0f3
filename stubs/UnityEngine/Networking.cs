// Stand-in for the Unity engine (UnityEngine.Networking): UnityWebRequest.Get through .NET's
// HttpClient. Not Unity's code.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();
        readonly string m_Url;
        Task m_Task;

        UnityWebRequest(string url) { m_Url = url; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone => m_Task != null && m_Task.IsCompleted;
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            m_Task = Fetch();
            return new UnityWebRequestAsyncOperation();
        }

        async Task Fetch()
        {
            try
            {
                // A timeout of 0 or less gives a 30-second limit here, unlike Unity, where 0 means
                // no timeout.
                using var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeout > 0 ? timeout : 30));
                HttpResponseMessage response = await s_Client.GetAsync(m_Url, cts.Token);
                responseCode = (long)response.StatusCode;
                downloadHandler.text = await response.Content.ReadAsStringAsync();
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }

        public void Dispose() { }
    }
}
