/*
 * Holds one player's progress in memory and mirrors it to PlayerPrefs. The constructor reads every
 * section through Load and the Parse helpers, fills defaults for missing keys and, when no item
 * list was ever stored, gives each character its starting gear; it then calls Save so those
 * defaults are written. Every mutator changes the fields and then calls Save, which rebuilds every
 * section as text and lets Store skip sections whose stored text is unchanged. RaiseWaveLevel is
 * reached only from the endless wave records; it moves the selected character's best wave and
 * scans equipment, skill and turret prefabs to fill the "new" badge lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The player's save: money, levels, items, skills, turrets, sales, records and "new" badges.
// Kept in PlayerPrefs, one readable string per section under "Save.<section>" (lists "a,b", maps "k=v;k=v");
// a missing key gives the new-player value. Every change is written at once.
public class PlayerInfo
{
    /// <summary>
    /// Item states are stored in the "Items" section by enum name and read back with Enum.Parse, so
    /// renaming a member makes older saves fail to load.
    /// </summary>
    public enum EquipmentStatus
    {
        Equipped,   // worn, the active weapon
        Prepared,   // worn in the other weapon slot
        Owned,      // bought, not worn
        NotOwned,
    }

    const int CHAR_NUM = DataCache.PLAYER_CHARACTER_NUM;
    const int DIFFICULTY_NUM = 5;
    const int FACILITIES_SLOT_NUM = 3;
    const int START_GOLD = 5000;
    const int START_SILICON = 20;
    /// <summary>
    /// Compared with the Gunner's m_waveLevel, not with the per-difficulty wave records.
    /// </summary>
    const int EXPLODE_UNLOCK_WAVE = 5;  // Gunner's best wave that unlocks the Explode character
    const string KEY = "Save.";

    int m_gold;
    int m_silicon;
    string m_playerName;
    bool m_mapLocked;
    int m_adSwitchTapjoy;
    /// <summary>
    /// One flag per shop guide step, saved as "1"/"0" in index order; a stored list shorter than 11
    /// leaves the remaining steps false.
    /// </summary>
    public bool[] m_shopGuideStatus = new bool[11];
    // ad networks in bank-slot order (the "Tapjoy" entry is the FREE_TAPJOY slot)
    public List<string> AdSwitchAll = new List<string> { "Free", "Tapjoy" };
    /// <summary>
    /// Keyed by item key for every character together; a key that is absent counts as NotOwned (see
    /// GetEquipStatus).
    /// </summary>
    readonly Dictionary<string, EquipmentStatus> m_equipStatus = new Dictionary<string, EquipmentStatus>();
    readonly int[] m_characterLevel = new int[CHAR_NUM];
    readonly int[] m_waveLevel = new int[CHAR_NUM];
    /// <summary>
    /// Column 0 is the slot used for every weapon type except Weapon_2, which uses column 1; both
    /// start at level 1.
    /// </summary>
    readonly int[,] m_weaponLevel = new int[CHAR_NUM, 2];
    /// <summary>
    /// Skill type to level; only levels that were raised are stored, and a missing type reads as
    /// level 1.
    /// </summary>
    readonly Dictionary<int, int>[] m_skillLevel = new Dictionary<int, int>[CHAR_NUM];
    readonly List<short>[] m_equippedSkill = new List<short>[CHAR_NUM];
    readonly bool[] m_skillSlotUnlock = new bool[CHAR_NUM];
    readonly Dictionary<int, int>[] m_facilitiesLevel = new Dictionary<int, int>[CHAR_NUM];
    /// <summary>
    /// Turret type per slot, -1 for an empty slot; a new player gets -1 in all three.
    /// </summary>
    readonly int[,] m_facilitiesPos = new int[CHAR_NUM, FACILITIES_SLOT_NUM];
    /// <summary>
    /// Item key to remaining half-price seconds; an entry is removed once its time runs out.
    /// </summary>
    readonly Dictionary<string, float>[] m_halfPrice = new Dictionary<string, float>[CHAR_NUM];
    readonly List<string>[] m_newWeapon = new List<string>[CHAR_NUM];
    readonly List<string>[] m_newOutfit = new List<string>[CHAR_NUM];
    readonly List<short>[] m_newSkill = new List<short>[CHAR_NUM];
    readonly List<short>[] m_newFacilities = new List<short>[CHAR_NUM];
    /// <summary>
    /// The four record arrays are indexed by difficulty 0..DIFFICULTY_NUM-1 and only ever rise
    /// (Math.Max in the setters).
    /// </summary>
    int[] m_highScoreSingle;
    int[] m_highScoreMultiplay;
    int[] m_highestWaveSingle;
    int[] m_highestWaveMultiplay;

    // Loads the save from PlayerPrefs (a new player when there is none).
    public PlayerInfo()
    {
        m_gold = ParseInt(Load("Gold"), START_GOLD);
        m_silicon = ParseInt(Load("Silicon"), START_SILICON);
        m_playerName = Load("Name");
        m_mapLocked = ParseInt(Load("MapLocked"), 1) != 0;
        m_adSwitchTapjoy = ParseInt(Load("AdSwitchTapjoy"), 0);
        // ParseInts pads a short or missing list with the default: no stored value gives eleven
        // zeros, and "1,1" gives two trues followed by nine falses.
        int[] guide = ParseInts(Load("ShopGuide"), m_shopGuideStatus.Length, 0);
        for (int i = 0; i < guide.Length; ++i)
        {
            m_shopGuideStatus[i] = guide[i] != 0;
        }
        m_highScoreSingle = ParseInts(Load("HighScoreSingle"), DIFFICULTY_NUM, 0);
        m_highScoreMultiplay = ParseInts(Load("HighScoreMultiplay"), DIFFICULTY_NUM, 0);
        m_highestWaveSingle = ParseInts(Load("HighestWaveSingle"), DIFFICULTY_NUM, 0);
        m_highestWaveMultiplay = ParseInts(Load("HighestWaveMultiplay"), DIFFICULTY_NUM, 0);

        // Kept in a local because a null value (no Items key at all) marks a new player for the
        // per-character defaults further down.
        string items = Load("Items");
        foreach (KeyValuePair<string, string> pair in ParseMap(items))
        {
            m_equipStatus[pair.Key] = (EquipmentStatus)Enum.Parse(typeof(EquipmentStatus), pair.Value);
        }
        for (int ch = 0; ch < CHAR_NUM; ++ch)
        {
            // Section names use the enum member name, for example "Gunner." giving the key
            // "Save.Gunner.Level", so renaming a CharIndex member orphans that character's save.
            string prefix = (Global.CharIndex)ch + ".";
            m_characterLevel[ch] = ParseInt(Load(prefix + "Level"), 1);
            m_waveLevel[ch] = ParseInt(Load(prefix + "WaveLevel"), 0);
            int[] weaponLevel = ParseInts(Load(prefix + "WeaponLevel"), 2, 1);
            m_weaponLevel[ch, 0] = weaponLevel[0];
            m_weaponLevel[ch, 1] = weaponLevel[1];
            m_skillLevel[ch] = ParseIntMap(Load(prefix + "SkillLevel"));
            m_equippedSkill[ch] = ParseShorts(Load(prefix + "EquippedSkill"));
            m_skillSlotUnlock[ch] = ParseInt(Load(prefix + "SkillSlotUnlock"), 0) != 0;
            m_facilitiesLevel[ch] = ParseIntMap(Load(prefix + "FacilitiesLevel"));
            // With no stored value all three slots read -1, meaning no turret placed.
            int[] turrets = ParseInts(Load(prefix + "Turrets"), FACILITIES_SLOT_NUM, -1);
            for (int slot = 0; slot < FACILITIES_SLOT_NUM; ++slot)
            {
                m_facilitiesPos[ch, slot] = turrets[slot];
            }
            string halfPrice = Load(prefix + "HalfPrice");
            // With no stored key the character starts with a copy of DataCache's offers; once a
            // key exists, even as an empty string after every offer expired, the dictionary starts
            // empty and only the stored entries are restored, so expired offers do not come back.
            m_halfPrice[ch] = new Dictionary<string, float>(halfPrice == null ? DataCache.HalfPriceOffers[ch] : new Dictionary<string, float>());
            foreach (KeyValuePair<string, string> pair in ParseMap(halfPrice))
            {
                m_halfPrice[ch][pair.Key] = DataTables.ParseFloat(pair.Value);
            }
            m_newWeapon[ch] = ParseList(Load(prefix + "NewWeapon"));
            m_newOutfit[ch] = ParseList(Load(prefix + "NewOutfit"));
            m_newSkill[ch] = ParseShorts(Load(prefix + "NewSkill"));
            m_newFacilities[ch] = ParseShorts(Load(prefix + "NewFacilities"));

            // Runs inside the character loop, so every character gets its starting gear on the
            // same first load.
            if (items == null)
            {
                // new player: first weapon of slot A active, first of slot B worn, first outfit of each slot worn
                List<string> weapons = DataCache.m_stringWeapon[ch];
                m_equipStatus[weapons[0]] = EquipmentStatus.Equipped;
                // The first key containing "_B_" is the starting weapon for the other slot; if a
                // character has none, only the slot-A weapon is worn.
                string weaponB = weapons.Find(key => key.Contains("_B_"));
                if (weaponB != null)
                {
                    m_equipStatus[weaponB] = EquipmentStatus.Prepared;
                }
                for (int slot = 0; slot < 3; ++slot)
                {
                    m_equipStatus[DataCache.m_stringArmor[ch, slot][0]] = EquipmentStatus.Equipped;
                }
            }
        }
        // Writes every default just chosen, so the next load finds all keys and skips the
        // new-player branch.
        Save();
    }

    #region money
    public int GetRealGold()
    {
        return m_gold;
    }

    public int GetRealSilicon()
    {
        return m_silicon;
    }

    /// <summary>
    /// Refuses without changing anything when the balance is short; a sum equal to the balance is
    /// accepted and leaves 0.
    /// </summary>
    public bool SubGold(int number)
    {
        if (number > m_gold)
        {
            return false;
        }
        m_gold -= number;
        Save();
        return true;
    }

    public bool SubSilicon(int number)
    {
        if (number > m_silicon)
        {
            return false;
        }
        m_silicon -= number;
        Save();
        return true;
    }

    public void AddGold(int number)
    {
        m_gold += number;
        Save();
    }

    public void AddSilicon(int number)
    {
        m_silicon += number;
        Save();
    }
    #endregion

    #region character
    public int GetCharacterLevel(int ch)
    {
        return m_characterLevel[ch];
    }

    // Takes the level of the character's Actor in the level (the shop character after a level-up).
    public void CopyLevelExp(Global.CharIndex character)
    {
        // Without an active level there are no actors to read from, so the stored level stays as
        // it is.
        if (!LevelInfo.Active)
        {
            return;
        }
        foreach (GameObject obj in LevelInfo.Active.m_currentCharObjects)
        {
            Actor actor = obj != null ? obj.GetComponent<Actor>() : null;
            if (actor != null && actor.m_characterType == character)
            {
                m_characterLevel[(int)character] = Math.Max(m_characterLevel[(int)character], actor.m_level);
            }
        }
    }

    public void SaveLevelExp()
    {
        Save();
    }

    /// <summary>
    /// True once the Gunner's best wave is at least 5, from either the single-player or the
    /// multiplayer endless records.
    /// </summary>
    public bool IsCanSelectExpload()
    {
        return m_waveLevel[(int)Global.CharIndex.Gunner] >= EXPLODE_UNLOCK_WAVE;
    }

    public int GetWaveLevel(int ch)
    {
        return m_waveLevel[ch];
    }

    public string GetPlayerName()
    {
        return m_playerName;
    }

    public void SetPlayerName(string name)
    {
        m_playerName = name;
        Save();
    }

    public bool MapLocked
    {
        get { return m_mapLocked; }
        set
        {
            m_mapLocked = value;
            Save();
        }
    }

    public int AdSwitchTapjoy
    {
        get { return m_adSwitchTapjoy; }
        set
        {
            m_adSwitchTapjoy = value;
            Save();
        }
    }
    #endregion

    #region weapons and outfits
    public int GetWeaponLevel(Global.CharIndex character, Global.WeaponType weaponType)
    {
        // Any weapon type other than Weapon_2 maps to column 0.
        return m_weaponLevel[(int)character, weaponType == Global.WeaponType.Weapon_2 ? 1 : 0];
    }

    public void LevelUpWeaponLevel(Global.CharIndex character, Global.WeaponType weaponType)
    {
        m_weaponLevel[(int)character, weaponType == Global.WeaponType.Weapon_2 ? 1 : 0]++;
        Save();
    }

    public EquipmentStatus GetEquipStatus(string key)
    {
        EquipmentStatus status;
        return key != null && m_equipStatus.TryGetValue(key, out status) ? status : EquipmentStatus.NotOwned;
    }

    public string GetCurrentWeapon(Global.CharIndex character)
    {
        return DataCache.m_stringWeapon[(int)character].Find(key => GetEquipStatus(key) == EquipmentStatus.Equipped);
    }

    public string GetCurrentArmor(Global.CharIndex character, Armor.Category category)
    {
        return DataCache.m_stringArmor[(int)character, (int)category].Find(key => GetEquipStatus(key) == EquipmentStatus.Equipped);
    }

    // Equipped makes the weapon the active one: the old one of its slot is put away, the active one of the other slot stays worn.
    public void SetWeaponStatus(Global.CharIndex character, string key, EquipmentStatus status)
    {
        if (status == EquipmentStatus.Equipped)
        {
            foreach (string other in DataCache.m_stringWeapon[(int)character])
            {
                EquipmentStatus otherStatus = GetEquipStatus(other);
                if (other != key && (otherStatus == EquipmentStatus.Equipped || otherStatus == EquipmentStatus.Prepared))
                {
                    bool sameSlot = other.Contains("_A_") == key.Contains("_A_");
                    m_equipStatus[other] = sameSlot ? EquipmentStatus.Owned : EquipmentStatus.Prepared;
                }
            }
        }
        m_equipStatus[key] = status;
        Save();
    }

    public void SetArmorStatus(Global.CharIndex character, Armor.Category category, string key, EquipmentStatus status)
    {
        if (status == EquipmentStatus.Equipped)
        {
            // Only outfits of the same category are put away, so a hat change leaves the upper and
            // the pants worn.
            foreach (string other in DataCache.m_stringArmor[(int)character, (int)category])
            {
                if (other != key && GetEquipStatus(other) == EquipmentStatus.Equipped)
                {
                    m_equipStatus[other] = EquipmentStatus.Owned;
                }
            }
        }
        m_equipStatus[key] = status;
        Save();
    }

    // true = may be bought: not a blueprint, or the character has reached the blueprint's level
    public bool GetBlueprintLock(Global.CharIndex character, Actor.EquipEnum equipType, string key)
    {
        int index = Array.IndexOf(Global.BlueprintString, key);
        return index < 0 || m_characterLevel[(int)character] >= Global.BlueprintUnlockLevel[index];
    }

    public bool IsBlueprint(Global.CharIndex character, Actor.EquipEnum equipType, string key)
    {
        return Array.IndexOf(Global.BlueprintString, key) >= 0;
    }
    #endregion

    #region half price
    public bool IsInHalfPriceTime(Global.CharIndex character, Actor.EquipEnum equipType, string key)
    {
        return GetHalfPriceLastTime(character, equipType, key) > 0;
    }

    public float GetHalfPriceLastTime(Global.CharIndex character, Actor.EquipEnum equipType, string key)
    {
        float seconds;
        // 0 when the key is null or the item has no running offer, which makes IsInHalfPriceTime
        // false.
        return key != null && m_halfPrice[(int)character].TryGetValue(key, out seconds) ? seconds : 0;
    }

    public void ReduceHalfPriceTime(Global.CharIndex character, float seconds)
    {
        Dictionary<string, float> offers = m_halfPrice[(int)character];
        // Iterates over a copy of the keys because removing entries from a Dictionary while
        // enumerating it throws. Example: 30 s left minus 45 s gives -15, so the offer is dropped.
        foreach (string key in new List<string>(offers.Keys))
        {
            offers[key] -= seconds;
            if (offers[key] <= 0)
            {
                offers.Remove(key);
            }
        }
        Save();
    }

    public void EndHalfPrice(Global.CharIndex character, string realName)
    {
        m_halfPrice[(int)character].Remove(realName);
        Save();
    }

    // Prefab (or instance) name -> item key.
    public string TransToRealName(Global.CharIndex character, Actor.EquipEnum equipType, string prefabName)
    {
        string name = prefabName.Replace("(Clone)", string.Empty);
        return name.Substring(name.LastIndexOf('/') + 1);
    }
    #endregion

    #region new badges
    /// <summary>
    /// The badge getters return the live lists, so changes a caller makes to them are written by
    /// the next Save.
    /// </summary>
    public List<string> GetNewWeapon(Global.CharIndex character)
    {
        return m_newWeapon[(int)character];
    }

    public List<string> GetNewOutfit(Global.CharIndex character)
    {
        return m_newOutfit[(int)character];
    }

    public List<short> GetNewSkill(Global.CharIndex character)
    {
        return m_newSkill[(int)character];
    }

    public List<short> GetNewFacilities(Global.CharIndex character)
    {
        return m_newFacilities[(int)character];
    }

    public void ClearNewSkill(Global.CharIndex character)
    {
        m_newSkill[(int)character].Clear();
        Save();
    }

    public void ClearNewFacilities(Global.CharIndex character)
    {
        m_newFacilities[(int)character].Clear();
        Save();
    }

    public void ClearNewEquip(Global.CharIndex character)
    {
        m_newWeapon[(int)character].Clear();
        m_newOutfit[(int)character].Clear();
        Save();
    }
    #endregion

    #region skills
    public int GetSkillLevel(int skillType, int ch)
    {
        int level;
        return m_skillLevel[ch].TryGetValue(skillType, out level) ? level : 1;
    }

    /// <summary>
    /// A skill that was never raised goes from the default 1 to 2 and is stored from then on.
    /// </summary>
    public void SkillLevelUp(int skillType, int ch)
    {
        m_skillLevel[ch][skillType] = GetSkillLevel(skillType, ch) + 1;
        Save();
    }

    // skill indices (DataCache.GetPerfabStrFromIndex) in slot order
    public List<short> GetEquippedSkill(Global.CharIndex character)
    {
        return m_equippedSkill[(int)character];
    }

    public int GetEquippedSkillCount(Global.CharIndex character)
    {
        return m_equippedSkill[(int)character].Count;
    }

    /// <summary>
    /// A slot outside the current list is ignored and nothing is saved; AddEquippedSkill is the way
    /// to grow the list.
    /// </summary>
    public void SetEquippedSkill(Global.CharIndex character, int slot, string skillName)
    {
        List<short> skills = m_equippedSkill[(int)character];
        if (slot >= 0 && slot < skills.Count)
        {
            skills[slot] = DataCache.GetIndexFromPerfabStr(skillName);
            Save();
        }
    }

    public void AddEquippedSkill(Global.CharIndex character, string skillName)
    {
        m_equippedSkill[(int)character].Add(DataCache.GetIndexFromPerfabStr(skillName));
        Save();
    }

    public void DelEquippedSkill(Global.CharIndex character, int slot)
    {
        List<short> skills = m_equippedSkill[(int)character];
        // Later slots shift down by one, so slot indexes held by callers move.
        if (slot >= 0 && slot < skills.Count)
        {
            skills.RemoveAt(slot);
            Save();
        }
    }

    public bool IsEquippedSkill(Global.CharIndex character, string skillName)
    {
        return m_equippedSkill[(int)character].Contains(DataCache.GetIndexFromPerfabStr(skillName));
    }

    public bool IsSkillSlotUnlock(Global.CharIndex character)
    {
        return m_skillSlotUnlock[(int)character];
    }

    public void SetSkillSlotUnlock(Global.CharIndex character)
    {
        m_skillSlotUnlock[(int)character] = true;
        Save();
    }
    #endregion

    #region turrets
    public int GetFacilitiesLevel(int type, int ch)
    {
        int level;
        return m_facilitiesLevel[ch].TryGetValue(type, out level) ? level : 1;
    }

    /// <summary>
    /// As with skills, an absent turret type goes from 1 to 2.
    /// </summary>
    public void FacilitiesUpLevel(int type, int ch)
    {
        m_facilitiesLevel[ch][type] = GetFacilitiesLevel(type, ch) + 1;
        Save();
    }

    // turret type in the slot, -1 = empty
    public int GetFacilitiesPosType(int slot, int ch)
    {
        return m_facilitiesPos[ch, slot];
    }

    /// <summary>
    /// No range check on slot: it must be 0..2, and -1 as the type empties the slot.
    /// </summary>
    public void SetFacilitiesPosType(int slot, int type, int ch)
    {
        m_facilitiesPos[ch, slot] = type;
        Save();
    }

    public bool IsFacilitiesEquip(int type, int ch)
    {
        for (int slot = 0; slot < FACILITIES_SLOT_NUM; ++slot)
        {
            if (m_facilitiesPos[ch, slot] == type)
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region endless records
    public int GetEndlessHighScoreSingle(int difficulty)
    {
        return m_highScoreSingle[difficulty];
    }

    public int GetEndlessHighestWaveSingle(int difficulty)
    {
        return m_highestWaveSingle[difficulty];
    }

    public void SetEndlessHighScoreSingle(int difficulty, int score)
    {
        m_highScoreSingle[difficulty] = Math.Max(m_highScoreSingle[difficulty], score);
        Save();
    }

    public void SetEndlessHighScoreMultiplay(int difficulty, int score)
    {
        m_highScoreMultiplay[difficulty] = Math.Max(m_highScoreMultiplay[difficulty], score);
        Save();
    }

    /// <summary>
    /// Also pushes the selected character's wave level, which can hand out new badges.
    /// </summary>
    public void SetEndlessHighestWaveSingle(int difficulty, int wave)
    {
        m_highestWaveSingle[difficulty] = Math.Max(m_highestWaveSingle[difficulty], wave);
        RaiseWaveLevel(wave);
        Save();
    }

    public void SetEndlessHighestWaveMultiplay(int difficulty, int wave)
    {
        m_highestWaveMultiplay[difficulty] = Math.Max(m_highestWaveMultiplay[difficulty], wave);
        RaiseWaveLevel(wave);
        Save();
    }

    // The playing character's best wave; what it newly unlocks gets a "new" badge.
    void RaiseWaveLevel(int wave)
    {
        // Uses the character chosen on the select screen, not one passed in; an out-of-range value
        // or a wave that is not higher changes nothing.
        int ch = (int)UICharacterSelect.SelectCharacterType;
        if (ch >= CHAR_NUM || wave <= m_waveLevel[ch])
        {
            return;
        }
        int oldWave = m_waveLevel[ch];
        m_waveLevel[ch] = wave;
        AddUnlocked(m_newWeapon[ch], DataCache.m_stringWeapon[ch], Actor.EquipEnum.Weapon, ch, oldWave, wave);
        // The outfit slots are 0..2 of m_stringArmor and map onto Hat, Upper and Pants through Hat
        // + slot.
        for (int slot = 0; slot < 3; ++slot)
        {
            AddUnlocked(m_newOutfit[ch], DataCache.m_stringArmor[ch, slot], Actor.EquipEnum.Hat + slot, ch, oldWave, wave);
        }
        foreach (string name in DataCache.m_stringSkill[ch])
        {
            Skill skill = PrefabComponent<Skill>(Actor.GetSkillPerfabObject(name));
            if (skill != null && skill.m_unlockLevel > oldWave && skill.m_unlockLevel <= wave)
            {
                m_newSkill[ch].Add((short)skill.m_skillType);
            }
        }
        // Every turret prefab under Resources/Facilities is checked for each character, so turrets
        // are not filtered by character.
        foreach (UnityEngine.Object prefab in Resources.LoadAll("Facilities", typeof(GameObject)))
        {
            FacilitiesBase facilities = ((GameObject)prefab).GetComponent<FacilitiesBase>();
            if (facilities != null && facilities.unlockLevel > oldWave && facilities.unlockLevel <= wave)
            {
                m_newFacilities[ch].Add((short)facilities.m_type);
            }
        }
    }

    // Adds to badges the items of keys whose unlock wave is above oldWave, up to wave.
    static void AddUnlocked(List<string> badges, List<string> keys, Actor.EquipEnum equipType, int ch, int oldWave, int wave)
    {
        foreach (string key in keys)
        {
            // Keys whose prefab is missing or has no Equipment component are skipped and never get
            // a badge.
            Equipment equipment = PrefabComponent<Equipment>(Actor.GetEquipPerfabObject(key, equipType, (Global.CharIndex)ch));
            if (equipment != null && equipment.m_unlockLevel > oldWave && equipment.m_unlockLevel <= wave)
            {
                badges.Add(key);
            }
        }
    }

    /// <summary>
    /// Shared null guard so prefabs missing from Resources are skipped instead of throwing.
    /// </summary>
    static T PrefabComponent<T>(GameObject prefab) where T : Component
    {
        return prefab != null ? prefab.GetComponent<T>() : null;
    }
    #endregion

    #region PlayerPrefs
    // Writes every section whose text changed.
    void Save()
    {
        Store("Gold", m_gold.ToString());
        Store("Silicon", m_silicon.ToString());
        // A name that was never set leaves no key, so the next load reads it as null again.
        if (m_playerName != null)
        {
            Store("Name", m_playerName);
        }
        Store("MapLocked", m_mapLocked ? "1" : "0");
        Store("AdSwitchTapjoy", m_adSwitchTapjoy.ToString());
        // The save must keep ParseInts' order: a position in the comma list is an index in the
        // array.
        Store("ShopGuide", string.Join(",", Array.ConvertAll(m_shopGuideStatus, done => done ? "1" : "0")));
        Store("HighScoreSingle", string.Join(",", m_highScoreSingle));
        Store("HighScoreMultiplay", string.Join(",", m_highScoreMultiplay));
        Store("HighestWaveSingle", string.Join(",", m_highestWaveSingle));
        Store("HighestWaveMultiplay", string.Join(",", m_highestWaveMultiplay));
        Store("Items", JoinMap(m_equipStatus));
        for (int ch = 0; ch < CHAR_NUM; ++ch)
        {
            string prefix = (Global.CharIndex)ch + ".";
            Store(prefix + "Level", m_characterLevel[ch].ToString());
            Store(prefix + "WaveLevel", m_waveLevel[ch].ToString());
            Store(prefix + "WeaponLevel", m_weaponLevel[ch, 0] + "," + m_weaponLevel[ch, 1]);
            Store(prefix + "SkillLevel", JoinMap(m_skillLevel[ch]));
            Store(prefix + "EquippedSkill", string.Join(",", m_equippedSkill[ch]));
            Store(prefix + "SkillSlotUnlock", m_skillSlotUnlock[ch] ? "1" : "0");
            Store(prefix + "FacilitiesLevel", JoinMap(m_facilitiesLevel[ch]));
            Store(prefix + "Turrets", m_facilitiesPos[ch, 0] + "," + m_facilitiesPos[ch, 1] + "," + m_facilitiesPos[ch, 2]);
            // Seconds are written with up to two decimals and the invariant culture, so a decimal
            // comma in the device locale cannot break the list; 12.5 is written as "12.5" and 30
            // as "30".
            Store(prefix + "HalfPrice", JoinMap(m_halfPrice[ch], seconds => seconds.ToString("0.##", CultureInfo.InvariantCulture)));
            Store(prefix + "NewWeapon", string.Join(",", m_newWeapon[ch]));
            Store(prefix + "NewOutfit", string.Join(",", m_newOutfit[ch]));
            Store(prefix + "NewSkill", string.Join(",", m_newSkill[ch]));
            Store(prefix + "NewFacilities", string.Join(",", m_newFacilities[ch]));
        }
    }

    static void Store(string section, string text)
    {
        // Text that is already stored unchanged is not set again.
        if (!PlayerPrefs.HasKey(KEY + section) || PlayerPrefs.GetString(KEY + section) != text)
        {
            PlayerPrefs.SetString(KEY + section, text);
        }
    }

    /// <summary>
    /// null, rather than an empty string, is the "never saved" signal the Parse helpers turn into
    /// defaults.
    /// </summary>
    static string Load(string section)
    {
        return PlayerPrefs.HasKey(KEY + section) ? PlayerPrefs.GetString(KEY + section) : null;
    }

    static int ParseInt(string text, int defaultValue)
    {
        return text == null ? defaultValue : DataTables.ParseInt(text);
    }

    static int[] ParseInts(string text, int count, int defaultValue)
    {
        int[] values = new int[count];
        string[] parts = text == null ? new string[0] : text.Split(',');
        for (int i = 0; i < count; ++i)
        {
            // Extra stored items beyond count are ignored; missing ones take defaultValue.
            // Example: "3,7" with count 5 and default 0 gives [3,7,0,0,0].
            values[i] = i < parts.Length ? DataTables.ParseInt(parts[i]) : defaultValue;
        }
        return values;
    }

    static List<string> ParseList(string text)
    {
        // An empty string gives an empty list, which is what string.Join writes for an empty list,
        // so empty lists load back the same.
        return string.IsNullOrEmpty(text) ? new List<string>() : new List<string>(text.Split(','));
    }

    static List<short> ParseShorts(string text)
    {
        return ParseList(text).ConvertAll(part => (short)DataTables.ParseInt(part));
    }

    static Dictionary<string, string> ParseMap(string text)
    {
        Dictionary<string, string> map = new Dictionary<string, string>();
        // Pairs are written separated by ';' and turned into commas so ParseList can split them;
        // the split uses the last '=', so a value cannot contain '='. Example: "2=3;5=1" gives
        // {"2":"3","5":"1"}.
        foreach (string pair in ParseList(text == null ? null : text.Replace(';', ',')))
        {
            int split = pair.LastIndexOf('=');
            map[pair.Substring(0, split)] = pair.Substring(split + 1);
        }
        return map;
    }

    static Dictionary<int, int> ParseIntMap(string text)
    {
        Dictionary<int, int> map = new Dictionary<int, int>();
        foreach (KeyValuePair<string, string> pair in ParseMap(text))
        {
            map[DataTables.ParseInt(pair.Key)] = DataTables.ParseInt(pair.Value);
        }
        return map;
    }

    // format writes a value (null: its ToString)
    static string JoinMap<TKey, TValue>(Dictionary<TKey, TValue> map, Converter<TValue, string> format = null)
    {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<TKey, TValue> pair in map)
        {
            pairs.Add(pair.Key + "=" + (format != null ? format(pair.Value) : pair.Value.ToString()));
        }
        return string.Join(";", pairs);
    }
    #endregion
}
