// Stand-in for EZ GUI (AnBSoft): AutoSpriteControlBase, the base of the sprite-based controls.

public abstract class AutoSpriteControlBase : SpriteRoot
{
    private bool m_controlIsEnabled = true;

    public virtual bool controlIsEnabled
    {
        get { return m_controlIsEnabled; }
        set { m_controlIsEnabled = value; }
    }
}
