// Stand-in for Unity's engine (UnityEngine): WWW and WWWForm. The request is a real HTTP call made at once,
// synchronously, with a short timeout, so the answer is ready when the constructor returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        internal HttpContent ToContent()
        {
            return new FormUrlEncodedContent(fields);
        }
    }

    public class WWW
    {
        private static readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseProxy = false })
        {
            Timeout = TimeSpan.FromSeconds(3)
        };

        public WWW(string url)
            : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null)
                {
                    request.Content = form.ToContent();
                }
                using (HttpResponseMessage response = Client.Send(request))
                {
                    MemoryStream body = new MemoryStream();
                    response.Content.ReadAsStream().CopyTo(body);
                    bytes = body.ToArray();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                bytes = new byte[0];
                error = e.Message;
            }
        }

        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// Always decoded as UTF-8, whereas Unity's WWW takes the charset from the response's
        /// Content-Type header.
        /// </summary>
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public int size { get { return bytes.Length; } }
    }
}
