// Outfit slots (PlayerInfo.GetCurrentArmor / SetArmorStatus).
public class Armor
{
    public enum Category
    {
        Hat,
        Upper,
        Pants
    }
}
