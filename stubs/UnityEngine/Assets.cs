// Stand-in for Unity's asset types: TextAsset (a file's bytes), Sprite, Texture, Texture2D, Font and
// AudioClip. Nothing is drawn or played, so the art ones only carry the sizes the scripts read.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { data = bytes; }

        public byte[] bytes { get { return data; } }
        public string text { get { return Encoding.UTF8.GetString(data); } }
    }

    public enum TextureFormat { DXT5 = 12 }

    public enum FilterMode { Bilinear = 1 }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
        public int anisoLevel { get; set; }
        public FilterMode filterMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
        }

        // Takes the size of a PNG image from its header; other data gives Unity's 8x8 error texture.
        internal void LoadPng(byte[] png)
        {
            bool isPng = png != null && png.Length >= 24 && png[1] == 'P' && png[2] == 'N' && png[3] == 'G';
            width = isPng ? png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19] : 8;
            height = isPng ? png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23] : 8;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Font : Object { }

    public class AudioClip : Object { }
}
