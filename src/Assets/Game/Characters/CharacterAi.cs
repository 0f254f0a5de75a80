/*
 * Moves the character by a step that is applied once and then cleared, so m_speed has to be set
 * again each frame. When the actor's user-selected enemy is in range and an attack starts, it
 * subtracts the actor's attack power from the enemy's HP and destroys the enemy at zero or below.
 * RPCs set the wave counters.
 */
using UnityEngine;

// A player character in the level: moves by m_speed, shoots the enemy the player picked, keeps its wave counters.
public class CharacterAi : BaseCharacterAi
{
    public int Endless_Wave;
    public int Endless_PerfectWave;
    public bool m_isHurt;
    public Vector2 m_speed;
    public GameObject m_aimEffect;

    public GameObject AimEffectObj { get; set; }

    void Update()
    {
        if (m_speed != Vector2.zero)
        {
            transform.position += new Vector3(m_speed.x, 0f, m_speed.y);
            m_speed = Vector2.zero;
        }

        GameObject target = m_actor.GetUserSelectTarget();
        if (target && m_actor.IsInAttackRadius(target) && Attack(target))
        {
            Actor enemy = target.GetComponent<Actor>();
            enemy.m_hp -= m_actor.m_attackPower;
            if (enemy.m_hp <= 0f)
            {
                Destroy(target);
            }
        }
    }

    [RPC]
    void RPC_EventCallWave(int wave)
    {
        Endless_Wave = wave;
    }

    [RPC]
    void RPC_EventCallPerfectWave(int perfectWave)
    {
        Endless_PerfectWave = perfectWave;
    }
}
