// One row of Resources/Data/FacilitiesLevels.txt: cost of reaching the level and the turret's values there (0 = not shown).
public class FacilitiesData
{
    public int m_upgradeCost;
    public float m_hp;
    public float m_attackNum;
    public float m_attackPow;
    public float m_attackInterval;
    public float m_radius;
}
