/*
 * Drives a single character in play or in the shop: it loads equipment and skill prefabs from
 * Resources, shows the worn models under one child per slot, and works out max HP from the level
 * table plus the worn outfits. ChangeEquip rebuilds a slot's model and, when committing, writes
 * the choice to DataCache.CurrentPlayerInfo and refills HP. Attack timing is a single next-allowed
 * time that StartAttack checks and moves forward.
 */
using UnityEngine;

// A character or enemy: its kind, level, worn equipment (models under a child per slot) and attack state.
public class Actor : MonoBehaviour
{
    public enum EquipEnum
    {
        Weapon,
        Hat,
        Upper,
        Pants,
        Trinket,
        EquipSkill
    }

    public static Vector2 INVALID_POS = new Vector2(-1, -1);

    public Global.CharIndex m_characterType;
    public int m_level;
    public float m_hp = 100f;
    public float m_moveSpeed = 5f;
    public float m_attackPower = 40f;
    public float m_attackInterval = 0.5f;
    public float m_attackRadius = 10f;
    public Vector3 LastPos;

    private float m_nextAttackTime;
    private GameObject m_userSelectTarget;

    /// <summary>
    /// The Gunner loads from the "Gunner" folder and every other character from "Exploder"; a null
    /// key or a missing asset gives null.
    /// </summary>
    public static GameObject GetEquipPerfabObject(string key, EquipEnum equipType, Global.CharIndex charIndex)
    {
        if (key == null)
        {
            return null;
        }
        string folder = charIndex == Global.CharIndex.Gunner ? "Gunner" : "Exploder";
        return Resources.Load("Equipment/" + folder + "/" + key) as GameObject;
    }

    public static GameObject GetSkillPerfabObject(string skill)
    {
        return Resources.Load("Skill/" + skill) as GameObject;
    }

    public float GetActorAttr(Attribute.AttributeEnum attr)
    {
        switch (attr)
        {
            case Attribute.AttributeEnum.MaxHP:
                // A level with no table row starts from 0 HP, to which the hats, uppers and pants
                // currently worn in the save are added.
                CharacterData data = DataTables.GetCharacterData(m_characterType, m_level);
                float hp = data != null ? data.m_hp : 0f;
                hp += GetOutfitHp(Armor.Category.Hat, EquipEnum.Hat);
                hp += GetOutfitHp(Armor.Category.Upper, EquipEnum.Upper);
                hp += GetOutfitHp(Armor.Category.Pants, EquipEnum.Pants);
                return hp;
            case Attribute.AttributeEnum.MOVE_SPEED:
                return m_moveSpeed;
        }
        return 0f;
    }

    private float GetOutfitHp(Armor.Category category, EquipEnum equipType)
    {
        string key = DataCache.CurrentPlayerInfo.GetCurrentArmor(m_characterType, category);
        GameObject perfab = GetEquipPerfabObject(key, equipType, m_characterType);
        // The HP is read from the save's equipped outfit, not from the model shown on the actor.
        return perfab ? perfab.GetComponent<Equipment>().m_hp : 0f;
    }

    // Shows the item on the character; commit also equips it in the save. A null key shows the default item.
    public void ChangeEquip(string key, EquipEnum equipType, bool commit)
    {
        // A null key falls back to the first item of the slot; GetDefaultEquip returns null for
        // Trinket and EquipSkill, which then leads to the early return below.
        if (key == null)
        {
            key = GetDefaultEquip(equipType);
        }
        GameObject perfab = GetEquipPerfabObject(key, equipType, m_characterType);
        if (perfab == null)
        {
            return;
        }

        Transform mount = GetMount(equipType.ToString());
        for (int i = mount.childCount - 1; i >= 0; --i)
        {
            GameObject old = mount.GetChild(i).gameObject;
            // Destroy only takes effect at the end of the frame, so the old model is first
            // detached; this way the mount holds just the new model at once.
            old.transform.parent = null;
            Destroy(old);
        }
        // The instance is named after the key so that TransToRealName and similar name lookups
        // give back the item key.
        GameObject model = (GameObject)Instantiate(perfab, mount.position, mount.rotation);
        model.name = key;
        model.transform.parent = mount;

        if (commit)
        {
            // Only weapon, hat, upper and pants are written to the save; other slots just change
            // the model.
            switch (equipType)
            {
                case EquipEnum.Weapon:
                    DataCache.CurrentPlayerInfo.SetWeaponStatus(m_characterType, key, PlayerInfo.EquipmentStatus.Equipped);
                    break;
                case EquipEnum.Hat:
                    DataCache.CurrentPlayerInfo.SetArmorStatus(m_characterType, Armor.Category.Hat, key, PlayerInfo.EquipmentStatus.Equipped);
                    break;
                case EquipEnum.Upper:
                    DataCache.CurrentPlayerInfo.SetArmorStatus(m_characterType, Armor.Category.Upper, key, PlayerInfo.EquipmentStatus.Equipped);
                    break;
                case EquipEnum.Pants:
                    DataCache.CurrentPlayerInfo.SetArmorStatus(m_characterType, Armor.Category.Pants, key, PlayerInfo.EquipmentStatus.Equipped);
                    break;
            }
            // Refills current HP to the new maximum, since outfits add HP.
            RecoutMaxHp();
        }
    }

    private string GetDefaultEquip(EquipEnum equipType)
    {
        int ch = (int)m_characterType;
        switch (equipType)
        {
            case EquipEnum.Weapon:
                return DataCache.m_stringWeapon[ch][0];
            case EquipEnum.Hat:
                return DataCache.m_stringArmor[ch, 0][0];
            case EquipEnum.Upper:
                return DataCache.m_stringArmor[ch, 1][0];
            case EquipEnum.Pants:
                return DataCache.m_stringArmor[ch, 2][0];
        }
        return null;
    }

    // The child that holds the model of one equipment slot, made when the character has none.
    private Transform GetMount(string slot)
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            if (transform.GetChild(i).name == slot)
            {
                return transform.GetChild(i);
            }
        }
        GameObject mount = new GameObject(slot);
        mount.transform.parent = transform;
        mount.transform.localPosition = Vector3.zero;
        return mount.transform;
    }

    // Current HP back to the maximum (after spawning or a level-up).
    public void RecoutMaxHp()
    {
        m_hp = GetActorAttr(Attribute.AttributeEnum.MaxHP);
    }

    /// <summary>
    /// Clears the cool-down so the next StartAttack succeeds at once.
    /// </summary>
    public void PreviewAttackCoolDown()
    {
        m_nextAttackTime = 0f;
    }

    // True when a shot may be fired now; starts the next cool-down.
    public bool StartAttack()
    {
        if (Time.time < m_nextAttackTime)
        {
            return false;
        }
        m_nextAttackTime = Time.time + m_attackInterval;
        return true;
    }

    /// <summary>
    /// Height is ignored, so the range is a vertical cylinder around the actor.
    /// </summary>
    public bool IsInAttackRadius(GameObject target)
    {
        Vector3 offset = target.transform.position - transform.position;
        offset.y = 0f;
        return offset.magnitude <= m_attackRadius;
    }

    public void SetUserSelectTarget(GameObject target)
    {
        m_userSelectTarget = target;
    }

    public GameObject GetUserSelectTarget()
    {
        return m_userSelectTarget;
    }

    /// <summary>
    /// Only removes the object from the level's character list that CopyLevelExp reads; the
    /// GameObject itself is not destroyed here.
    /// </summary>
    public void DestroyActor()
    {
        if (LevelInfo.Active)
        {
            LevelInfo.Active.m_currentCharObjects.Remove(gameObject);
        }
    }
}
