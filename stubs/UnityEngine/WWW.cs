// Stand-in for the Unity 4 engine (UnityEngine): WWW over HttpClient. The setting GAME_HOST_MAP
// ("host=127.0.0.1:port;other=…") points the outside hosts that the code names at local stand-ins;
// a host not in the map is not reached, and the request ends with an error.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        public string url { get; private set; }
        public string text { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public Texture2D texture { get { return new Texture2D(); } }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Fetch(Map(url), form);
        }
        /// <summary>The url with its host replaced from GAME_HOST_MAP, or null when the host is not mapped.</summary>
        public static string Map(string url)
        {
            var uri = new Uri(url);
            foreach (string pair in (Environment.GetEnvironmentVariable("GAME_HOST_MAP") ?? "").Split(';'))
            {
                string[] kv = pair.Split('=');
                if (kv.Length == 2 && kv[0].Trim() == uri.Host) return "http://" + kv[1].Trim() + uri.PathAndQuery;
            }
            return null;
        }
        async Task Fetch(string mapped, WWWForm form)
        {
            if (mapped == null) { error = "Could not resolve host: not mapped in GAME_HOST_MAP"; text = ""; return; }
            try
            {
                HttpResponseMessage r = form == null ? await client.GetAsync(mapped) : await client.PostAsync(mapped, new FormUrlEncodedContent(form.fields));
                bytes = await r.Content.ReadAsByteArrayAsync();
                text = Encoding.UTF8.GetString(bytes);
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; text = ""; }
        }
        public void Dispose() { }
    }
}
