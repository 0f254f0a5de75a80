// Stand-in for EZ GUI (AnBSoft): UITextField and IKeyFocusable; TypeText() stands in for typing.

public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);

public interface IKeyFocusable
{
    string Content { get; }
    string SetInputText(string inputText, ref int insertPt);
}

public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
    public delegate void FocusDelegate(UITextField field);
    public delegate string ValidationDelegate(UITextField field, string text);

    private string m_text = "";
    private FocusDelegate m_focusDelegate;
    private EZKeyboardCommitDelegate m_commitDelegate;
    private ValidationDelegate m_validationDelegate;

    public string Text
    {
        get { return m_text; }
        set { m_text = value ?? ""; }
    }

    public string Content
    {
        get { return m_text; }
    }

    public void AddFocusDelegate(FocusDelegate del)
    {
        m_focusDelegate += del;
    }

    public void AddCommitDelegate(EZKeyboardCommitDelegate del)
    {
        m_commitDelegate += del;
    }

    public void SetValidationDelegate(ValidationDelegate del)
    {
        m_validationDelegate = del;
    }

    public string SetInputText(string inputText, ref int insertPt)
    {
        if (m_validationDelegate != null)
            inputText = m_validationDelegate(this, inputText);
        Text = inputText;
        insertPt = m_text.Length;
        return m_text;
    }

    // Stand-in: the player focuses the field, types text and commits it.
    public void TypeText(string text)
    {
        if (m_focusDelegate != null)
            m_focusDelegate(this);
        int insertPt = 0;
        SetInputText(text, ref insertPt);
        if (m_commitDelegate != null)
            m_commitDelegate(this);
    }
}
