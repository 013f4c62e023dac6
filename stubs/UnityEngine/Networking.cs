// Stand-in for the Unity engine's web requests (UnityEngine.Networking.UnityWebRequest): real HTTP over
// System.Net.Http. The setting UNITY_HOST_MAP ("host=http://127.0.0.1:5080,host2=...") points a host
// name at another address. Not Unity; see README.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;

        /// <summary>The frame waits for the reply, so that a run repeats whatever the network's timing.</summary>
        public override bool isDone { get { task.Wait(TimeSpan.FromSeconds(30)); return true; } }
    }

    public class UnityWebRequest : IDisposable
    {
        // One connection a host: requests reach it in the order they were sent (a save before the game over it feeds), so a run repeats.
        private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { MaxConnectionsPerServer = 1 }) { Timeout = TimeSpan.FromSeconds(20) };
        private readonly HttpRequestMessage request;

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public string error { get; private set; }
        public bool isDone { get; private set; }

        private UnityWebRequest(HttpMethod method, string url, HttpContent content)
        {
            request = new HttpRequestMessage(method, MapHost(url)) { Content = content };
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(HttpMethod.Get, uri, null); }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            return new UnityWebRequest(HttpMethod.Post, uri, new FormUrlEncodedContent(formFields));
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation { task = Send() };
        }

        private async Task Send()
        {
            try
            {
                HttpResponseMessage response = await client.SendAsync(request);
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception ex) { error = ex.InnerException?.Message ?? ex.Message; }
            isDone = true;
        }

        private static string MapHost(string url)
        {
            var uri = new Uri(url);
            foreach (string entry in (Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? "").Split(','))
            {
                int eq = entry.IndexOf('=');
                if (eq > 0 && entry.Substring(0, eq).Trim() == uri.Host)
                    return entry.Substring(eq + 1).Trim().TrimEnd('/') + uri.PathAndQuery;
            }
            return url;
        }

        public void Dispose() { request.Dispose(); }
    }
}
