// Stand-in for Unity's UI components (UnityEngine.UI), holding only the values the scripts set.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public ColorBlock colors;
    }
}
