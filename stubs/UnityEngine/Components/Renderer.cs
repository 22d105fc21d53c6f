// Part of the plain stand-in of the Unity engine: renderers and cloth (state only, no drawing).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Cloth simulation: only its enabled flag.</summary>
    public class Cloth : Component
    {
        public bool enabled { get; set; } = true;
    }
}
