/*
 * Each frame the enemy finds the nearest character in LevelInfo.Active's list and walks toward it
 * until it is within attack radius. Then, whenever an attack starts, it marks the character hurt,
 * takes HP from it and destroys it at zero. When destroyed, the enemy adds one to the endless
 * level's boss or enemy kill count at index 0.
 */
using UnityEngine;

// Marks an enemy; an enemy is dead once its GameObject is destroyed.
public class Enemy : MonoBehaviour
{
    public bool m_isBoss;

    void Awake()
    {
        gameObject.layer = LayerMask.NameToLayer(Global.Enemy_Layer);
    }

    // walks to the nearest player character and hits it; a character without HP is gone
    void Update()
    {
        Actor actor = GetComponent<Actor>();
        GameObject target = null;
        // Destroyed entries read as false and are skipped. Squared distance ranks the characters
        // in the same order as true distance without a square root.
        foreach (GameObject charObj in LevelInfo.Active.m_currentCharObjects)
            if (charObj && (!target || (charObj.transform.position - transform.position).sqrMagnitude < (target.transform.position - transform.position).sqrMagnitude))
                target = charObj;
        if (!actor || !target)
            return;

        if (!actor.IsInAttackRadius(target))
        {
            // Scaling by Time.deltaTime makes m_moveSpeed a speed in units per second.
            transform.position = Vector3.MoveTowards(transform.position, target.transform.position, actor.m_moveSpeed * Time.deltaTime);
        }
        else if (actor.StartAttack())
        {
            Actor charActor = target.GetComponent<Actor>();
            target.GetComponent<CharacterAi>().m_isHurt = true;
            charActor.m_hp -= actor.m_attackPower;
            if (charActor.m_hp <= 0f)
            {
                charActor.DestroyActor();
                Destroy(target);
            }
        }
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
