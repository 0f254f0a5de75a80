/*
 * Component that carries a buff type as a string name.
 */
using UnityEngine;

public class Buff : MonoBehaviour
{
    public string m_buffType;
}
