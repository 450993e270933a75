// Stand-in for UnityEngine.TextMesh (Unity engine): 3D text; only its text is used.
namespace UnityEngine {
    public class TextMesh : Component {
        string textValue = "";

        public string text {
            get { return textValue; }
            set { textValue = value; }
        }
    }
}
