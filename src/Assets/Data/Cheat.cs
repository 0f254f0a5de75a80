// Developer switches.
public static class Cheat
{
    // true sends a single-player start to the level-select scene
    public static bool IsCanSelectLevel = false;
}
