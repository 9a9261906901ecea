// Stand-in for UnityEngine.Networking (Unity engine): UnityWebRequest over real HTTP, download handlers, texture requests.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes = Array.Empty<byte>();
        public string text => Encoding.UTF8.GetString(bytes);
        internal virtual void Received(byte[] body) => bytes = body;
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D tex;
        public Texture2D texture => tex;
        internal override void Received(byte[] body)
        {
            base.Received(body);
            // Any non-empty body makes a texture here without decoding it, so only an empty body
            // leads to "Failed to decode texture". Unity decodes the bytes and fails on data that
            // is not a supported image.
            if (body != null && body.Length > 0) tex = new Texture2D();
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly string url;
        readonly byte[] payload;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        UnityWebRequestAsyncOperation operation;

        internal UnityWebRequest(string url, string method, DownloadHandler downloadHandler, byte[] payload)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.payload = payload;
        }

        public string method { get; set; }
        public DownloadHandler downloadHandler { get; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandler(), null);
        public static UnityWebRequest Put(string uri, byte[] bodyData) => new UnityWebRequest(uri, "PUT", new DownloadHandler(), bodyData);

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be changed");
            operation = new UnityWebRequestAsyncOperation();
            _ = Task.Run(Send);
            return operation;
        }

        async Task Send()
        {
            try
            {
                using var req = new HttpRequestMessage(new HttpMethod(method), url);
                string contentType = "application/octet-stream";
                foreach (var h in headers)
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                    else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                if (payload != null)
                {
                    req.Content = new ByteArrayContent(payload);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using var resp = await client.SendAsync(req).ConfigureAwait(false);
                var body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                long responseCode = (long)resp.StatusCode;
                downloadHandler.Received(body);
                if (responseCode >= 400) { isHttpError = true; error = $"HTTP/1.1 {responseCode} {resp.ReasonPhrase}"; }
                else if (downloadHandler is DownloadHandlerTexture t && t.texture == null) error = "Failed to decode texture";
            }
            catch (HttpRequestException e) { isNetworkError = true; error = e.InnerException is System.Net.Sockets.SocketException ? "Cannot connect to destination host" : e.Message; }
            catch (Exception e) { isNetworkError = true; error = e.Message; }
            operation.done = true;
        }

        /// <summary>
        /// This does nothing here. In Unity, Dispose releases the request's native resources.
        /// </summary>
        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(), null);
    }
}
