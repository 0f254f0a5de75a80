/*
 * Builds, on first use, per-character lists of item keys and skill names from the Items and Skills
 * tables, plus the half-price offers for new players, and then creates the current PlayerInfo.
 * Trinket rows go to one shared list, and other rows are sorted into armor or weapon lists by
 * their slot name. s_skills keeps every skill in file order, so a skill's position there is the
 * short index the loadout saves. The two lookup methods convert between that index and the name.
 */
using System;
using System.Collections.Generic;

// Item and skill lists of each playable character (Resources/Data/Items.txt, Skills.txt) and the current save.
public static class DataCache
{
    public const int PLAYER_CHARACTER_NUM = 2;

    public static List<string>[] m_stringWeapon = new List<string>[PLAYER_CHARACTER_NUM];
    // [character, 0 hat | 1 upper | 2 pants]
    public static List<string>[,] m_stringArmor = new List<string>[PLAYER_CHARACTER_NUM, 3];
    public static List<string>[] m_stringSkill = new List<string>[PLAYER_CHARACTER_NUM];
    public static List<string> m_stringTrinket = new List<string>();
    // half-price offers a new player starts with: [character] key -> seconds
    internal static Dictionary<string, float>[] HalfPriceOffers = new Dictionary<string, float>[PLAYER_CHARACTER_NUM];
    static readonly List<string> s_skills = new List<string>();
    static readonly string[] s_armorSlots = { "hat", "upper", "pants" };

    public static PlayerInfo CurrentPlayerInfo;

    static DataCache()
    {
        for (int ch = 0; ch < PLAYER_CHARACTER_NUM; ++ch)
        {
            m_stringWeapon[ch] = new List<string>();
            m_stringSkill[ch] = new List<string>();
            HalfPriceOffers[ch] = new Dictionary<string, float>();
            for (int slot = 0; slot < 3; ++slot)
            {
                m_stringArmor[ch, slot] = new List<string>();
            }
        }
        // Character, Slot (weapon | hat | upper | pants | trinket), Key, HalfPriceSeconds
        foreach (string[] row in DataTables.ReadRows("Data/Items"))
        {
            // Trinket rows never read the character column and never add a half-price offer.
            if (row[1] == "trinket")
            {
                m_stringTrinket.Add(row[2]);
                continue;
            }
            // Enum.Parse throws on a character name it does not know; for example "Gunner" gives
            // 0.
            int ch = (int)Enum.Parse(typeof(Global.CharIndex), row[0]);
            // Any slot that is not hat, upper or pants, "weapon" included, gets -1 here and falls
            // to the weapon list.
            int armorSlot = Array.IndexOf(s_armorSlots, row[1]);
            if (armorSlot >= 0)
            {
                m_stringArmor[ch, armorSlot].Add(row[2]);
            }
            else
            {
                m_stringWeapon[ch].Add(row[2]);
            }
            float seconds = DataTables.ParseFloat(row[3]);
            // A seconds value of zero or less means no offer, and a repeated key keeps the last
            // row's value.
            if (seconds > 0)
            {
                HalfPriceOffers[ch][row[2]] = seconds;
            }
        }
        // Character, Name; the row number is the skill index saved in the loadout
        foreach (string[] row in DataTables.ReadRows("Data/Skills"))
        {
            m_stringSkill[(int)Enum.Parse(typeof(Global.CharIndex), row[0])].Add(row[1]);
            s_skills.Add(row[1]);
        }
        CurrentPlayerInfo = new PlayerInfo();
    }

    public static string GetPerfabStrFromIndex(short index)
    {
        // An index out of range, such as the -1 GetIndexFromPerfabStr gives for an unknown name,
        // returns an empty string.
        return index >= 0 && index < s_skills.Count ? s_skills[index] : string.Empty;
    }

    internal static short GetIndexFromPerfabStr(string skillName)
    {
        return (short)s_skills.IndexOf(skillName);
    }
}
