// Stand-in for EZ GUI (AnBSoft): UIRadioBtn, an on/off button of a group.

public class UIRadioBtn : AutoSpriteControlBase
{
    private bool m_value;

    public bool Value
    {
        get { return m_value; }
    }

    // 0 = on, 1 = off.
    public void SetState(int n)
    {
        m_value = n == 0;
    }
}
