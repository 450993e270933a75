// Stand-in for UnityEngine.UI.MaskableGraphic (Unity UI): the base of Text, Image and the TextMeshPro components.
namespace UnityEngine.UI {
    public abstract class MaskableGraphic : Graphic {
    }
}
