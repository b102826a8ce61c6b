// Stand-in for the Unity engine's WWW and WWWForm: HTTP (and file://) requests run on the framework's
// HttpClient; isDone turns true when the answer is in, and coroutines may yield the WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        List<KeyValuePair<string, byte[]>> m_Fields = new List<KeyValuePair<string, byte[]>>();
        List<string> m_FileNames = new List<string>();
        List<string> m_MimeTypes = new List<string>();
        bool m_ContainsFiles;
        string m_Boundary = "----form" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value)
        {
            AddField(fieldName, value, Encoding.UTF8);
        }

        public void AddField(string fieldName, string value, Encoding e)
        {
            m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, e.GetBytes(value ?? "")));
            m_FileNames.Add(null);
            m_MimeTypes.Add(null);
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, fieldName + ".dat", null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            AddBinaryData(fieldName, contents, fileName, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_ContainsFiles = true;
            m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
            m_FileNames.Add(fileName);
            m_MimeTypes.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = m_ContainsFiles ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                if (m_ContainsFiles)
                {
                    for (int i = 0; i < m_Fields.Count; i++)
                    {
                        Write(ms, "--" + m_Boundary + "\r\n");
                        string disposition = "Content-Disposition: form-data; name=\"" + m_Fields[i].Key + "\"";
                        if (m_FileNames[i] != null)
                        {
                            disposition += "; filename=\"" + m_FileNames[i] + "\"";
                        }
                        Write(ms, disposition + "\r\n");
                        Write(ms, "Content-Type: " + (m_MimeTypes[i] ?? "text/plain; charset=\"utf-8\"") + "\r\n\r\n");
                        ms.Write(m_Fields[i].Value, 0, m_Fields[i].Value.Length);
                        Write(ms, "\r\n");
                    }
                    Write(ms, "--" + m_Boundary + "--\r\n");
                }
                else
                {
                    for (int i = 0; i < m_Fields.Count; i++)
                    {
                        if (i > 0)
                        {
                            Write(ms, "&");
                        }
                        Write(ms, Uri.EscapeDataString(m_Fields[i].Key) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(m_Fields[i].Value)));
                    }
                }
                return ms.ToArray();
            }
        }

        static void Write(MemoryStream ms, string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            ms.Write(b, 0, b.Length);
        }
    }

    public sealed class WWW : IDisposable
    {
        static HttpClient s_Client;
        static List<Task> s_Pending = new List<Task>();

        string m_Url;
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
        Texture2D m_Texture;

        static HttpClient Client
        {
            get
            {
                if (s_Client == null)
                {
                    s_Client = new HttpClient();
                    s_Client.Timeout = TimeSpan.FromSeconds(30);
                }
                return s_Client;
            }
        }

        public WWW(string url)
        {
            Begin(url, null, null);
        }

        public WWW(string url, WWWForm form)
        {
            Begin(url, form == null ? null : form.data, form == null ? null : form.headers);
        }

        public WWW(string url, byte[] postData)
        {
            Begin(url, postData, null);
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Begin(url, postData, headers);
        }

        /// <summary>
        /// The version argument is ignored and nothing is cached, so every call starts a fresh
        /// request. Unity would serve a cached copy when one with that version exists.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        /// <summary>
        /// version and crc are both ignored, and no CRC check is made on the downloaded bytes.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            return new WWW(url);
        }

        void Begin(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            if (string.IsNullOrEmpty(url))
            {
                Fail("empty url");
                return;
            }
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.Substring(7);
                if (path.StartsWith("/") && path.Length > 2 && path[2] == ':')
                {
                    path = path.Substring(1);
                }
                try
                {
                    m_Bytes = File.ReadAllBytes(path);
                }
                catch (Exception e)
                {
                    m_Error = "Couldn't open file " + path + ": " + e.Message;
                }
                m_Done = true;
                return;
            }
            HttpRequestMessage request;
            try
            {
                request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            }
            catch (Exception e)
            {
                Fail(e.Message);
                return;
            }
            string contentType = null;
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        contentType = header.Value;
                    }
                    else
                    {
                        request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
            }
            if (postData != null)
            {
                ByteArrayContent content = new ByteArrayContent(postData);
                content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                request.Content = content;
            }
            Task task = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await Client.SendAsync(request).ConfigureAwait(false))
                    {
                        byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        Dictionary<string, string> received = new Dictionary<string, string>();
                        received["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                        {
                            received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        }
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
                        {
                            received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        }
                        m_ResponseHeaders = received;
                        m_Bytes = body;
                        if (!response.IsSuccessStatusCode)
                        {
                            m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
                }
                m_Done = true;
            });
            lock (s_Pending)
            {
                s_Pending.Add(task);
            }
        }

        // Waits (up to the client's timeout) for every request still running, so that a frame sees
        // the answers as if the time the frame stands for had passed for the network too.
        internal static void WaitForPending()
        {
            Task[] pending;
            lock (s_Pending)
            {
                pending = s_Pending.ToArray();
                s_Pending.Clear();
            }
            if (pending.Length > 0)
            {
                Task.WaitAll(pending, TimeSpan.FromSeconds(35));
            }
        }

        void Fail(string error)
        {
            m_Error = error;
            m_Done = true;
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// progress only jumps from 0 to 1 when the request finishes. Unity reports fractional
        /// progress while the data is still arriving.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
        public float uploadProgress { get { return m_Done ? 1f : 0f; } }
        public int bytesDownloaded { get { return m_Done ? m_Bytes.Length : 0; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public Dictionary<string, string> responseHeaders { get { return m_ResponseHeaders; } }
        public ThreadPriority threadPriority { get; set; }

        public byte[] bytes
        {
            get { return m_Done ? m_Bytes : new byte[0]; }
        }

        public int size
        {
            get { return bytes.Length; }
        }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, start, b.Length - start);
            }
        }

        public Texture2D texture
        {
            get
            {
                // The decoded texture is built once and kept for later reads. Unity allocates a
                // new Texture2D on every access of texture.
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(2, 2);
                    m_Texture.LoadImage(bytes);
                }
                return m_Texture;
            }
        }

        public Texture2D textureNonReadable
        {
            // This returns the same readable texture as texture does. Unity gives a separate
            // texture whose pixel data is not readable from script.
            get { return texture; }
        }

        public AudioClip audioClip
        {
            get { return GetAudioClip(false); }
        }

        public AudioClip GetAudioClip(bool threeD)
        {
            // The downloaded bytes and all arguments are ignored here. The clip is empty and only
            // takes its name from the URL's file name, whereas Unity decodes the audio data.
            AudioClip clip = new AudioClip();
            clip.name = Path.GetFileNameWithoutExtension(m_Url ?? "");
            return clip;
        }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            return GetAudioClip(threeD);
        }

        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            return GetAudioClip(threeD);
        }

        public AssetBundle assetBundle
        {
            get { return AssetBundle.CreateFromMemoryImmediate(bytes); }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (tex != null)
            {
                tex.LoadImage(bytes);
            }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s ?? "").Replace("%20", "+");
        }

        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString((s ?? "").Replace("+", " "));
        }

        /// <summary>
        /// Dispose does nothing in this stub, and a request already started keeps running. Unity
        /// aborts the transfer and frees its resources here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
