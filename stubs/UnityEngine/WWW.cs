// Stand-in for the Unity engine's WWW over HttpClient (and file:// URLs read from disk). EngineLoop
// lets pending requests finish before each frame, so a request made in one frame is done in the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly Task task;
        byte[] body;

        public string error { get; private set; }

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            task = fetch(url, postData, headers);
            EngineLoop.pending.Add(this);
        }

        public string url { get; private set; }

        async Task fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    body = File.ReadAllBytes(new Uri(url).LocalPath);
                    return;
                }
                if (!url.Contains("://"))
                {
                    body = File.ReadAllBytes(url);
                    return;
                }
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    // Headers go only on the body content, so TryAddWithoutValidation drops names
                    // that .NET counts as request headers, and a GET sends none; Unity's WWW sends
                    // them with the request.
                    foreach (KeyValuePair<string, string> h in headers ?? new Dictionary<string, string>())
                    {
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        internal static void WaitAll(List<WWW> requests)
        {
            Task.WaitAll(requests.Select(r => r.task).ToArray(), TimeSpan.FromSeconds(60));
            requests.RemoveAll(r => r.isDone);
        }

        public bool isDone
        {
            get { return task.IsCompleted; }
        }

        public string text
        {
            get { return body == null ? string.Empty : Encoding.UTF8.GetString(body); }
        }

        public Texture2D texture
        {
            // This is always a new, empty Texture2D, whatever was downloaded; Unity decodes the
            // body as an image.
            get { return new Texture2D(); }
        }

        public void Dispose()
        {
        }
    }
}
