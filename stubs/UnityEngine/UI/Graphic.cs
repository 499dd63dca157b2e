// Stand-in for Unity UI's graphics: Graphic, VertexHelper, Image, RawImage and Text. Nothing is
// drawn; they hold what the scripts set, and Text measures its preferred width for layout.
namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear() { }
    }

    public abstract class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float alphaHitTestMinimumThreshold { get; set; }

        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;

        // Full-width scripts (Hangul, kana, CJK) take a whole em per character, other text about half.
        public float preferredWidth
        {
            get
            {
                float width = 0;
                foreach (char c in text ?? "") width += c >= '\u1100' ? fontSize : fontSize * 0.5f;
                return width;
            }
        }
    }
}
