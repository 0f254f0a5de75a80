// Stand-in for the Unity engine (UnityEngine): Camera (main by tag; screen pixels map onto the ground plane y = 0)
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // world units per screen pixel on the ground plane
        private const float UnitsPerPixel = 0.05f;
        private const float RayHeight = 100f;

        // the first enabled Camera whose GameObject is active and tagged "MainCamera"
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.SceneObjects())
                {
                    if (!go.m_active || go.tag != "MainCamera")
                    {
                        continue;
                    }
                    foreach (Component c in go.m_components)
                    {
                        Camera camera = c as Camera;
                        if ((object)camera != null && camera.m_enabled)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 ground = ScreenToWorldPoint(position);
            return new Ray(new Vector3(ground.x, RayHeight, ground.z), Vector3.down);
        }

        // onto the ground plane y = 0
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - Screen.width / 2f) * UnitsPerPixel, 0f, cam.z + (position.y - Screen.height / 2f) * UnitsPerPixel);
        }
    }
}
