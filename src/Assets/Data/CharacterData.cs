// One row of Resources/Data/CharacterLevels.txt: cost of reaching the level and the character's HP there.
public class CharacterData
{
    public int m_cost;
    public float m_hp;
}
