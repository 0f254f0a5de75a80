// One row of Resources/Data/SkillLevels.txt: cost of reaching the level and the skill's values there (0 = not shown).
public class SkillData
{
    public int m_upgrade_cost;
    public int m_attack_power;
    public float m_duration;
    public float m_energy_orb_number;
    public float m_valkyrie_number;
    public float m_attack_interval;
    public float m_radius;
    public float m_slowTime;
    public float m_shieldHp;
    public float m_skillCd;
}
