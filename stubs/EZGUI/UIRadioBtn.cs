// Stand-in for EZ GUI (AnBSoft): UIRadioBtn, an on/off button of a group.

public class UIRadioBtn : AutoSpriteControlBase
{
    // 0 = on, 1 = off.
    public void SetState(int n)
    {
    }
}
