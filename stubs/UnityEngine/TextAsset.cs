// Stand-in for UnityEngine.TextAsset (Unity engine): a text file asset.
namespace UnityEngine {
    public class TextAsset : Object {
        string textValue = "";

        // Host: an asset holding the given text.
        public TextAsset(string text) {
            textValue = text;
        }

        public string text { get { return textValue; } }
    }
}
