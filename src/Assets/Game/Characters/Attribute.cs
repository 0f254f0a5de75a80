// Keys of the values Actor.GetActorAttr answers.
public class Attribute
{
    public enum AttributeEnum
    {
        MaxHP,
        MOVE_SPEED
    }
}
