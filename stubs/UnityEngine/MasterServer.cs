// Stand-in for the Unity engine (UnityEngine): legacy networking MasterServer; the host list is one folder per
// master-server address:port in the temp folder, one file per registered host, so every player on this machine sees it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace UnityEngine
{
    public enum MasterServerEvent
    {
        RegistrationFailedGameName = 0,
        RegistrationFailedGameType = 1,
        RegistrationFailedNoServer = 2,
        RegistrationSucceeded = 3,
        HostListReceived = 4
    }

    public sealed class HostData
    {
        public string[] ip;
        public int port;
        public string guid;
        public string gameType;
        public string gameName;
        public string comment;
    }

    public static class MasterServer
    {
        public static string ipAddress = IPAddress.Loopback.ToString();
        public static int port = 23466;
        public static int updateRate = 60;

        static HostData[] s_hosts = new HostData[0];
        static string s_file;

        static string Folder
        {
            get { return Path.Combine(Path.GetTempPath(), "UnityMasterServer", ipAddress + "_" + port); }
        }

        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
            // Unlike Unity, which contacts the master server over the network, nothing is sent
            // here, and a master-server address that does not resolve to this machine fails.
            if (!Reachable())
            {
                return;
            }
            MasterServerEvent result = !Network.isServer ? MasterServerEvent.RegistrationFailedNoServer
                : string.IsNullOrEmpty(gameTypeName) ? MasterServerEvent.RegistrationFailedGameType
                : string.IsNullOrEmpty(gameName) ? MasterServerEvent.RegistrationFailedGameName
                : MasterServerEvent.RegistrationSucceeded;
            if (result == MasterServerEvent.RegistrationSucceeded)
            {
                UnregisterHost();
                Directory.CreateDirectory(Folder);
                s_file = Path.Combine(Folder, Network.Guid + ".txt");
                string text = "ip\t" + Network.listenAddress + "\nport\t" + Network.listenPort + "\nguid\t" + Network.Guid
                    + "\ngameType\t" + gameTypeName + "\ngameName\t" + gameName + "\ncomment\t" + (comment ?? "")
                    + "\npid\t" + Environment.ProcessId + "\n";
                File.WriteAllText(s_file + ".tmp", text);
                File.Move(s_file + ".tmp", s_file, true);
            }
            Network.Post(() => Network.SendToScripts("OnMasterServerEvent", result));
        }

        public static void UnregisterHost()
        {
            if (s_file != null)
            {
                File.Delete(s_file);
                s_file = null;
            }
        }

        // gameTypeName is matched exactly; "type|NAME" also filters by host name (the game's search by name).
        public static void RequestHostList(string gameTypeName)
        {
            if (!Reachable())
            {
                return;
            }
            string[] parts = gameTypeName.Split(new char[] { '|' }, 2);
            List<HostData> hosts = new List<HostData>();
            foreach (HostData host in ReadHosts())
            {
                if (host.gameType == parts[0] && (parts.Length == 1 || string.Equals(host.gameName, parts[1], StringComparison.OrdinalIgnoreCase)))
                {
                    hosts.Add(host);
                }
            }
            // The list is filled before this call returns, so PollHostList sees it at once, while
            // in Unity it only arrives later, when the master server replies.
            s_hosts = hosts.ToArray();
            Network.Post(() => Network.SendToScripts("OnMasterServerEvent", MasterServerEvent.HostListReceived));
        }

        public static HostData[] PollHostList()
        {
            return s_hosts;
        }

        public static void ClearHostList()
        {
            s_hosts = new HostData[0];
        }

        // The master server must be on this machine; any other address cannot be reached.
        static bool Reachable()
        {
            try
            {
                IPAddress[] addresses = Dns.GetHostAddresses(ipAddress);
                if (Array.Exists(addresses, IPAddress.IsLoopback))
                {
                    return true;
                }
                List<IPAddress> local = new List<IPAddress>(Dns.GetHostAddresses(Dns.GetHostName()));
                if (Array.Exists(addresses, local.Contains))
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }
            Network.Post(() => Network.SendToScripts("OnFailedToConnectToMasterServer", NetworkConnectionError.ConnectionFailed));
            return false;
        }

        internal static HostData FindHost(string guid)
        {
            foreach (HostData host in ReadHosts())
            {
                if (host.guid == guid)
                {
                    return host;
                }
            }
            return null;
        }

        static List<HostData> ReadHosts()
        {
            List<HostData> hosts = new List<HostData>();
            if (!Directory.Exists(Folder))
            {
                return hosts;
            }
            foreach (string file in Directory.GetFiles(Folder, "*.txt"))
            {
                Dictionary<string, string> values = new Dictionary<string, string>();
                try
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] kv = line.Split('\t');
                        if (kv.Length == 2)
                        {
                            values[kv[0]] = kv[1];
                        }
                    }
                    if (!Alive(int.Parse(values["pid"])))
                    {
                        File.Delete(file);
                        continue;
                    }
                    hosts.Add(new HostData
                    {
                        ip = new string[] { values["ip"] },
                        port = int.Parse(values["port"]),
                        guid = values["guid"],
                        gameType = values["gameType"],
                        gameName = values["gameName"],
                        comment = values["comment"]
                    });
                }
                catch (Exception)
                {
                }
            }
            return hosts;
        }

        // A host whose process died without unregistering is dropped from the list.
        static bool Alive(int pid)
        {
            try
            {
                return !System.Diagnostics.Process.GetProcessById(pid).HasExited;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
