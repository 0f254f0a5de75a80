/*
 * Holds a prefab's stats, unlock level and prices; the getters return the two currency prices as
 * stored.
 */
using UnityEngine;

// Component on weapon and outfit prefabs (Resources/Equipment/<Gunner|Exploder>/<key>).
public class Equipment : MonoBehaviour
{
    public int m_unlockLevel;
    public float m_attackPower;
    public float m_hp;
    public int m_nameTextId;
    public string m_IconName;
    public int m_Order;
    public int m_hardCurrency;
    public int m_softCurrency;

    public int GetHardCurrency()
    {
        return m_hardCurrency;
    }

    public int GetSoftCurrency()
    {
        return m_softCurrency;
    }
}
