/*
 * Holds game-wide values and helpers used across scenes. Setting reads the settings file lazily on
 * its first call and caches it; the network fields below call it while the class initializes.
 * GetRealDate gives the server time advanced by play time. The daily bonus methods use that date
 * and two PlayerPrefs keys: GetDailyBonusIndex picks today's tile, the two Get methods read its
 * reward, and SaveDailyBonus records the claim.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.NetworkInformation;
using UnityEngine;

// Game-wide constants, scene switching, network settings and the daily bonus.
// Addresses, ports and URLs come from Resources/Settings.txt (key<TAB>value lines).
public static class Global
{
    public enum CharIndex
    {
        Gunner,
        Explode,
        BadRobot,
    }

    public enum WeaponType
    {
        NONE,
        Weapon_1,
        Weapon_2,
    }

    public enum CurrencyType
    {
        Coin,
        Walnutrium,
    }

    static Dictionary<string, string> s_settings;

    static string Setting(string key)
    {
        // The first call comes from the static field initializers below, so Settings.txt is read
        // once per run.
        if (s_settings == null)
        {
            s_settings = new Dictionary<string, string>();
            foreach (string[] row in DataTables.ReadRows("Settings"))
            {
                if (row.Length >= 2)
                {
                    // Key and value are trimmed, rows with fewer than two columns are skipped, and
                    // a repeated key keeps its last value.
                    s_settings[row[0].Trim()] = row[1].Trim();
                }
            }
        }
        // An unknown key gives an empty string.
        return DataTables.Find(s_settings, key) ?? string.Empty;
    }

    static int IntSetting(string key)
    {
        int value;
        // TryParse sets value to 0 when it fails, so a missing or non-numeric port becomes 0.
        int.TryParse(Setting(key), out value);
        return value;
    }

    // scenes
    public static string ShopSceneName = "Shop";
    public static string CharacterSceneName = "CharacterSelect";
    public static string LevelSelectSceneName = "LevelSelect";
    const string SCENE2_LEVEL_NAME = "Scene2";
    const string NEXT_LEVEL_NAME = "Scene1";
    /// <summary>
    /// The mission index passed to RPC_LoadMissionNetWorkGame selects the scene here; the ten
    /// entries line up with the ten rows of MissionData.
    /// </summary>
    public static string[] Scene3Array = { "Scene3_1", "Scene3_2", "Scene3_3", "Scene3_4", "Scene3_5", "Scene3_6", "Scene3_7", "Scene3_8", "Scene3_9", "Scene3_10" };
    // [mission, 0] = best wave needed to play the mission
    public static int[,] MissionData = { { 0 }, { 3 }, { 5 }, { 8 }, { 10 }, { 13 }, { 15 }, { 18 }, { 20 }, { 25 } };

    public static void LoadScene(string name)
    {
        Application.LoadLevel(name);
    }

    public static void LoadScene2Level()
    {
        LoadScene(SCENE2_LEVEL_NAME);
    }

    public static void LoadNextLevel()
    {
        LoadScene(NEXT_LEVEL_NAME);
    }

    // layers and animation clips
    public static string Char_Layer = "Character";
    public static string Bg_Layer = "Background";
    public static string Enemy_Layer = "Enemy";
    public static string Ui_Layer = "UI";
    public static string UIFG_Layer = "UIFG";
    public static string Animation_Breath = "Breath";
    public static string Animation_Release = "Release";
    public static string Animation_Blink = "Blink";
    public static string Animation_Static = "Static";

    // shop
    public const int MAX_EQUIPPED_SKILL = 3;
    public static int UNLOCK_SKILL_SLOT_PRICE = 10;
    public static float ExploaderFixAttack = 1.5f;
    public static string[] BlueprintString = { "Gunner_A_Laser", "Exploder_upper_Armor" };
    public static int[] BlueprintUnlockLevel = { 3, 4 };

    // network
    public static string GAMENAME = "CryingSnow";
    public static string VERSION = "1.0";
    public const int MAX_NETWORK_PLAYER_NUM = 2;
    public static int GameListenPort = IntSetting("GameListenPort");
    public static int LanBroadcastPort = IntSetting("LanBroadcastPort");
    public static string LanBroadcastAddress = Setting("LanBroadcastAddress");
    public static string MasterServerIp = Setting("MasterServerIp");
    public static int MasterServerPort = IntSetting("MasterServerPort");
    public static string FacilitatorServerIp = Setting("FacilitatorServerIp");
    public static int FacilitatorServerPort = IntSetting("FacilitatorServerPort");
    public static string ServerDateUrl = Setting("ServerDateUrl");
    public static string AdSwitchTapjoyInfoUrl = Setting("AdSwitchTapjoyInfoUrl");
    public static List<string> ServerInfoList = new List<string>();
    public static string ServerName = string.Empty;
    public static List<LANBroadcastService.ReceivedMessage> LocalSerachServerInfoList = new List<LANBroadcastService.ReceivedMessage>();
    public static string RoomPassword = string.Empty;
    public static string NetworkPlay1Name = string.Empty;
    public static string NetworkPlay2Name = string.Empty;

    static bool s_isNetWork;

    // Set by the co-op start; true only while this game is connected as well.
    public static bool IsNetWork
    {
        // Both the flag and an open server or client connection are needed, so after a disconnect
        // this reads false even though the flag stays set.
        get { return s_isNetWork && (Network.isServer || Network.isClient); }
        set { s_isNetWork = value; }
    }

    // the server and all the other players are connected
    public static bool IsReadyPlayerNumEnough()
    {
        // Counts this peer plus its connections; with MAX_NETWORK_PLAYER_NUM at 2, a server with
        // one client gives 1 + 1 = 2, which is enough.
        return Network.connections.Length + 1 >= MAX_NETWORK_PLAYER_NUM;
    }

    public static bool IsValidObject(GameObject obj)
    {
        // An object that exists but is inactive also counts as invalid.
        return obj != null && obj.active;
    }

    public static string GetMacAddress()
    {
        try
        {
            // Returns the first interface that is not loopback and has a non-empty hardware
            // address; with none, or when the query throws NetworkInformationException, it returns
            // an empty string.
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                string mac = nic.GetPhysicalAddress().ToString();
                if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && mac.Length > 0)
                {
                    return mac;
                }
            }
        }
        catch (NetworkInformationException)
        {
        }
        return string.Empty;
    }

    public static string GetMacAddressViaUnity()
    {
        return SystemInfo.deviceUniqueIdentifier ?? string.Empty;
    }

    // server time: "0" = unknown
    public static string ServerDateTime = "0";
    public static float LocalTime;

    // Server date advanced by the time played since it was fetched; DateTime.MinValue while unknown.
    public static DateTime GetRealDate()
    {
        long seconds;
        DateTime date;
        // The server time is first tried as positive Unix seconds and otherwise as a date string.
        // "0", or text that fails both, gives DateTime.MinValue.
        if (long.TryParse(ServerDateTime, out seconds) && seconds > 0)
        {
            // Unix seconds are converted to the device's local time zone.
            date = DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
        }
        else if (ServerDateTime == "0" || !DateTime.TryParse(ServerDateTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
        {
            return DateTime.MinValue;
        }
        // LocalTime must hold Time.time from when ServerDateTime was fetched; for example, fetched
        // at 100 s and read at 160 s, the date moves forward 60 s.
        return date.AddSeconds(Time.time - LocalTime);
    }

    // daily bonus
    public const int MAX_DAILY_BONUS_ELAPSED_DAY = 7;
    public static int DailyBonusIndex = -1;
    /// <summary>
    /// Seven entries, one per day of MAX_DAILY_BONUS_ELAPSED_DAY. s_dailyBonusNumber gives the
    /// amount for the same index, so day 2 gives 1 Walnutrium.
    /// </summary>
    static readonly CurrencyType[] s_dailyBonusType = { CurrencyType.Coin, CurrencyType.Coin, CurrencyType.Walnutrium, CurrencyType.Coin, CurrencyType.Walnutrium, CurrencyType.Coin, CurrencyType.Walnutrium };
    static readonly int[] s_dailyBonusNumber = { 1000, 2000, 1, 5000, 3, 10000, 5 };
    const string DAILY_BONUS_DATE_KEY = "DailyBonus.Date";
    const string DAILY_BONUS_DAY_KEY = "DailyBonus.Day";
    const string DATE_FORMAT = "yyyy-MM-dd";

    // Day tile due today: -1 while the date is unknown or today's bonus is claimed; a gap of more than a day restarts at 0.
    public static int GetDailyBonusIndex()
    {
        // The Date of DateTime.MinValue is still MinValue, so an unknown server time is caught by
        // the check below.
        DateTime today = GetRealDate().Date;
        if (today == DateTime.MinValue)
        {
            return -1;
        }
        DateTime last;
        // With no saved date, or one that does not parse, the bonus has never been claimed, so the
        // sequence starts at day 0.
        if (!DateTime.TryParseExact(PlayerPrefs.GetString(DAILY_BONUS_DATE_KEY, string.Empty), DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out last))
        {
            return 0;
        }
        int elapsed = (today - last).Days;
        // Zero days, or a saved date later than today, means nothing is due yet.
        if (elapsed <= 0)
        {
            return -1;
        }
        // Example: day 6 claimed yesterday gives (6 + 1) % 7 = 0, a new cycle, and day 2 gives 3.
        // A missing day key reads -1, which gives 0.
        return elapsed == 1 ? (PlayerPrefs.GetInt(DAILY_BONUS_DAY_KEY, -1) + 1) % MAX_DAILY_BONUS_ELAPSED_DAY : 0;
    }

    public static CurrencyType GetDailyBonusCurrencyType(int day)
    {
        // day must be 0 to 6; any other value throws IndexOutOfRangeException.
        return s_dailyBonusType[day];
    }

    public static int GetDailyBonusCurrencyNumber(int day)
    {
        return s_dailyBonusNumber[day];
    }

    public static void SaveDailyBonus(int day)
    {
        // Stores the server-based date in the same yyyy-MM-dd form that GetDailyBonusIndex parses.
        // Call it after GetDailyBonusIndex has returned a day, so the server date is known.
        PlayerPrefs.SetString(DAILY_BONUS_DATE_KEY, GetRealDate().ToString(DATE_FORMAT, CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt(DAILY_BONUS_DAY_KEY, day);
    }
}
