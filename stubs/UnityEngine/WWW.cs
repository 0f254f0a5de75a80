// Stand-in for the Unity engine (UnityEngine): legacy networking WWW (a real HTTP GET on a background task).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient s_client = new HttpClient();
        volatile bool m_isDone;
        string m_text = "";

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                // Failures leave text empty; unlike Unity's WWW, no error is reported.
                try
                {
                    using (HttpResponseMessage response = await s_client.GetAsync(url))
                    {
                        string body = await response.Content.ReadAsStringAsync();
                        if (response.IsSuccessStatusCode)
                        {
                            m_text = body;
                        }
                    }
                }
                catch (Exception)
                {
                }
                m_isDone = true;
            });
        }

        public bool isDone { get { return m_isDone; } }
        public string text { get { return m_text; } }
    }
}
