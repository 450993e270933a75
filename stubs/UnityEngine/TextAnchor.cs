// Stand-in for UnityEngine.TextAnchor (Unity engine): the text alignment enum, in Unity's order.
namespace UnityEngine {
    public enum TextAnchor {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }
}
