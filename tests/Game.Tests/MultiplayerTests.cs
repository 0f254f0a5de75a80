/*
 * Plays two-player sessions on loopback, with a Peer child process as the second player started
 * from a copy of this side's save after the map is bought. Each test types a setup script into the
 * peer, waits with Expect for a line in the peer's output, then drives this side with Game.Type
 * and Pump. The order matters: the host's panel must show before the guest searches, and each
 * search waits in game time for the host list to fill. Dispose disconnects, kills the peer and
 * resets the static room password, difficulty and mission index so the next test starts from
 * defaults.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// Two players on this machine over loopback: the game in the test process is one, a child player process fed through its
// standard input is the other. The master server's host list is shared by every player on this machine.
public class MultiplayerTests : IDisposable
{
    /// <summary>
    /// The peer's opening lines: wait for its shop, then two NextGroup presses with frames between
    /// to reach the map select; Peer splits the string on ';'.
    /// </summary>
    const string ToMap = "wait 3;NextGroup;wait 1;NextGroup;wait 1";

    /// <summary>
    /// Null in tests without a second player; Dispose checks for that.
    /// </summary>
    Peer m_peer;

    public void Dispose()
    {
        // This side disconnects first and runs a tenth of a second of frames before the peer is
        // killed.
        Network.Disconnect(0);
        Game.Run(0.1f);
        if (m_peer != null)
        {
            m_peer.Dispose();
        }
        // Room setup sets these statics; without the reset they would carry into the next test.
        Global.RoomPassword = string.Empty;
        UIShop.MultiDiffLeve = 0;
        UIShop.SELECT_MISSION_INDEX = 0;
    }

    [Fact]
    public void LanGuestFindsAndJoinsAnOpenRoomOnlyTheHostStartsTheCoopGameOnBothAndSeesTheGuestLeave()
    {
        Game.OpenShop();
        Game.BuyMap();
        // The peer names its LAN host LanHost, picks difficulty 3 and opens the host setting.
        m_peer = new Peer(ToMap + ";PressLanButton;type UIShopScene/m_SM_LanNaming/NameBar LanHost;ChangeMultiDiffTo3;ShowLanHostSetting");
        Game.Type("PressLanButton", "type UIShopScene/m_SM_LanNaming/NameBar Lan_Guest");
        // Waits up to 90 s of game time for the peer's host panel, so the room exists before this
        // side searches.
        m_peer.Expect("NameBar_Player1/Text_Name: LanHost", 90);

        Game.Type("ShowLanSearch");
        Assert.True(Pump(() => Game.Text("Item_Search(Clone)/Text_Name") == "LanHost", 12));
        string join = Game.Button("Item_Search(Clone)/ButtonJoin");
        // From its first bar on, the join string holds the game port and 2, the difficulty index
        // that goes with difficulty 3 (HARD).
        Assert.Equal("|" + Global.GameListenPort + "|2|", join.Substring(join.IndexOf('|')));

        Game.Type("PressConnectToHost " + join);
        Assert.Equal("Connecting...", Game.Text("Hosting/Text"));
        // The name was typed as Lan_Guest and shows as LanGuest below: the underscore is dropped.
        // Once joined, the guest shows the host in slot 1, itself in slot 2, and the host's
        // difficulty.
        Assert.True(Pump(() => Game.Text("NameBar_Player1/Text_Name") == "LanHost", 9));
        Assert.Equal("LanGuest", Game.Text("NameBar_Player2/Text_Name"));
        Assert.Equal("HARD", Game.Text("m_MultiPlayer_Host/Buttons/Text_Difficulty"));
        m_peer.Expect("NameBar_Player2/Text_Name: LanGuest", 30);

        // the guest's start button is hidden: only the host can start
        Game.Type("PressStartButton");
        // The refusal is printed to Game.Output and the scene stays the shop.
        Assert.Contains("button hidden: PressStartButton refused", Game.Output);
        Assert.Equal("Shop", Application.loadedLevelName);

        m_peer.Type("PressStartButton");
        // The host's start loads Scene2 on this side too; the guest then holds difficulty index 2,
        // the one from the join string.
        Assert.True(Pump(() => Application.loadedLevelName == "Scene2", 30));
        Assert.True(Global.IsNetWork);
        Assert.Equal(2, UIShop.MultiDiffLeve);
        m_peer.Expect("scene Scene2 loaded", 30);

        // the guest leaves the co-op game: the host shows the connection lost
        Network.Disconnect(0);
        m_peer.Expect("/BG/Text: Connection lost.", 30);
    }

    [Fact]
    public void JoiningALockedLanRoomChecksThePasswordIgnoringCase()
    {
        Game.OpenShop();
        Game.BuyMap();
        m_peer = new Peer(ToMap + ";PressLanButton;type UIShopScene/m_SM_LanNaming/NameBar LockHost;ShowPassWordInputMenu;"
            + "type UIShopScene/m_SM_Password/NameBar Secret;ConfimPassword;ShowLanHostSetting");
        // Its name now, checked again at the end after the refused and the accepted password
        // tries.
        string shopObject = UIShop.Active.name;
        Game.Type("PressLanButton", "type UIShopScene/m_SM_LanNaming/NameBar Guest");
        // an empty name keeps the last one
        Game.Type("type UIShopScene/m_SM_LanNaming/NameBar");
        // The saved name stays Guest.
        Assert.Equal("Guest", Game.Save.GetPlayerName());
        m_peer.Expect("NameBar_Player1/Text_Name: LockHost", 90);
        Game.Type("ShowLanSearch");
        Assert.True(Pump(() => Game.Text("Item_Search(Clone)/Text_Name") == "LockHost", 12));
        string join = Game.Button("Item_Search(Clone)/ButtonJoin");
        // A locked room's join string ends with its password.
        Assert.EndsWith("|Secret", join);

        Game.Type("PressConnectToHost " + join);
        Assert.Equal("Enter password", Game.Text("m_SM_Password/NameBar/Text_Title"));
        // Secrets has one letter too many and is refused.
        Game.Type("type UIShopScene/m_SM_Password/NameBar Secrets", "ConfimPassword");
        Assert.Equal("Incorrect password.", Game.Text("ResultStr"));
        // Two seconds of frames show that the refusal leaves no connection behind.
        Pump(() => false, 2);
        Assert.False(Network.isClient);

        // sECRET differs from Secret only in case and is accepted.
        Game.Type("HideNetworkMessageMenu", "PressConnectToHost " + join, "type UIShopScene/m_SM_Password/NameBar sECRET", "ConfimPassword");
        Assert.True(Pump(() => Game.Text("NameBar_Player1/Text_Name") == "LockHost", 9));
        Assert.True(Network.isClient);
        m_peer.Expect("NameBar_Player2/Text_Name: Guest", 30);
        Assert.Equal(shopObject, UIShop.Active.name);
    }

    [Fact]
    public void WanGuestFindsTheRegisteredHostByNameAndJoinsThroughTheMasterServer()
    {
        // The process id keeps this test's host name apart from others on the shared host list.
        string host = "Wan" + Environment.ProcessId;
        Game.OpenShop();
        Game.BuyMap();
        m_peer = new Peer(ToMap + ";PressWanButton;type UIShopScene/m_SM_Naming/NameBar " + host + ";ChangeMultiDiffTo2;ShowWanHostSetting");
        Game.Type("PressWanButton", "type UIShopScene/m_SM_Naming/NameBar WanGuest");
        Assert.Equal("Server1", Game.Text("Item_Sever(Clone)/Text"));
        // Waits until the peer has registered with the master server before searching.
        m_peer.Expect("Server registered", 90);

        // 8.5 s of game time lets the search finish; the list shows the host name upper-cased.
        Game.Type("ShowWanSearch", "wait 8.5");
        Assert.Contains("Item_Search(Clone)/Text_Name: " + host.ToUpper(), Game.Output);
        Game.Type("ShowSearchInput");
        Assert.Equal("Search by host name", Game.Text("m_SM_Password/NameBar/Text_Title"));
        // The name is typed in lower case and still found, and the list narrows to exactly one
        // host.
        Game.Type("type UIShopScene/m_SM_Password/NameBar " + host.ToLower(), "ConfimPassword", "wait 8.5");
        Assert.Single(MasterServer.PollHostList());
        Assert.Equal(host.ToUpper(), Game.Text("Item_Search(Clone)/Text_Name"));
        string join = Game.Button("Item_Search(Clone)/ButtonJoin");
        // The join string ends with difficulty index 1, from ChangeMultiDiffTo2, shown as NORMAL
        // once joined.
        Assert.Equal("|1|", join.Substring(join.Length - 3));

        Game.Type("PressConnectToHost " + join);
        // Slot 1 shows the host name in the case it was typed, unlike the search list.
        Assert.True(Pump(() => Game.Text("NameBar_Player1/Text_Name") == host, 9));
        Assert.Equal("NORMAL", Game.Text("m_MultiPlayer_Host/Buttons/Text_Difficulty"));
        m_peer.Expect("NameBar_Player2/Text_Name: WanGuest", 30);
    }

    [Fact]
    public void ALockedWanRoomAdmitsOnlyAGuestWithItsPassword()
    {
        string host = "Lock" + Environment.ProcessId;
        Game.OpenShop();
        Game.BuyMap();
        m_peer = new Peer(ToMap + ";PressWanButton;type UIShopScene/m_SM_Naming/NameBar " + host + ";ShowPassWordInputMenu;"
            + "type UIShopScene/m_SM_Password/NameBar Secret;ConfimPassword;ShowWanHostSetting");
        Game.Type("PressWanButton", "type UIShopScene/m_SM_Naming/NameBar WanGuest");
        m_peer.Expect("Server registered", 90);
        Game.Type("ShowWanSearch", "wait 8.5", "ShowSearchInput", "type UIShopScene/m_SM_Password/NameBar " + host, "ConfimPassword", "wait 8.5");
        string join = Game.Button("Item_Search(Clone)/ButtonJoin");
        Assert.EndsWith("|Secret", join);

        // a guest without the password is turned away by the host
        Network.Connect(join.Split('|')[2]);
        Assert.True(Pump(() => Game.Text("ResultStr") != null, 9));
        Assert.Equal("Connection failed.", Game.Text("ResultStr"));
        Assert.False(Network.isClient);

        // The password in lower case is accepted.
        Game.Type("HideNetworkMessageMenu", "PressConnectToHost " + join, "type UIShopScene/m_SM_Password/NameBar secret", "ConfimPassword");
        Assert.True(Pump(() => Game.Text("NameBar_Player1/Text_Name") == host, 9));
        m_peer.Expect("NameBar_Player2/Text_Name: WanGuest", 30);
    }

    [Fact]
    public void MissionRoomsAreApartFromEndlessRoomsAndTheHostStartsTheMissionOnBoth()
    {
        Game.OpenShop();
        Game.BuyMap();
        // The peer goes two maps on, picks mission 0 and hosts its room there.
        m_peer = new Peer(ToMap + ";NextMapSelect;NextMapSelect;PressLanButton;wait 1;SelectMission 0;PressStartButton;"
            + "type UIShopScene/m_SM_LanNaming/NameBar MisHost;ShowLanHostSetting");
        m_peer.Expect("NameBar_Player1/Text_Name: MisHost", 90);
        Game.Type("PressLanButton", "ShowLanSearch");
        Pump(() => Game.Text("ResultStr") != null, 12);
        // This side's first search does not list the mission room and ends with No game found.
        Assert.Equal("No game found.", Game.Text("ResultStr"));

        Game.Type("HideNetworkMessageMenu", "NextMapSelect", "PressLanButton", "wait 1", "SelectMission 0", "PressStartButton",
            "type UIShopScene/m_SM_LanNaming/NameBar MisGuest", "ShowLanSearch");
        // After NextMapSelect and choosing mission 0, the search lists the room under the
        // Item_Search_Scene3 entry.
        Assert.True(Pump(() => Game.Text("Item_Search_Scene3(Clone)/Text_Name") == "MisHost", 12));
        Game.Type("PressConnectToHost " + Game.Button("Item_Search_Scene3(Clone)/ButtonJoin"));
        m_peer.Expect("NameBar_Player2/Text_Name: MisGuest", 30);

        m_peer.Type("PressStartButton");
        // The host's start loads the first mission, Scene3_1, on both players.
        Assert.True(Pump(() => Application.loadedLevelName == "Scene3_1", 30));
        m_peer.Expect("scene Scene3_1 loaded", 30);
    }

    [Theory]
    [InlineData("PressLanButton", "ShowLanSearch")]
    [InlineData("PressWanButton", "ShowWanSearch")]
    public void SearchingWhileNoRoomIsOpenShowsNoGameFoundAfterEightSeconds(string menu, string search)
    {
        Game.OpenShop();
        Game.BuyMap();
        Game.Type(menu, search);
        Assert.Equal("Searching...", Game.Text("Hosting/Text"));
        Game.Run(7.5f);
        // After 7.5 s no result yet; one more second passes eight seconds and No game found
        // appears while the map select stays up.
        Assert.Null(Game.Text("ResultStr"));
        Game.Run(1);
        Assert.Equal("No game found.", Game.Text("ResultStr"));
        Assert.Equal("SELECT MAP", Game.Text("m_EquipNameText"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void JoiningARoomWithNoGameBehindItShowsConnectionFailed(bool silentListener)
    {
        // a room announced on the LAN as another player's host announces it; on the game port nothing listens, or a
        // listener that never answers
        TcpListener listener = new TcpListener(IPAddress.Loopback, Global.GameListenPort);
        // Only the silent case listens; otherwise nothing listens on the port and the connect is
        // refused.
        if (silentListener)
        {
            listener.Start();
        }
        Game.OpenShop();
        Game.BuyMap();
        Game.Type("PressLanButton", "ShowLanSearch");
        using (UdpClient announcer = new UdpClient())
        {
            byte[] packet = Encoding.UTF8.GetBytes("CSLAN|other|Ghost|0|");
            IPEndPoint lan = new IPEndPoint(IPAddress.Parse(Global.LanBroadcastAddress), Global.LanBroadcastPort);
            // The announcement is sent again on every pumped frame until the search lists Ghost,
            // so its arrival does not rest on a single packet.
            Assert.True(Pump(() => announcer.Send(packet, packet.Length, lan) > 0 && Game.Text("Item_Search(Clone)/Text_Name") == "Ghost", 12));
        }
        Game.Type("PressConnectToHost " + Game.Button("Item_Search(Clone)/ButtonJoin"));
        Assert.Equal("Connecting...", Game.Text("Hosting/Text"));
        // a refused connection fails at once; one that never answers waits for the 10-s timeout
        Assert.Equal(!silentListener, Pump(() => Game.Text("ResultStr") != null, 9.5f));
        // In the silent case 9.5 s plus this 1 s passes the 10-s timeout, so both cases reach the
        // message.
        Game.Run(1);
        Assert.Equal("Connection failed.", Game.Text("ResultStr"));
        Assert.False(Network.isClient);
        listener.Stop();
    }

    // Runs this game's frames, with a little real time each so sockets and the other player keep up, until done or
    // `seconds` of game time.
    static bool Pump(Func<bool> done, float seconds)
    {
        // Counts game time in FrameTime steps, so `seconds` limits game time, not wall time; the
        // 10 ms sleep per frame gives sockets and the peer real time. done is checked once more
        // after the loop, so a condition met on the last frame still counts.
        for (float t = 0; t < seconds; t += GamePlayer.FrameTime)
        {
            if (done())
            {
                return true;
            }
            Game.Run(GamePlayer.FrameTime);
            Thread.Sleep(10);
        }
        return done();
    }

    // The other player: Player.dll beside the tests, its own save folder (a copy of this game's save), typed lines on its
    // standard input.
    sealed class Peer : IDisposable
    {
        readonly Process m_process;
        /// <summary>
        /// Collects the peer's output lines; they are written on the reader's thread, so every
        /// access locks it.
        /// </summary>
        readonly StringBuilder m_output = new StringBuilder();
        /// <summary>
        /// A fresh temp folder for each peer, passed as GAME_DATA_DIR, so the two players keep
        /// separate saves.
        /// </summary>
        readonly string m_dataDir = Path.Combine(Path.GetTempPath(), "MultiplayerPeer" + Guid.NewGuid().ToString("N"));

        public Peer(string lines)
        {
            // Runs Player.dll from the test output folder under dotnet.
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\"");
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.UseShellExecute = false;
            info.WorkingDirectory = AppContext.BaseDirectory;
            info.Environment["GAME_DATA_DIR"] = m_dataDir;
            // the other player's save: a copy of this one, the map bought
            Directory.CreateDirectory(m_dataDir);
            // Copied before the start, so the peer opens with this side's save, the bought map
            // included.
            File.Copy(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), Path.Combine(m_dataDir, "PlayerPrefs.txt"));
            m_process = Process.Start(info);
            // The handler is attached before BeginOutputReadLine so no line is missed.
            m_process.OutputDataReceived += (sender, e) => { lock (m_output) { m_output.AppendLine(e.Data); } };
            m_process.BeginOutputReadLine();
            Type(lines.Split(';'));
        }

        public void Type(params string[] lines)
        {
            foreach (string line in lines)
            {
                m_process.StandardInput.WriteLine(line);
            }
            // Flushing makes the lines reach the peer now instead of when the buffer fills.
            m_process.StandardInput.Flush();
        }

        // Runs this game meanwhile (game time); fails with what the other player printed.
        public void Expect(string text, float seconds)
        {
            Func<string> output = () => { lock (m_output) { return m_output.ToString(); } };
            // all stays null when the text appeared; otherwise it holds the whole output, and the
            // message shows its last 3000 characters.
            string all = Pump(() => output().Contains(text), seconds) ? null : output();
            Assert.True(all == null, "the other player did not show \"" + text + "\"; its last lines:\n" + all?.Substring(Math.Max(0, all.Length - 3000)));
        }

        public void Dispose()
        {
            try
            {
                // An InvalidOperationException from Kill or WaitForExit is swallowed so the
                // process is still disposed and the folder deleted.
                m_process.Kill();
                m_process.WaitForExit(5000);
            }
            catch (InvalidOperationException)
            {
            }
            m_process.Dispose();
            if (Directory.Exists(m_dataDir))
            {
                Directory.Delete(m_dataDir, true);
            }
        }
    }
}
