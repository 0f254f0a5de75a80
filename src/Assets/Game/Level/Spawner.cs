/*
 * Spawns the enemy prefabs in array order, one per half second, at random points around the
 * spawner, and reports Done once all have been spawned and then destroyed. Update counts the timer
 * down and hands the next index to SpawnEnemy, which records each instance it makes. After the
 * last index, Update polls AllEnemyClear, which drops destroyed entries from that list.
 */
using System.Collections.Generic;
using UnityEngine;

// Spawns its enemy prefabs one by one around its position; Done when they are all dead (destroyed).
public class Spawner : MonoBehaviour
{
    public enum SpawnerState
    {
        Ready,
        Done
    }

    private const float SPAWN_INTERVAL = 0.5f;
    private const float SPAWN_RADIUS = 6f;

    public GameObject[] m_enemyPrefabs = new GameObject[0];
    public int[] m_enemyLevel = new int[0];
    public bool m_usePrefabLevel = true;
    public bool m_loop;
    [HideInInspector]
    public SpawnerState m_state = SpawnerState.Ready;

    private List<GameObject> m_enemies = new List<GameObject>();
    private int m_nextEnemy;
    /// <summary>
    /// Starts at 0, so the first enemy appears on the very first Update.
    /// </summary>
    private float m_timer;

    void Update()
    {
        if (m_state == SpawnerState.Done)
            return;

        if (m_nextEnemy < m_enemyPrefabs.Length)
        {
            m_timer -= Time.deltaTime;
            if (m_timer <= 0f)
            {
                SpawnEnemy(m_nextEnemy++);
                m_timer = SPAWN_INTERVAL;
            }
        }
        else if (AllEnemyClear())
        {
            m_state = SpawnerState.Done;
        }
    }

    private void SpawnEnemy(int index)
    {
        GameObject prefab = m_enemyPrefabs[index];
        // A missing prefab still uses up its index and interval but spawns nothing.
        if (!prefab)
            return;

        float angle = Random.Range(0f, Mathf.PI * 2f);
        // The distance runs from 3 to 6 units, giving a ring around the spawner at its own height.
        Vector3 pos = transform.position + new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle)) * Random.Range(SPAWN_RADIUS * 0.5f, SPAWN_RADIUS);
        GameObject enemy = (GameObject)Instantiate(prefab, pos, Quaternion.identity);
        if (!m_usePrefabLevel && index < m_enemyLevel.Length)
        {
            Actor actor = enemy.GetComponent<Actor>();
            if (actor)
                actor.m_level = m_enemyLevel[index];
        }
        m_enemies.Add(enemy);
    }

    public bool AllEnemyClear()
    {
        m_enemies.RemoveAll(enemy => enemy == null);
        return m_nextEnemy >= m_enemyPrefabs.Length && m_enemies.Count == 0;
    }
}
