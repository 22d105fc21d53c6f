// Part of the plain stand-in of the Unity engine: plain asset types (sprites, textures, fonts, text).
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
