// Stand-in for the Unity engine: WWW (real http:// and file:// fetches on a worker thread), Texture2D and AudioClip placeholders.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient s_http = new HttpClient();

        private readonly string m_url;
        private volatile bool m_isDone;
        private volatile float m_progress;
        private string m_error;
        private byte[] m_bytes = new byte[0];
        private Texture2D m_texture;
        private AudioClip m_audioClip;

        public WWW(string url)
        {
            m_url = url ?? "";
            Task.Run(Fetch);
        }

        public bool isDone
        {
            get { return m_isDone; }
        }

        // 0..1; 1 once done.
        public float progress
        {
            get { return m_isDone ? 1f : m_progress; }
        }

        // null while loading and on success; the failure text otherwise.
        public string error
        {
            get { return m_isDone ? m_error : null; }
        }

        public byte[] bytes
        {
            get { return m_isDone ? m_bytes : new byte[0]; }
        }

        // The downloaded bytes as UTF-8 text (a leading byte order mark is skipped).
        public string text
        {
            get
            {
                byte[] data = bytes;
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        // A placeholder: nothing is decoded.
        public Texture2D texture
        {
            get
            {
                if (m_texture == null)
                {
                    m_texture = new Texture2D(0, 0);
                    m_texture.name = m_url;
                }
                return m_texture;
            }
        }

        // A placeholder clip, ready once the download has finished without error; nothing is decoded or played.
        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            if (m_audioClip == null)
            {
                m_audioClip = new AudioClip(this);
                m_audioClip.name = m_url;
            }
            return m_audioClip;
        }

        private async Task Fetch()
        {
            try
            {
                if (m_url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || m_url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    await FetchHttp();
                }
                else if (m_url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    m_bytes = await File.ReadAllBytesAsync(LocalPath(m_url));
                }
                else
                {
                    m_error = "Unsupported URL: " + m_url;
                }
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
            // This stub logs every finished fetch; Unity's WWW does not log downloads.
            Debug.Log("WWW " + m_url + ": " + (m_error ?? m_bytes.Length + " bytes"));
            m_isDone = true;
        }

        private async Task FetchHttp()
        {
            using (HttpResponseMessage response = await s_http.GetAsync(m_url, HttpCompletionOption.ResponseHeadersRead))
            {
                long? length = response.Content.Headers.ContentLength;
                using (Stream stream = await response.Content.ReadAsStreamAsync())
                using (MemoryStream memory = new MemoryStream())
                {
                    byte[] buffer = new byte[81920];
                    int read;
                    while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        memory.Write(buffer, 0, read);
                        if (length.HasValue && length.Value > 0)
                        {
                            m_progress = Math.Min(1f, (float)memory.Length / length.Value);
                        }
                    }
                    m_bytes = memory.ToArray();
                }
                int status = (int)response.StatusCode;
                if (status >= 400)
                {
                    m_error = status + " " + response.ReasonPhrase;
                }
            }
        }

        // file:///home/x/a.mp3 -> /home/x/a.mp3; file:///C:/x/a.mp3 -> C:/x/a.mp3
        private static string LocalPath(string fileUrl)
        {
            string path = fileUrl.Substring("file://".Length);
            if (path.Length >= 3 && path[0] == '/' && path[2] == ':')
            {
                path = path.Substring(1);
            }
            return path;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    // Plain pixel store; nothing is drawn.
    public class Texture2D : Texture
    {
        private readonly Color[] m_pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color[Math.Max(0, width) * Math.Max(0, height)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                m_pixels[y * width + x] = color;
            }
        }

        public Color GetPixel(int x, int y)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                return m_pixels[y * width + x];
            }
            // Coordinates outside the texture give transparent black in this stub, whereas Unity
            // clamps or repeats them by the texture's wrap mode.
            return new Color(0f, 0f, 0f, 0f);
        }

        /// <summary>
        /// Empty here; Unity's Apply uploads the pixels set so far to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class AudioClip : Object
    {
        private readonly WWW m_source;

        internal AudioClip(WWW source)
        {
            m_source = source;
        }

        public bool isReadyToPlay
        {
            get { return m_source == null || (m_source.isDone && m_source.error == null); }
        }
    }
}
