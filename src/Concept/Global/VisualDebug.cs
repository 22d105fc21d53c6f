using UnityEngine;

namespace Brarorix.Concept.Global
{
    /// <summary>
    /// Debug drawing, handed on to the engine's Debug.
    /// </summary>
    public static class VisualDebug
    {
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
            Debug.DrawRay(start, dir, color);
        }
    }
}
