using UnityEngine;

// Effect object (aim marker) that can remove itself after a short time.
public class ValkyrieEffect : MonoBehaviour
{
    private const float SELF_DESTROY_TIME = 1f;

    private bool m_selfDestroy;
    private float m_timer;

    public void SetSelfDestroy(bool selfDestroy)
    {
        m_selfDestroy = selfDestroy;
        m_timer = SELF_DESTROY_TIME;
    }

    void Update()
    {
        if (m_selfDestroy)
        {
            m_timer -= Time.deltaTime;
            if (m_timer <= 0f)
                Destroy(gameObject);
        }
    }
}
