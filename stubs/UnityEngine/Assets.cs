// Stand-in for Unity's asset types: TextAsset, Sprite, Texture/Texture2D, AudioClip, and U2D's SpriteAtlas.
// Art is not shipped: sprites, textures, clips and atlases are blank placeholders carrying their names.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data);
        public override string ToString() => text;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Rect rect { get; internal set; } = new Rect(0, 0, 100, 100);
        internal static Sprite Blank(string name) => new Sprite { name = name };
    }

    public class AudioClip : Object { }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        /// <summary>A blank sprite of that name.</summary>
        public Sprite GetSprite(string name) => Sprite.Blank(name);
    }
}
