// Part of the plain stand-in of the Unity engine: scrolling and layout components (UnityEngine.UI).
// They keep their values; no layout is computed.
namespace UnityEngine.UI
{
    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; set; }
        public Vector2 velocity { get; set; }
    }

    public class LayoutElement : Behaviour
    {
        public float preferredWidth { get; set; } = -1f;
    }
}
