// Stands in for UnityEngine.WWW and WWWForm (Unity's legacy web access): real HTTP GET, or POST of the form,
// with System.Net.Http; the request runs in the background and isDone turns true when it has finished, so
// callers poll it each frame or yield it from a coroutine. As on a fast network, an answer (or a refused
// connection) is there at the first look: isDone waits for it, up to 10 s of real time from the send, so
// the frames that a caller counts don't depend on how busy the machine is; a server that stays silent
// longer is left to the caller's own timeout.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };

        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in m_Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value ?? ""));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }

        public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient s_Client = new HttpClient();
        static readonly TimeSpan AnswerWait = TimeSpan.FromSeconds(10);

        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Task m_Send;
        readonly System.Diagnostics.Stopwatch m_Sent = System.Diagnostics.Stopwatch.StartNew();

        public string url { get; }
        public bool isDone => m_Done || m_Send.Wait(m_Sent.Elapsed < AnswerWait ? AnswerWait - m_Sent.Elapsed : TimeSpan.Zero) && m_Done;
        public string error => m_Done ? m_Error : null;
        public byte[] bytes => m_Done ? m_Bytes : new byte[0];
        public override bool keepWaiting => !isDone;

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            HttpRequestMessage request;
            try
            {
                if (form == null)
                {
                    request = new HttpRequestMessage(HttpMethod.Get, url);
                }
                else
                {
                    request = new HttpRequestMessage(HttpMethod.Post, url);
                    request.Content = new ByteArrayContent(form.data);
                    foreach (var h in form.headers) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
                m_Done = true;
                return;
            }
            m_Send = Task.Run(() => Send(request));
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (var response = await s_Client.SendAsync(request).ConfigureAwait(false))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally
            {
                m_Done = true;
            }
        }
    }
}
