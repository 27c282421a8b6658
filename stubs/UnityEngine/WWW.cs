// Stand-in for the Unity engine (UnityEngine.WWW): a real HTTP request (HttpClient, on a background
// thread) or a file:// read. isDone turns true when it has finished; error is set on failure, on a
// non-2xx status, or when Engine.InternetReachable is false (for http). From the frame after the
// request on, asking isDone waits for the answer: a request takes exactly one frame whatever the machine's speed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        private volatile bool m_Done;
        private Thread m_Thread;
        private int m_Frame = Engine.FrameCount;
        private string m_Error;
        private byte[] m_Bytes = new byte[0];

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            bool isFile = url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase);
            if (!isFile && !Engine.InternetReachable)
            {
                m_Error = "Cannot resolve destination host";
                m_Done = true;
                return;
            }
            m_Thread = new Thread(() => Fetch(isFile, postData, headers));
            m_Thread.IsBackground = true;
            m_Thread.Start();
        }

        public string url { get; private set; }
        public bool isDone { get { Wait(); return m_Done && Engine.FrameCount > m_Frame; } }
        public string error { get { return isDone ? m_Error : null; } }
        public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public override bool keepWaiting { get { return !isDone; } }

        void Wait()
        {
            if (!m_Done && Engine.FrameCount > m_Frame)
            {
                m_Thread.Join();
            }
        }

        // A texture sized from the PNG header (8x8 for other data); null when nothing was downloaded
        public Texture2D texture
        {
            get
            {
                byte[] data = bytes;
                if (data.Length == 0)
                {
                    return null;
                }
                // Only a PNG header gives a size here, and no pixels are decoded. JPG data gets
                // the 8x8 texture, whereas Unity decodes JPG data to its real size.
                bool png = data.Length >= 24 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
                return png ? new Texture2D(ReadInt(data, 16), ReadInt(data, 20)) : new Texture2D(8, 8);
            }
        }

        public void Dispose()
        {
        }

        static int ReadInt(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        void Fetch(bool isFile, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (isFile)
                {
                    m_Bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                }
                else
                {
                    HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                    if (postData != null)
                    {
                        request.Content = new ByteArrayContent(postData);
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    }
                    if (headers != null)
                    {
                        foreach (KeyValuePair<string, string> header in headers)
                        {
                            if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                            {
                                request.Content.Headers.Remove(header.Key);
                                request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                            }
                        }
                    }
                    using (HttpResponseMessage response = client.Send(request))
                    {
                        m_Bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        if (!response.IsSuccessStatusCode)
                        {
                            m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            m_Done = true;
        }
    }
}
