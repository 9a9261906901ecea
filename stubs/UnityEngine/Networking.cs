// Stand-in for UnityEngine.Networking (Unity engine): UnityWebRequest over real HTTP, download handlers, texture requests.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] bytes = Array.Empty<byte>();
        public string text => Encoding.UTF8.GetString(bytes);
        internal virtual void Received(byte[] body) => bytes = body;
        public virtual void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D tex;
        public Texture2D texture => tex;
        internal override void Received(byte[] body)
        {
            base.Received(body);
            var t = new Texture2D(2, 2);
            if (t.LoadImage(body)) tex = t;
        }
        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] payload;
        internal string contentType = "application/octet-stream";
        public void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { payload = data; } }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone => operation != null && operation.isDone;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Put(string uri, byte[] bodyData) => new UnityWebRequest(uri, "PUT", new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        public static UnityWebRequest Put(string uri, string bodyData) => Put(uri, Encoding.UTF8.GetBytes(bodyData));

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be changed");
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            _ = Task.Run(Send);
            return operation;
        }

        async Task Send()
        {
            try
            {
                using var req = new HttpRequestMessage(new HttpMethod(method), url);
                string contentType = uploadHandler?.contentType;
                foreach (var h in headers)
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                    else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                if (uploadHandler?.payload != null)
                {
                    req.Content = new ByteArrayContent(uploadHandler.payload);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using var resp = await client.SendAsync(req).ConfigureAwait(false);
                var body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                responseCode = (long)resp.StatusCode;
                downloadHandler?.Received(body);
                if (responseCode >= 400) { result = Result.ProtocolError; error = $"HTTP/1.1 {responseCode} {resp.ReasonPhrase}"; }
                else if (downloadHandler is DownloadHandlerTexture t && t.texture == null) { result = Result.DataProcessingError; error = "Failed to decode texture"; }
                else result = Result.Success;
            }
            catch (HttpRequestException e) { result = Result.ConnectionError; error = e.InnerException is System.Net.Sockets.SocketException ? "Cannot connect to destination host" : e.Message; }
            catch (Exception e) { result = Result.ConnectionError; error = e.Message; }
            operation.done = true;
        }

        public void Dispose() { downloadHandler?.Dispose(); uploadHandler?.Dispose(); }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(), null);
    }
}
