// Stand-in for EZ GUI (AnBSoft): UISlider (only its sprite size is used).

public class UISlider : AutoSpriteControlBase
{
}
