// Stand-in for Unity's WWW download: http(s) through HttpClient on a background task, or, when the
// setting UNITY_WWW_ROOT names a folder, the URL's path (query dropped) read from that folder at once.
// A failed download has an error and no bytes; Dispose drops the bytes.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        volatile bool _isDone;
        byte[] _bytes = new byte[0];

        public WWW(string url)
        {
            string root = Environment.GetEnvironmentVariable("UNITY_WWW_ROOT");
            if (!string.IsNullOrEmpty(root)) ReadFile(root, url);
            else Task.Run(() => Download(url));
        }

        public string error { get; private set; }
        public int bytesDownloaded { get { return _bytes.Length; } }
        public string text { get { return Encoding.UTF8.GetString(_bytes); } }
        public override bool keepWaiting { get { return !_isDone; } }

        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D();
                tex.LoadPng(_bytes);
                return tex;
            }
        }

        void ReadFile(string root, string url)
        {
            try
            {
                string path = Path.Combine(root, Uri.UnescapeDataString(new Uri(url).AbsolutePath).TrimStart('/'));
                if (File.Exists(path)) _bytes = File.ReadAllBytes(path);
                else error = "404";
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            _isDone = true;
        }

        async Task Download(string url)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    if (response.IsSuccessStatusCode) _bytes = await response.Content.ReadAsByteArrayAsync();
                    else error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            _isDone = true;
        }

        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadPng(_bytes); }

        /// <summary>
        /// Only empties the bytes and leaves a running download going, where Unity's Dispose aborts
        /// it.
        /// </summary>
        public void Dispose() { _bytes = new byte[0]; }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }
}
