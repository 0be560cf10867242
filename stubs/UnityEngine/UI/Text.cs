// Stand-in for Unity's UI (UnityEngine.UI): Text. Keeps the string and font; draws nothing.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
    }
}
