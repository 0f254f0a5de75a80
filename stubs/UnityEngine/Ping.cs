// Stand-in for the Unity engine (UnityEngine): legacy networking Ping (a real ICMP echo on a background task; time -1 when none answers).
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Ping
    {
        volatile bool m_isDone;
        int m_time = -1;

        public Ping(string address)
        {
            Task.Run(() =>
            {
                try
                {
                    using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                    {
                        PingReply reply = ping.Send(address, 1000);
                        if (reply.Status == IPStatus.Success)
                        {
                            m_time = (int)reply.RoundtripTime;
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
        public int time { get { return m_isDone ? m_time : -1; } }

        /// <summary>
        /// Empty in this stub, where the background task disposes its own ping; in Unity this call
        /// frees the ping.
        /// </summary>
        public void DestroyPing()
        {
        }
    }
}
