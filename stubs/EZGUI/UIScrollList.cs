// Stand-in for EZ GUI (AnBSoft): UIScrollList and IUIListObject; items are laid out in a simple column.
using System.Collections.Generic;
using UnityEngine;

public interface IUIListObject
{
    GameObject gameObject { get; }
    Transform transform { get; }
}

public class UIScrollList : MonoBehaviour
{
    public float itemSpacing = 100f;   // distance between the origins of two items
    public Camera renderCamera;

    private List<IUIListObject> m_items = new List<IUIListObject>();
    private int m_scrollIndex;

    public int Count
    {
        get { return m_items.Count; }
    }

    public IUIListObject GetItem(int index)
    {
        if (index < 0 || index >= m_items.Count)
            return null;
        return m_items[index];
    }

    // The item's UIListItemContainer is its list object (added if missing).
    public void AddItem(GameObject itemGO)
    {
        UIListItemContainer item = itemGO.GetComponent<UIListItemContainer>();
        if (item == null)
            item = itemGO.AddComponent<UIListItemContainer>();
        item.transform.parent = transform;
        m_items.Add(item);
        PositionItems();
    }

    public void RemoveItem(int index, bool destroy)
    {
        if (index < 0 || index >= m_items.Count)
            return;
        Release(m_items[index], destroy);
        m_items.RemoveAt(index);
        PositionItems();
    }

    public void ClearList(bool destroy)
    {
        foreach (IUIListObject item in m_items)
            Release(item, destroy);
        m_items.Clear();
        m_scrollIndex = 0;
    }

    public void ScrollToItem(int index, float scrollTime)
    {
        // scrollTime is ignored and the list jumps to the item at once, unlike EZ GUI, which
        // scrolls there over that time.
        m_scrollIndex = index;
        PositionItems();
    }

    public void PositionItems()
    {
        for (int i = 0; i < m_items.Count; i++)
        {
            if (!Alive(m_items[i]))
                continue;
            float offset = (i - m_scrollIndex) * itemSpacing;
            m_items[i].transform.localPosition = new Vector3(0f, -offset, 0f);
        }
    }

    public void RepositionItems()
    {
        PositionItems();
    }

    public void SetViewableAreaPixelDimensions(Camera cam, int width, int height)
    {
        // Width and height are ignored, so nothing is clipped, unlike EZ GUI, which sizes the
        // list's viewable area from them.
        renderCamera = cam;
    }

    private void Release(IUIListObject item, bool destroy)
    {
        if (!Alive(item))
            return;
        if (destroy)
            Destroy(item.gameObject);
        else
            item.transform.parent = null;
    }

    private static bool Alive(IUIListObject item)
    {
        Object o = item as Object;
        return o != null;
    }
}
