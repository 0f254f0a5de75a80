/*
 * Awake registers this object as Active and clears m_createDone. Start spawns characters from
 * Resources/Characters, gives each its saved level and equipment from DataCache.CurrentPlayerInfo,
 * then sets m_createDone. m_currentCharObjects lists every spawned character and is the list Enemy
 * searches for targets. Destroyed characters stay in it and read as false, so every user tests
 * each entry. ChangeEquip applies the shop's weapon switch to the save and refreshes each
 * character's weapon.
 */
using System.Collections.Generic;
using UnityEngine;

// Shop and level scene object that creates the player characters and lists the living ones.
public class LevelInfo : MonoBehaviour
{
    public static LevelInfo Active;
    public static bool GAME_PAUSE;
    public static bool m_createDone;

    public bool m_isCreateWarrior;
    public bool m_isCreateMedic;
    public bool m_isCreateGunner;
    public bool m_isCreateExplode;
    public List<GameObject> m_currentCharObjects = new List<GameObject>();
    public GameObject[] m_charObject = new GameObject[4];
    public int m_selectEnemyTime;

    void Awake()
    {
        Active = this;
        m_createDone = false;
    }

    // Creates the characters whose flags are set; with none set (level scene), the selected character.
    void Start()
    {
        if (m_isCreateGunner)
        {
            CreateMainActorByCharIndex(Global.CharIndex.Gunner, transform.position);
        }
        if (m_isCreateExplode)
        {
            CreateMainActorByCharIndex(Global.CharIndex.Explode, transform.position);
        }
        // This fallback runs only when neither flag above created a character.
        if (m_currentCharObjects.Count == 0)
        {
            CreateMainActorByCharIndex(UICharacterSelect.SelectCharacterType, transform.position);
        }
        m_createDone = true;
    }

    public void CreateMainActorByCharIndex(Global.CharIndex charIndex, Vector3 pos)
    {
        // The prefab is found by the enum's name, for example Resources/Characters/Gunner.
        GameObject perfab = Resources.Load("Characters/" + charIndex) as GameObject;
        GameObject charObj = (GameObject)Instantiate(perfab, pos, Quaternion.identity);
        charObj.layer = LayerMask.NameToLayer(Global.Char_Layer);
        if (Global.IsNetWork)
        {
            // this peer's character: its view is owned here (isMine)
            charObj.networkView.viewID = Network.AllocateViewID();
        }

        Actor actor = charObj.GetComponent<Actor>();
        actor.m_characterType = charIndex;
        // The saved level is looked up by the character's numeric index.
        actor.m_level = DataCache.CurrentPlayerInfo.GetCharacterLevel((int)charIndex);
        PlayerInfo info = DataCache.CurrentPlayerInfo;
        actor.ChangeEquip(info.GetCurrentWeapon(charIndex), Actor.EquipEnum.Weapon, false);
        actor.ChangeEquip(info.GetCurrentArmor(charIndex, Armor.Category.Hat), Actor.EquipEnum.Hat, false);
        actor.ChangeEquip(info.GetCurrentArmor(charIndex, Armor.Category.Upper), Actor.EquipEnum.Upper, false);
        actor.ChangeEquip(info.GetCurrentArmor(charIndex, Armor.Category.Pants), Actor.EquipEnum.Pants, false);
        // Runs once the level and all four equipment pieces are set.
        actor.RecoutMaxHp();

        // Only the first four characters get a slot in m_charObject; any later ones are only in
        // the list.
        if (m_currentCharObjects.Count < m_charObject.Length)
        {
            m_charObject[m_currentCharObjects.Count] = charObj;
        }
        m_currentCharObjects.Add(charObj);
    }

    // The shop's weapon switch A/B: the selected character's weapon of the other slot becomes the active one,
    // then each character shows the saved current weapon again.
    public void ChangeEquip()
    {
        Global.CharIndex character = UICharacterSelect.SelectCharacterType;
        // Finds the first weapon key of the selected character marked Prepared. If there is none,
        // the save is unchanged and the weapons are only refreshed.
        string prepared = DataCache.m_stringWeapon[(int)character].Find(key => DataCache.CurrentPlayerInfo.GetEquipStatus(key) == PlayerInfo.EquipmentStatus.Prepared);
        if (prepared != null)
        {
            DataCache.CurrentPlayerInfo.SetWeaponStatus(character, prepared, PlayerInfo.EquipmentStatus.Equipped);
        }
        foreach (GameObject charObj in m_currentCharObjects)
        {
            if (charObj)
            {
                Actor actor = charObj.GetComponent<Actor>();
                // Every living character is updated, not only the selected one, each with its own
                // saved weapon.
                actor.ChangeEquip(DataCache.CurrentPlayerInfo.GetCurrentWeapon(actor.m_characterType), Actor.EquipEnum.Weapon, false);
            }
        }
    }
}
