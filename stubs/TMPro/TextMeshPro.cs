// Stand-in for TMPro.TextMeshPro (TextMesh Pro): world-space text (drawn by a MeshRenderer the host adds itself).
namespace TMPro {
    public class TextMeshPro : TMP_Text {
    }
}
