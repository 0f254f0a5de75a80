/*
 * Loads the text table and the character, weapon, skill and turret level tables once, on first
 * use, into dictionaries keyed by the row's ids joined with ':'. ReadRows turns a Resources text
 * asset into tab-separated rows and is shared with DataCache and Global. Each getter rebuilds the
 * same key form from its arguments and goes through Find, which returns null for a missing key, so
 * callers must check for null at and past the last level. A text lookup gives an empty string for
 * an unknown key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Text table and level tables, read from tab-separated files in Resources/Data/ ('#' lines are comments).
// A lookup past the last level gives null.
public static class DataTables
{
    static readonly Dictionary<string, string> s_texts = new Dictionary<string, string>();
    static readonly Dictionary<string, CharacterData> s_characterData = new Dictionary<string, CharacterData>();
    static readonly Dictionary<string, WeaponData> s_weaponData = new Dictionary<string, WeaponData>();
    static readonly Dictionary<string, SkillData> s_skillData = new Dictionary<string, SkillData>();
    static readonly Dictionary<string, FacilitiesData> s_facilitiesData = new Dictionary<string, FacilitiesData>();

    static DataTables()
    {
        // Id (number or key name), English text
        foreach (string[] row in ReadRows("Data/Text"))
        {
            // A row with no text column maps to an empty string, and a repeated id keeps the last
            // row.
            s_texts[row[0]] = row.Length > 1 ? row[1] : string.Empty;
        }
        // Character, Level, Cost, HP
        foreach (string[] row in ReadRows("Data/CharacterLevels"))
        {
            // The key uses the enum's number, not its name, to match GetCharacterData: Explode at
            // level 3 becomes "1:3".
            s_characterData[(int)Enum.Parse(typeof(Global.CharIndex), row[0]) + ":" + row[1]] = new CharacterData
            {
                m_cost = ParseInt(row[2]),
                m_hp = ParseFloat(row[3]),
            };
        }
        // Character, WeaponType, Level, Cost, AtkPow
        foreach (string[] row in ReadRows("Data/WeaponLevels"))
        {
            // The key is character, weapon type and level as numbers; for example Gunner,
            // Weapon_1, level 2 gives "0:1:2".
            s_weaponData[(int)Enum.Parse(typeof(Global.CharIndex), row[0]) + ":" + (int)Enum.Parse(typeof(Global.WeaponType), row[1]) + ":" + row[2]] = new WeaponData
            {
                m_cost = ParseInt(row[3]),
                m_atkPow = ParseFloat(row[4]),
            };
        }
        // SkillType, Level, UpgradeCost, AttackPower, Duration, EnergyOrbNumber, ValkyrieNumber, AttackInterval, Radius, SlowTime, ShieldHp, SkillCd
        foreach (string[] row in ReadRows("Data/SkillLevels"))
        {
            s_skillData[(int)Enum.Parse(typeof(Skill.SKILL_TYPE), row[0]) + ":" + row[1]] = new SkillData
            {
                m_upgrade_cost = ParseInt(row[2]),
                m_attack_power = ParseInt(row[3]),
                m_duration = ParseFloat(row[4]),
                m_energy_orb_number = ParseFloat(row[5]),
                m_valkyrie_number = ParseFloat(row[6]),
                m_attack_interval = ParseFloat(row[7]),
                m_radius = ParseFloat(row[8]),
                m_slowTime = ParseFloat(row[9]),
                m_shieldHp = ParseFloat(row[10]),
                m_skillCd = ParseFloat(row[11]),
            };
        }
        // Type (FacilitiesManager.FacilitiesType value), Level, UpgradeCost, HP, AttackNum, AttackPow, AttackInterval, Radius
        foreach (string[] row in ReadRows("Data/FacilitiesLevels"))
        {
            // The type column is used as written, so a row matches GetFacilitiesData only when it
            // holds the numeric type value, such as "1" for MACHINE_GUN.
            s_facilitiesData[row[0] + ":" + row[1]] = new FacilitiesData
            {
                m_upgradeCost = ParseInt(row[2]),
                m_hp = ParseFloat(row[3]),
                m_attackNum = ParseFloat(row[4]),
                m_attackPow = ParseFloat(row[5]),
                m_attackInterval = ParseFloat(row[6]),
                m_radius = ParseFloat(row[7]),
            };
        }
    }

    internal static List<string[]> ReadRows(string path)
    {
        List<string[]> rows = new List<string[]>();
        // A missing asset is logged and yields no rows, so its table stays empty and every lookup
        // in it gives null.
        TextAsset asset = Resources.Load(path) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("Resources/" + path + ".txt not found");
            return rows;
        }
        // Splitting on '\n' and then trimming '\r' reads files with either Unix or Windows line
        // endings.
        foreach (string line in asset.text.Split('\n'))
        {
            string row = line.TrimEnd('\r');
            // Only a leading '#' marks a comment line. Cells are not trimmed here; only ParseInt
            // and ParseFloat trim.
            if (row.Length > 0 && !row.StartsWith("#"))
            {
                rows.Add(row.Split('\t'));
            }
        }
        return rows;
    }

    internal static int ParseInt(string text)
    {
        // The invariant culture reads numbers the same way whatever the device locale is. Text
        // that is not a number throws a FormatException.
        return int.Parse(text.Trim(), CultureInfo.InvariantCulture);
    }

    internal static float ParseFloat(string text)
    {
        // With the invariant culture, "1.5" is one and a half on every device, even where the
        // locale uses a decimal comma.
        return float.Parse(text.Trim(), CultureInfo.InvariantCulture);
    }

    // English for every language.
    public static string GetTextDataByID(int id, StriveEnums.TextDataEnum language)
    {
        // An id such as 12 is looked up by its invariant text "12".
        return GetText(id.ToString(CultureInfo.InvariantCulture));
    }

    // key: a TextEnums.TextDataEnum or DataTable.TextTable.ID name
    public static string GetTextDataByID(Enum key, StriveEnums.TextDataEnum language)
    {
        // The enum member's name is the key, for example "SKILL_CD_TIME", so those rows in
        // Text.txt use the name in their id column.
        return GetText(key.ToString());
    }

    static string GetText(string key)
    {
        return Find(s_texts, key) ?? string.Empty;
    }

    public static CharacterData GetCharacterData(Global.CharIndex character, int level)
    {
        return Find(s_characterData, (int)character + ":" + level);
    }

    public static WeaponData GetWeaponData(Global.CharIndex character, Global.WeaponType weaponType, int level)
    {
        return Find(s_weaponData, (int)character + ":" + (int)weaponType + ":" + level);
    }

    public static SkillData GetSkillData(int skillType, int level)
    {
        return Find(s_skillData, skillType + ":" + level);
    }

    public static FacilitiesData GetFacilitiesData(int type, int level)
    {
        return Find(s_facilitiesData, type + ":" + level);
    }

    internal static T Find<T>(Dictionary<string, T> table, string key)
    {
        T data;
        // When the key is absent, TryGetValue leaves data at default(T), which is null for the
        // class types stored here.
        table.TryGetValue(key, out data);
        return data;
    }
}
