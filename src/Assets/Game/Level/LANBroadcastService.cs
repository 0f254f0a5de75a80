/*
 * Everything runs from Update: once StartAnnounceBroadCasting has made the sender, it sends a
 * pipe-separated UTF-8 packet every ANNOUNCE_INTERVAL seconds, and once StartSearchBroadCasting
 * has bound the listener, it reads every waiting datagram and passes each valid one to
 * delWhenServerFound. Both sides use Port, so the mission offset must be set before
 * StartSearchBroadCasting, because the listener binds to the port of that moment, while the
 * announcer reads Port on every send. StopAllLANFunction closes both sockets and also runs on
 * destroy and on quit.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

// LAN discovery over UDP: a host announces its room about once a second, a searcher listens and reports hosts.
// Address and port come from the settings (Global.LanBroadcastAddress / LanBroadcastPort); missions use port + 1 + mission.
public class LANBroadcastService : MonoBehaviour
{
    public class ReceivedMessage
    {
        public string strIP = string.Empty;
        public string hostName = string.Empty;
        public string password = string.Empty;
        public int diffcult;
    }

    public delegate void delJoinServer(ReceivedMessage message);
    public delegate void delStartServer();

    public delJoinServer delWhenServerFound;
    public delStartServer delWhenServerMustStarted;

    private const string PACKET_TAG = "CSLAN";
    private const float ANNOUNCE_INTERVAL = 1f;
    /// <summary>
    /// Static, so it is one random id for the whole process; Parse drops packets that carry it, so
    /// a listener does not report this process's own announcements.
    /// </summary>
    private static readonly string s_processId = Guid.NewGuid().ToString("N");

    private int m_portOffset;
    private bool m_isMission;
    private UdpClient m_announcer;
    private UdpClient m_listener;
    private float m_announceTimer;

    private int Port
    {
        get { return Global.LanBroadcastPort + m_portOffset; }
    }

    public void EnableMissionPortOffset(int mission)
    {
        m_isMission = true;
        // Mission 0 gives offset 1, so with a base port P the mission room uses P+1 and the plain
        // room uses P; a host and a searcher meet only on the same offset.
        m_portOffset = mission + 1;
    }

    public void DisableMissionPortOffset()
    {
        m_isMission = false;
        m_portOffset = 0;
    }

    public void StartAnnounceBroadCasting()
    {
        m_announcer = new UdpClient();
        m_announcer.EnableBroadcast = true;
        // Zero makes the first Update send at once; later sends wait ANNOUNCE_INTERVAL.
        m_announceTimer = 0f;
    }

    public void StartSearchBroadCasting()
    {
        m_listener = new UdpClient();
        // Set before Bind so more than one socket on this machine can bind the same port.
        m_listener.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        // Port is read only here, so a later offset change does not move the bound listener.
        m_listener.Client.Bind(new IPEndPoint(IPAddress.Any, Port));
    }

    public void StopAllLANFunction()
    {
        if (m_announcer != null)
            m_announcer.Close();
        if (m_listener != null)
            m_listener.Close();
        m_announcer = null;
        m_listener = null;
    }

    void Update()
    {
        if (m_announcer != null)
        {
            m_announceTimer -= Time.deltaTime;
            if (m_announceTimer <= 0f)
            {
                m_announceTimer = ANNOUNCE_INTERVAL;
                Announce();
            }
        }

        // Checking Available keeps Receive from blocking and drains all queued datagrams this
        // frame; m_listener is checked again each pass because the callback may call
        // StopAllLANFunction.
        while (m_listener != null && m_listener.Available > 0)
        {
            IPEndPoint sender = null;
            byte[] data = m_listener.Receive(ref sender);
            ReceivedMessage message = Parse(Encoding.UTF8.GetString(data), sender);
            if (message != null && delWhenServerFound != null)
                delWhenServerFound(message);
        }
    }

    private void Announce()
    {
        string hostName = DataCache.CurrentPlayerInfo.GetPlayerName();
        // In mission mode the difficulty field carries the mission index instead.
        int difficulty = m_isMission ? UIShop.SELECT_MISSION_INDEX : UIShop.MultiDiffLeve;
        // Gives e.g. "CSLAN|<id>|Host|2|pw"; the password goes last because Parse splits into at
        // most 5 fields, so a '|' inside the password stays in it; a null password joins as empty.
        string packet = string.Join("|", new string[] { PACKET_TAG, s_processId, hostName ?? string.Empty, difficulty.ToString(), Global.RoomPassword });
        byte[] data = Encoding.UTF8.GetBytes(packet);
        m_announcer.Send(data, data.Length, new IPEndPoint(IPAddress.Parse(Global.LanBroadcastAddress), Port));
    }

    private static ReceivedMessage Parse(string packet, IPEndPoint sender)
    {
        string[] fields = packet.Split(new char[] { '|' }, 5);
        int difficulty;
        // Any wrong field count, wrong tag, own id or non-numeric difficulty gives null, and
        // Update then skips the callback.
        if (fields.Length != 5 || fields[0] != PACKET_TAG || fields[1] == s_processId || !int.TryParse(fields[3], out difficulty))
            return null;
        ReceivedMessage message = new ReceivedMessage();
        // The host's IP comes from the datagram's sender, not from the packet.
        message.strIP = sender.Address.ToString();
        message.hostName = fields[2];
        message.diffcult = difficulty;
        message.password = fields[4];
        return message;
    }

    void OnDestroy()
    {
        StopAllLANFunction();
    }

    void OnApplicationQuit()
    {
        StopAllLANFunction();
    }
}
