// One row of Resources/Data/WeaponLevels.txt: cost of reaching the level and the weapon slot's attack there.
public class WeaponData
{
    public int m_cost;
    public float m_atkPow;
}
