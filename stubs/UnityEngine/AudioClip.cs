// Stand-in for UnityEngine.AudioClip (Unity engine): a sound asset with a name and a length; no samples.
namespace UnityEngine {
    public class AudioClip : Object {
        float lengthValue;

        // Host: a clip of the given name and length in seconds.
        public AudioClip(string name, float length) {
            this.name = name;
            lengthValue = length;
        }

        public float length { get { return lengthValue; } }
    }
}
