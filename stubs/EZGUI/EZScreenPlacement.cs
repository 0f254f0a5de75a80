// Stand-in for EZ GUI (AnBSoft): EZScreenPlacement; one screen pixel is one world unit here.
using UnityEngine;

public class EZScreenPlacement : MonoBehaviour
{
    public enum HORIZONTAL_ALIGN { NONE, OBJECT }
    public enum VERTICAL_ALIGN { NONE, OBJECT }

    [System.Serializable]
    public class RelativeTo
    {
        public HORIZONTAL_ALIGN horizontal;
        public VERTICAL_ALIGN vertical;
    }

    public Vector3 screenPos;
    public Transform relativeObject;
    public RelativeTo relativeTo = new RelativeTo();

    public void PositionOnScreen(Vector3 pos)
    {
        screenPos = pos;
        Vector3 world = pos;
        if (relativeObject != null)
        {
            Vector3 origin = relativeObject.position;
            if (relativeTo.horizontal == HORIZONTAL_ALIGN.OBJECT)
                world.x += origin.x;
            if (relativeTo.vertical == VERTICAL_ALIGN.OBJECT)
                world.y += origin.y;
        }
        // The screen position becomes the world position with no camera step, unlike EZ GUI, which
        // converts it through its render camera.
        transform.position = world;
    }

    public void PositionOnScreen(int x, int y, float depth)
    {
        PositionOnScreen(new Vector3(x, y, depth));
    }

    // Game's addition: depth 0.
    public void PositionOnScreen(int x, int y)
    {
        PositionOnScreen(x, y, 0f);
    }
}
