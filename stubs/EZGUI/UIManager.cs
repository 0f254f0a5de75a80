// Stand-in for EZ GUI (AnBSoft): UIManager; while input is locked the player refuses presses.
using UnityEngine;

public class UIManager : MonoBehaviour
{
    private static UIManager s_instance;

    private bool m_inputLocked;

    public static UIManager instance
    {
        get
        {
            if (s_instance == null)
                s_instance = (UIManager)FindObjectOfType(typeof(UIManager));
            if (s_instance == null)
                s_instance = new GameObject("UIManager").AddComponent<UIManager>();
            return s_instance;
        }
    }

    // Stand-in: read by the player before a press.
    public bool IsInputLocked
    {
        get { return m_inputLocked; }
    }

    void Awake()
    {
        if (s_instance == null)
            s_instance = this;
    }

    public void LockInput()
    {
        m_inputLocked = true;
    }

    public void UnlockInput()
    {
        m_inputLocked = false;
    }

    // No pointer hit testing here: presses come from the player's commands.
    public bool DidAnyPointerHitUI()
    {
        return false;
    }

    // Game's addition: while a modal menu is open only this layer takes hits.
    public void SetSpecialCheckLayer(string layerName)
    {
    }

    public void UnSetSpecialCheckLayer()
    {
    }
}
