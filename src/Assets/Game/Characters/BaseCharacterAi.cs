using UnityEngine;

// Drives a character's Actor: attacks and the equipment a network peer reports.
public class BaseCharacterAi : MonoBehaviour
{
    public const string ATTACK_CLIP = "Attack";

    protected Actor m_actor;

    protected void Awake()
    {
        m_actor = GetComponent<Actor>();
    }

    public void Start()
    {
        m_actor = GetComponent<Actor>();
    }

    // Fires at the target when enabled and the attack cool-down is over.
    public bool Attack(GameObject target)
    {
        if (!enabled || !target || !m_actor.StartAttack())
        {
            return false;
        }
        AnimationManager.PlayAnimation(transform, ATTACK_CLIP);
        return true;
    }

    public void Event_CharacterCreateWeapon(string key)
    {
        m_actor.ChangeEquip(key, Actor.EquipEnum.Weapon, false);
    }

    public void Event_CharacterCreateHat(string key)
    {
        m_actor.ChangeEquip(key, Actor.EquipEnum.Hat, false);
    }

    public void Event_CharacterCreateUpper(string key)
    {
        m_actor.ChangeEquip(key, Actor.EquipEnum.Upper, false);
    }

    public void Event_CharacterCreatePants(string key)
    {
        m_actor.ChangeEquip(key, Actor.EquipEnum.Pants, false);
    }
}
