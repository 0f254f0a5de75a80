// Stand-in for the Unity engine (UnityEngine): legacy networking (Network, NetworkPlayer, RPC) over TCP on loopback.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum NetworkConnectionError
    {
        CreateSocketOrThreadFailure = -2,
        NoError = 0,
        ConnectionFailed = 15,
        TooManyConnectedPlayers = 18,
        InvalidPassword = 23,
        NATTargetNotConnected = 69
    }

    public enum NetworkDisconnection
    {
        LostConnection = 20,
        Disconnected = 19
    }

    public enum RPCMode
    {
        /// <summary>
        /// Only Others exists here, while Unity also has Server, All and buffered modes.
        /// </summary>
        Others = 1
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute
    {
    }

    public struct NetworkPlayer
    {
        internal int m_index;

        internal NetworkPlayer(int index)
        {
            m_index = index;
        }

        public override string ToString()
        {
            return m_index.ToString();
        }
    }

    public struct NetworkMessageInfo
    {
    }

    public class BitStream
    {
    }

    public static class Network
    {
        const byte MsgHello = 1, MsgAccept = 2, MsgReject = 3, MsgRpc = 4, MsgBye = 5;

        sealed class Peer
        {
            public TcpClient m_client;
            public NetworkStream m_stream;
            public NetworkPlayer m_player;
            public volatile bool m_bye;

            public Peer(TcpClient client)
            {
                m_client = client;
                m_stream = client.GetStream();
            }

            public void Send(byte[] msg)
            {
                try
                {
                    lock (this)
                    {
                        m_stream.Write(msg, 0, msg.Length);
                    }
                }
                catch (Exception)
                {
                }
            }

            public void Close()
            {
                m_client.Close();
            }
        }

        static readonly ConcurrentQueue<Action> s_queue = new ConcurrentQueue<Action>();
        static readonly List<Peer> s_peers = new List<Peer>();
        static TcpListener s_listener;
        static Peer s_server;
        static NetworkPlayer s_player;
        static int s_maxConnections, s_closedAt, s_lastPlayer, s_lastViewID, s_attempt;
        static PosixSignalRegistration s_sigterm;
        internal static readonly string Guid = System.Guid.NewGuid().ToString("N");

        public static string incomingPassword = "";
        public static string natFacilitatorIP = IPAddress.Loopback.ToString();
        public static int natFacilitatorPort = 50005;

        static Network()
        {
            PlayerLoop.BeforeUpdate += Dispatch;
            AppDomain.CurrentDomain.ProcessExit += delegate { Disconnect(0); };
            s_sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, context => Disconnect(0));
        }

        public static bool isServer { get { return s_listener != null; } }
        public static bool isClient { get { return s_server != null; } }
        public static NetworkPlayer player { get { return s_player; } }

        public static int maxConnections
        {
            get { return s_maxConnections; }
            set
            {
                s_maxConnections = value;
                s_closedAt = s_peers.Count;
            }
        }

        public static NetworkPlayer[] connections
        {
            get
            {
                if (s_server != null)
                {
                    return new NetworkPlayer[] { s_server.m_player };
                }
                return s_peers.ConvertAll(p => p.m_player).ToArray();
            }
        }

        internal static int listenPort { get { return ((IPEndPoint)s_listener.LocalEndpoint).Port; } }
        internal static string listenAddress { get { return ((IPEndPoint)s_listener.LocalEndpoint).Address.ToString(); } }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            s_maxConnections = connections;
            if (s_listener != null)
            {
                return NetworkConnectionError.NoError;
            }
            // useNat is ignored, and the listener takes connections only on the loopback address,
            // while Unity can use NAT punchthrough.
            TcpListener listener = new TcpListener(IPAddress.Loopback, listenPort);
            try
            {
                listener.Start();
            }
            catch (SocketException e)
            {
                Debug.LogError("Failed to initialize network interface on port " + listenPort + ": " + e.Message);
                return NetworkConnectionError.CreateSocketOrThreadFailure;
            }
            s_listener = listener;
            s_player = new NetworkPlayer(0);
            Run(() => AcceptLoop(listener));
            Post(() => SendToScripts("OnServerInitialized"));
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            return Connect(IP, remotePort, "");
        }

        public static NetworkConnectionError Connect(string IP, int remotePort, string password)
        {
            StartConnect(IP, remotePort, password, null);
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(HostData hostData, string password)
        {
            return Connect(hostData.ip[0], hostData.port, password);
        }

        public static NetworkConnectionError Connect(string GUID)
        {
            // The GUID is looked up in the local host list and connected to directly over TCP,
            // with no NAT facilitator; an unknown GUID fails with NATTargetNotConnected.
            StartConnect(null, 0, "", GUID);
            return NetworkConnectionError.NoError;
        }

        public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
        {
            if (s_server != null)
            {
                Disconnect(0);
                return;
            }
            Peer peer = s_peers.Find(p => p.m_player.m_index == target.m_index);
            if (peer != null)
            {
                if (sendDisconnectionNotification)
                {
                    peer.Send(new byte[] { MsgBye });
                }
                Remove(peer);
            }
        }

        public static void Disconnect(int timeout)
        {
            // The timeout is ignored: bye messages are written and the sockets closed at once,
            // while Unity waits up to the timeout for the notification to go out.
            bool connected = isServer || isClient;
            s_attempt++;
            foreach (Peer peer in s_peers.ToArray())
            {
                peer.Send(new byte[] { MsgBye });
                peer.Close();
            }
            s_peers.Clear();
            if (s_server != null)
            {
                s_server.Send(new byte[] { MsgBye });
                s_server.Close();
                s_server = null;
            }
            if (s_listener != null)
            {
                s_listener.Stop();
                s_listener = null;
                MasterServer.UnregisterHost();
            }
            s_player = new NetworkPlayer(0);
            if (connected)
            {
                Post(() => SendToScripts("OnDisconnectedFromServer", NetworkDisconnection.Disconnected));
            }
        }

        public static NetworkViewID AllocateViewID()
        {
            return new NetworkViewID(s_player.m_index, ++s_lastViewID);
        }

        // ---- main-thread queue, dispatched from PlayerLoop.BeforeUpdate ----

        internal static void Post(Action action)
        {
            s_queue.Enqueue(action);
        }

        static void Dispatch()
        {
            Action action;
            while (s_queue.TryDequeue(out action))
            {
                action();
            }
        }

        static void Run(Action body)
        {
            new Thread(() => body()) { IsBackground = true }.Start();
        }

        internal static void SendToScripts(string method, params object[] args)
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(MonoBehaviour)))
            {
                MonoBehaviour script = o as MonoBehaviour;
                if (script)
                {
                    Invoke(script, method, args, false);
                }
            }
        }

        static bool Invoke(MonoBehaviour script, string name, object[] args, bool rpc)
        {
            bool found = false;
            for (Type t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || (rpc && !m.IsDefined(typeof(RPC), true)))
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    object[] call = count == args.Length ? args : count == 0 && !rpc ? new object[0] : null;
                    if (call == null)
                    {
                        continue;
                    }
                    found = true;
                    try
                    {
                        m.Invoke(script, call);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogError(e.InnerException.ToString());
                    }
                    catch (ArgumentException e)
                    {
                        Debug.LogError(name + ": " + e.Message);
                    }
                    return found;
                }
            }
            return found;
        }

        // ---- server ----

        static void AcceptLoop(TcpListener listener)
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Run(() => Serve(listener, client));
                }
            }
            catch (Exception)
            {
            }
        }

        static void Serve(TcpListener listener, TcpClient client)
        {
            client.NoDelay = true;
            Peer peer = new Peer(client);
            try
            {
                BinaryReader reader = new BinaryReader(peer.m_stream);
                if (reader.ReadByte() != MsgHello)
                {
                    peer.Close();
                    return;
                }
                string password = reader.ReadString();
                Post(() => Admit(listener, peer, password));
            }
            catch (Exception)
            {
                peer.Close();
                return;
            }
            ReadLoop(peer);
        }

        static void Admit(TcpListener listener, Peer peer, string password)
        {
            NetworkConnectionError error = NetworkConnectionError.NoError;
            if (listener != s_listener)
            {
                peer.Close();
                return;
            }
            if (incomingPassword != "" && !string.Equals(password, incomingPassword, StringComparison.OrdinalIgnoreCase))
            {
                error = NetworkConnectionError.InvalidPassword;
            }
            else if (s_peers.Count >= (s_maxConnections < 0 ? s_closedAt : s_maxConnections))
            {
                error = NetworkConnectionError.TooManyConnectedPlayers;
            }
            if (error != NetworkConnectionError.NoError)
            {
                peer.Send(Message(w => { w.Write(MsgReject); w.Write((int)error); }));
                peer.Close();
                return;
            }
            peer.m_player = new NetworkPlayer(++s_lastPlayer);
            peer.Send(Message(w => { w.Write(MsgAccept); w.Write(peer.m_player.m_index); }));
            s_peers.Add(peer);
            SendToScripts("OnPlayerConnected", peer.m_player);
        }

        static void Remove(Peer peer)
        {
            s_peers.Remove(peer);
            peer.Close();
            Post(() => SendToScripts("OnPlayerDisconnected", peer.m_player));
        }

        // ---- client ----

        static void StartConnect(string ip, int port, string password, string guid)
        {
            int attempt = ++s_attempt;
            Task.Run(() =>
            {
                TcpClient client = new TcpClient();
                try
                {
                    if (guid != null)
                    {
                        HostData host = MasterServer.FindHost(guid);
                        if (host == null)
                        {
                            Post(() => Failed(attempt, NetworkConnectionError.NATTargetNotConnected));
                            return;
                        }
                        ip = host.ip[0];
                        port = host.port;
                    }
                    client.NoDelay = true;
                    if (!client.ConnectAsync(ip, port).Wait(5000))
                    {
                        throw new TimeoutException();
                    }
                    Peer peer = new Peer(client);
                    peer.Send(Message(w => { w.Write(MsgHello); w.Write(password ?? ""); }));
                    BinaryReader reader = new BinaryReader(peer.m_stream);
                    byte reply = reader.ReadByte();
                    int value = reader.ReadInt32();
                    if (reply != MsgAccept)
                    {
                        peer.Close();
                        Post(() => Failed(attempt, (NetworkConnectionError)value));
                        return;
                    }
                    Post(() => Connected(attempt, peer, value));
                    ReadLoop(peer);
                }
                catch (Exception)
                {
                    client.Close();
                    Post(() => Failed(attempt, NetworkConnectionError.ConnectionFailed));
                }
            });
        }

        static void Failed(int attempt, NetworkConnectionError error)
        {
            if (attempt == s_attempt)
            {
                SendToScripts("OnFailedToConnect", error);
            }
        }

        static void Connected(int attempt, Peer peer, int index)
        {
            if (attempt != s_attempt || isServer)
            {
                peer.Close();
                return;
            }
            peer.m_player = new NetworkPlayer(0);
            s_server = peer;
            s_player = new NetworkPlayer(index);
            SendToScripts("OnConnectedToServer");
        }

        // ---- both ----

        static void ReadLoop(Peer peer)
        {
            try
            {
                BinaryReader reader = new BinaryReader(peer.m_stream);
                while (true)
                {
                    byte type = reader.ReadByte();
                    if (type == MsgBye)
                    {
                        peer.m_bye = true;
                        break;
                    }
                    string key = reader.ReadString(), name = reader.ReadString();
                    object[] args = ReadArgs(reader);
                    Post(() => ReceiveRpc(peer, key, name, args));
                }
            }
            catch (Exception)
            {
            }
            Post(() => Lost(peer));
        }

        static void Lost(Peer peer)
        {
            if (s_peers.Contains(peer))
            {
                Remove(peer);
            }
            else if (peer == s_server)
            {
                s_server = null;
                s_player = new NetworkPlayer(0);
                peer.Close();
                SendToScripts("OnDisconnectedFromServer", peer.m_bye ? NetworkDisconnection.Disconnected : NetworkDisconnection.LostConnection);
            }
        }

        // RPCMode.Others: the server sends to every client, a client to the server (which passes it on to the other clients)
        internal static void SendRpc(NetworkView view, string name, object[] args)
        {
            byte[] msg = RpcMessage(view.Key, name, args);
            if (s_server != null)
            {
                s_server.Send(msg);
            }
            else
            {
                foreach (Peer peer in s_peers)
                {
                    peer.Send(msg);
                }
            }
        }

        static void ReceiveRpc(Peer from, string key, string name, object[] args)
        {
            if (from != s_server && !s_peers.Contains(from))
            {
                return;
            }
            if (isServer)
            {
                byte[] msg = RpcMessage(key, name, args);
                foreach (Peer peer in s_peers)
                {
                    if (peer != from)
                    {
                        peer.Send(msg);
                    }
                }
            }
            Execute(key, name, args);
        }

        static void Execute(string key, string name, object[] args)
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(NetworkView)))
            {
                NetworkView view = o as NetworkView;
                if (!view || view.Key != key)
                {
                    continue;
                }
                bool found = false;
                foreach (Object s in Object.FindObjectsOfType(typeof(MonoBehaviour)))
                {
                    MonoBehaviour script = s as MonoBehaviour;
                    if (script && script.gameObject == view.gameObject)
                    {
                        found |= Invoke(script, name, args, true);
                    }
                }
                if (!found)
                {
                    Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + view.gameObject.name + "'");
                }
                return;
            }
            Debug.LogWarning("Could not find target object for RPC " + name + " (" + key + ")");
        }

        // ---- wire format: BinaryWriter messages, RPC arguments tagged by type ----

        static byte[] Message(Action<BinaryWriter> body)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            body(writer);
            writer.Flush();
            return stream.ToArray();
        }

        static byte[] RpcMessage(string key, string name, object[] args)
        {
            return Message(w =>
            {
                w.Write(MsgRpc);
                w.Write(key);
                w.Write(name);
                w.Write(args.Length);
                foreach (object a in args)
                {
                    // Only int, string and bool arguments can be sent, while Unity's RPCs also
                    // carry float, Vector3, Quaternion, NetworkPlayer and NetworkViewID.
                    if (a is int) { w.Write((byte)'i'); w.Write((int)a); }
                    else if (a is string) { w.Write((byte)'s'); w.Write((string)a); }
                    else if (a is bool) { w.Write((byte)'b'); w.Write((bool)a); }
                    else throw new ArgumentException("RPC " + name + ": unsupported parameter type " + (a == null ? "null" : a.GetType().Name));
                }
            });
        }

        static object[] ReadArgs(BinaryReader r)
        {
            object[] args = new object[r.ReadInt32()];
            for (int i = 0; i < args.Length; i++)
            {
                switch ((char)r.ReadByte())
                {
                    case 'i': args[i] = r.ReadInt32(); break;
                    case 's': args[i] = r.ReadString(); break;
                    default: args[i] = r.ReadBoolean(); break;
                }
            }
            return args;
        }
    }
}
