// Stand-in for EZ GUI (AnBSoft): PackedSprite, a sprite whose image comes from an atlas.

public class PackedSprite : SpriteRoot
{
    // Game's addition: set by PositionFinish when an AnimatePosition on this sprite ends.
    public bool AnimatePositionFinish { get; set; }

    public void PositionFinish(EZAnimation anim)
    {
        AnimatePositionFinish = true;
    }
}
