// Stand-in for the Unity engine: Canvas and the UI graphics (Image, Text) as plain state (nothing is drawn).
namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Canvas : Behaviour
    {
        internal override void OnAdded() { gameObject.EnsureRectTransform(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;

        internal override void OnAdded() { gameObject.EnsureRectTransform(); }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
        public FontStyle fontStyle;
    }
}
