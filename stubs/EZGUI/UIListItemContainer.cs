// Stand-in for EZ GUI (AnBSoft): UIListItemContainer, a scroll-list item holding other controls.
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
    // Game's additions: the item's controls show only between these local y edges.
    public bool IsNeedControlEdge;
    public float ControlEdgeTopY;
    public float ControlEdgeBottomY;
}
