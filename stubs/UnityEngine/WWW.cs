// Stand-in for the Unity engine's WWW: an http URL is fetched with HttpClient, so the host's
// proxy applies; a file:// URL, or any other string, is a file path read from disk.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static HttpClient client;
        readonly Task<byte[]> load;
        readonly string url;

        public WWW(string url)
        {
            this.url = url.Trim();
            if (Uri.TryCreate(this.url, UriKind.Absolute, out Uri uri) && (uri.Scheme == "http" || uri.Scheme == "https"))
            {
                client = client ?? new HttpClient();
                load = client.GetByteArrayAsync(uri);
            }
            else
                load = Task.Run(() => File.ReadAllBytes(uri != null && uri.IsFile ? uri.LocalPath : this.url));
        }

        public bool isDone { get { return load.IsCompleted; } }
        /// <summary>Why the load failed, or null.</summary>
        public string error { get { return load.IsFaulted ? load.Exception.InnerException.Message : null; } }
        public byte[] bytes { get { return load.IsCompletedSuccessfully ? load.Result : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get { return new Texture2D(bytes) { name = Path.GetFileNameWithoutExtension(url) }; }
        }
    }
}
