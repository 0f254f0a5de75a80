// Stand-in for EZ GUI (AnBSoft): SpriteText, a text label; prints each change of its text.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public enum Anchor_Pos
    {
        Middle_Left, Middle_Right
    }

    private const float CharWidth = 10f;

    // Game's addition (right-to-left text): keep digits in order.
    public bool dontReverseNumber;

    private string m_text = "";
    private Color m_color = Color.white;
    private bool m_hidden;

    public string Text
    {
        get { return m_text; }
        set
        {
            string text = value ?? "";
            if (text == m_text)
                return;
            m_text = text;
            Debug.Log("text " + PathOf(transform) + ": " + text.Replace("\r", "").Replace("\n", "\\n"));
        }
    }

    public Anchor_Pos Anchor { get; set; }

    // Game's addition: same as SetColor.
    public Color Color
    {
        get { return m_color; }
        set { SetColor(value); }
    }

    public void SetColor(Color c)
    {
        m_color = c;
    }

    public void Hide(bool tf)
    {
        m_hidden = tf;
    }

    public bool IsHidden()
    {
        return m_hidden;
    }

    // Game's addition: show/hide that the scroll list's clipping respects.
    public void SetHideForScroll(bool tf)
    {
        Hide(tf);
    }

    // Game's addition: stay hidden when the scroll list un-hides its items.
    public bool IsNeedAlwayHide { get; set; }

    public float GetScreenWidth(string text)
    {
        return text == null ? 0f : text.Length * CharWidth;
    }

    public float TotalScreenWidth
    {
        get { return GetScreenWidth(m_text); }
    }

    internal static string PathOf(Transform t)
    {
        string path = t.name;
        for (Transform p = t.parent; p != null; p = p.parent)
            path = p.name + "/" + path;
        return path;
    }
}
