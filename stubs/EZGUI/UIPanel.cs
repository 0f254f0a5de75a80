// Stand-in for EZ GUI (AnBSoft): UIPanel and UIPanelManager.SHOW_MODE; a transition shows or hides at once and lasts a short time.
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
    public enum SHOW_MODE { BringInForward, DismissForward, DismissBack }
}

public class UIPanel : MonoBehaviour
{
    private const float TransitionTime = 0.3f;

    private float m_transitionEnd = -1f;

    public bool IsTransitioning
    {
        get { return Time.time < m_transitionEnd; }
    }

    public void StartTransition(UIPanelManager.SHOW_MODE mode)
    {
        gameObject.SetActiveRecursively(mode == UIPanelManager.SHOW_MODE.BringInForward);
        m_transitionEnd = Time.time + TransitionTime;
    }

    public void BringIn()
    {
        StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
    }

    public void Dismiss()
    {
        StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
    }
}
