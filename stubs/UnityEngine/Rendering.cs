// Stand-in for the Unity engine (UnityEngine): Renderer, Material, Texture and GUISkin (no drawing)
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        public Material()
        {
        }

        public Material(Material source)
        {
            color = source.color;
            mainTexture = source.mainTexture;
            name = source.name;
        }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        private bool m_enabled = true;
        private Material m_material;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_material; }
            set { m_material = value; }
        }

        // the renderer's own instance, as in Unity
        public Material material
        {
            get
            {
                if ((object)m_material == null)
                {
                    m_material = new Material();
                }
                return m_material;
            }
            set { m_material = value; }
        }
    }

    public sealed class GUISkin : Object
    {
    }
}
