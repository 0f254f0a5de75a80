// Stand-in for EZ GUI (AnBSoft): SimpleSprite, a single-image sprite.

public class SimpleSprite : SpriteRoot
{
    private float m_untruncatedHeight = -1f;

    // Game's addition: false while a FadeSprite runs on this sprite.
    public bool AnimateAlphaFinish
    {
        get { return m_animateAlphaFinish; }
    }

    // Game's addition: crops top and bottom evenly, keeping pct (0..1) of the full height.
    public void TruncateTopAndButton(float pct)
    {
        if (m_untruncatedHeight < 0f)
            m_untruncatedHeight = height;
        height = m_untruncatedHeight * pct;
    }
}
