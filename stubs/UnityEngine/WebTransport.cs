// Stand-in for Unity's web transport under WWW and UnityWebRequest: real HTTP, pointed at TILEAPP_SERVER; file:// read from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class WebResponse
    {
        public long code;
        public byte[] data = new byte[0];
        public Dictionary<string, string> headers = new Dictionary<string, string>();
        public string error;
        public bool networkError;
    }

    internal static class WebTransport
    {
        internal const int DefaultTimeout = 100;
        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseProxy = false, AutomaticDecompression = System.Net.DecompressionMethods.All }) { Timeout = Timeout.InfiniteTimeSpan };

        // TILEAPP_SERVER replaces scheme, host and port of every http(s) URL, keeping path and query.
        internal static string Resolve(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https")) return url;
            string server = Environment.GetEnvironmentVariable("TILEAPP_SERVER");
            if (string.IsNullOrEmpty(server)) return url;
            return server.TrimEnd('/') + uri.PathAndQuery;
        }

        internal static string FilePath(string url)
        {
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                string p = url.Substring(5);
                while (p.StartsWith("//")) p = p.Substring(1);
                if (!File.Exists(p) && File.Exists(Uri.UnescapeDataString(p))) p = Uri.UnescapeDataString(p);
                return p;
            }
            return url.Contains("://") ? null : url;
        }

        internal static Task<WebResponse> Send(string method, string url, byte[] body, IDictionary<string, string> headers, int timeoutSeconds, CancellationToken cancel)
        {
            string path = url == null ? null : FilePath(url);
            if (path != null)
            {
                var r = new WebResponse();
                if (File.Exists(path)) { r.data = File.ReadAllBytes(path); r.code = 200; }
                else { r.error = "Couldn't open file " + path; r.networkError = true; }
                return Task.FromResult(r);
            }
            return SendHttp(method, Resolve(url), body, headers, timeoutSeconds, cancel);
        }

        static async Task<WebResponse> SendHttp(string method, string url, byte[] body, IDictionary<string, string> headers, int timeoutSeconds, CancellationToken cancel)
        {
            var r = new WebResponse();
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { r.error = "Malformed URL"; r.networkError = true; return r; }
            // Without TILEAPP_SERVER only this machine is reached.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("TILEAPP_SERVER")) && !uri.IsLoopback)
            {
                r.error = "Cannot resolve destination host"; r.networkError = true; return r;
            }
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancel))
            using (var req = new HttpRequestMessage(new HttpMethod(method), uri))
            {
                if (timeoutSeconds > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
                if (body != null) req.Content = new ByteArrayContent(body);
                string contentType = "application/x-www-form-urlencoded";
                if (headers != null)
                    foreach (var h in headers)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                        else if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                if (req.Content != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                try
                {
                    using (var resp = await s_Client.SendAsync(req, cts.Token).ConfigureAwait(false))
                    {
                        r.code = (int)resp.StatusCode;
                        r.data = await resp.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false);
                        r.headers["STATUS"] = "HTTP/" + resp.Version + " " + r.code + " " + resp.ReasonPhrase;
                        foreach (var h in resp.Headers) r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        foreach (var h in resp.Content.Headers) r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        if (r.code >= 400) r.error = r.code + " " + resp.ReasonPhrase;
                    }
                }
                catch (OperationCanceledException) { r.error = cancel.IsCancellationRequested ? "Request aborted" : "Request timeout"; r.networkError = true; }
                catch (Exception e) { r.error = "Cannot connect to destination host: " + e.Message; r.networkError = true; }
            }
            return r;
        }
    }
}
