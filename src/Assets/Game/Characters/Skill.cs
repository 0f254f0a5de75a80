using UnityEngine;

// Component on skill prefabs (Resources/Skill/<name>); m_skillType cast to int is the SkillData key.
public class Skill : MonoBehaviour
{
    public enum SKILL_TYPE
    {
        ADRENALINE,
        BLACK_HOLE,
        VACUUM,
        ENERGY_ORB,
        VALKYRIE,
        SHIELD,
        SLOW
    }

    public int m_unlockLevel;
    public SKILL_TYPE m_skillType;
    public string UI_NAME;
    public int m_describeId;
    public int m_nameTextId;
}
