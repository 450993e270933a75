// Stand-in for UnityEngine.MeshRenderer (Unity engine): a Renderer the game only re-sorts (TextMeshPro text).
namespace UnityEngine {
    public class MeshRenderer : Renderer {
    }
}
