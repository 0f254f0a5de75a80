/*
 * Tracks the current tutorial step and exposes the live instance through the static Active, which
 * is cleared on destroy only while it still points here. EndTutorial advances one step, and only
 * when it is passed the current step, so repeated or out-of-order calls are ignored.
 */
using UnityEngine;

// Game-scene tutorial: move, then pick an enemy.
public class TutorialManager : MonoBehaviour
{
    public enum TutorialIndex
    {
        Tutorial_Move,
        Tutorial_SelectEnemy,
        Tutorial_Done
    }

    public static TutorialManager Active = null;

    private TutorialIndex m_activeType = TutorialIndex.Tutorial_Move;

    void Awake()
    {
        Active = this;
    }

    void OnDestroy()
    {
        if (Active == this)
            Active = null;
    }

    public bool IsActive()
    {
        return m_activeType != TutorialIndex.Tutorial_Done;
    }

    public TutorialIndex GetActiveType()
    {
        return m_activeType;
    }

    public void EndTutorial(TutorialIndex index)
    {
        if (index != m_activeType)
            return;
        Debug.Log("Tutorial done: " + index);
        m_activeType = index + 1;
    }

    public GameObject GetSelectEnemy()
    {
        // Returns the first Enemy found, or null when none exists.
        Enemy enemy = (Enemy)FindObjectOfType(typeof(Enemy));
        return enemy ? enemy.gameObject : null;
    }
}
