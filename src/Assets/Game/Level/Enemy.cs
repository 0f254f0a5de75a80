using UnityEngine;

// Marks an enemy; an enemy is dead once its GameObject is destroyed.
public class Enemy : MonoBehaviour
{
    public bool m_isBoss;

    void Awake()
    {
        gameObject.layer = LayerMask.NameToLayer(Global.Enemy_Layer);
    }

    void OnDestroy()
    {
        if (EndlessLevel.Active)
        {
            if (m_isBoss)
                EndlessLevel.Active.m_bossKilledNumber[0]++;
            else
                EndlessLevel.Active.m_enemyKilledNumber[0]++;
        }
    }
}
