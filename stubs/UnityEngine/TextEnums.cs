// Stand-in for Unity's engine (UnityEngine): the text layout enums TextAlignment and TextAnchor.
namespace UnityEngine
{
    public enum TextAlignment
    {
        Left,
        Center,
        Right
    }

    public enum TextAnchor
    {
        UpperCenter,
        MiddleLeft
    }
}
