/*
 * Per-turret unlock level, type, icon and text ids; m_type picks its FacilitiesManager slot.
 */
using UnityEngine;

// Component on turret prefabs (Resources/Facilities/<name>).
public class FacilitiesBase : MonoBehaviour
{
    public int unlockLevel;
    public FacilitiesManager.FacilitiesType m_type;
    public string iconName;
    public int DescribeTextId;
    public int NameTextId;
}
