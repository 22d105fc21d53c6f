// Part of the plain stand-in of the Unity engine: plain asset types (sprites, fonts).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Font : Object
    {
        public Font() { }
    }
}
