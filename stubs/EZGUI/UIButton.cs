// Stand-in for EZ GUI (AnBSoft): UIButton.
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";

    // Game's additions: arguments passed to methodToInvoke.
    public int ButtonParam;
    public string ButtonStrParam = "";
}
