// Stand-in for the Unity engine (UnityEngine): Material and GUISkin (no drawing)
namespace UnityEngine
{
    public class Material : Object
    {
    }

    public sealed class GUISkin : Object
    {
    }
}
