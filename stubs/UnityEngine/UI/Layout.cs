// Stand-in for Unity UI's layout components: ContentSizeFitter (sizes its Text's width to the text)
// and CanvasScaler (holds its match setting; nothing is scaled).
namespace UnityEngine.UI
{
    public class ContentSizeFitter : MonoBehaviour
    {
        public void SetLayoutHorizontal()
        {
            Text text = GetComponent<Text>();
            if (text != null) text.rectTransform.sizeDelta = new Vector2(text.preferredWidth, text.rectTransform.sizeDelta.y);
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight { get; set; }
    }
}
