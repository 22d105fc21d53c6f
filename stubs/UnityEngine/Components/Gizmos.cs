// Part of the plain stand-in of the Unity engine: editor gizmo drawing (no-ops; the colour is kept).
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
