// Stand-in for Unity's Texture, Texture2D, Sprite and Font: art, so blank objects; a texture keeps its size.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
    }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class Font : Object { }
}
