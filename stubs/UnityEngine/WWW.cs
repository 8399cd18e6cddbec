// Part of the plain stand-in for the Unity engine: WWW and WWWForm. A real HTTP GET/POST through
// HttpClient (or a file read for file:// URLs) on the thread pool; the result reaches the game only
// during Host.Step. Textures and sounds are blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient();
        internal static readonly List<WWW> s_Pending = new List<WWW>();

        readonly Task<(byte[] bytes, string error)> m_Task;
        bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Texture2D m_Texture;
        AudioClip m_AudioClip;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            m_Task = Task.Run(() => Fetch(url, form));
            s_Pending.Add(this);
        }

        static async Task<(byte[], string)> Fetch(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    return (File.ReadAllBytes(new Uri(url).LocalPath), null);
                using (HttpResponseMessage response = form == null
                    ? await s_Http.GetAsync(url)
                    : await s_Http.PostAsync(url, new FormUrlEncodedContent(form.m_Fields)))
                {
                    byte[] bytes = await response.Content.ReadAsByteArrayAsync();
                    return (bytes, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                return (new byte[0], e.GetBaseException().Message);
            }
        }

        internal static void Publish()
        {
            foreach (WWW w in s_Pending.ToArray())
            {
                if (!w.m_Task.IsCompleted) continue;
                (w.m_Bytes, w.m_Error) = w.m_Task.Result;
                w.m_Done = true;
                s_Pending.Remove(w);
            }
        }

        internal static string DecodeText(byte[] bytes)
        {
            string s = Encoding.UTF8.GetString(bytes);
            return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
        }

        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// Only 0 or 1 in this stub, while Unity also reports fractional progress during a
        /// download.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
        public string error { get { return m_Error; } }
        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return DecodeText(m_Bytes); } }
        /// <summary>
        /// Always a blank texture in this stub, while Unity decodes the downloaded image bytes into
        /// the texture.
        /// </summary>
        public Texture2D texture { get { return m_Texture ??= new Texture2D { m_Name = "" }; } }
        public Texture2D textureNonReadable { get { return texture; } }
        public AudioClip audioClip { get { return m_AudioClip ??= new AudioClip { m_Name = "" }; } }
        public AssetBundle assetBundle { get { return null; } }
        /// <summary>
        /// Empty in this stub, so the fetch keeps running, while Unity's Dispose aborts a request
        /// still in progress.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }
}
