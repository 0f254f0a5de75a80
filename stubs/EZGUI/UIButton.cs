// Stand-in for EZ GUI (AnBSoft): UIButton.
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";

    // Game's additions: arguments passed to methodToInvoke; a new value is printed, as a text is, so a press can pass it.
    private int m_buttonParam;
    private string m_buttonStrParam = "";
    private string m_shownParam;
    private string m_shownStrParam;

    public int ButtonParam
    {
        get { return m_buttonParam; }
        set
        {
            m_buttonParam = value;
            m_shownParam = Show(m_shownParam, value.ToString());
        }
    }

    public string ButtonStrParam
    {
        get { return m_buttonStrParam; }
        set
        {
            m_buttonStrParam = value;
            m_shownStrParam = Show(m_shownStrParam, value);
        }
    }

    private string Show(string shown, string value)
    {
        if (value != shown)
            Debug.Log("button " + SpriteText.PathOf(transform) + ": " + value);
        return value;
    }
}
