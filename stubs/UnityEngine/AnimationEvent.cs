// Stand-in for UnityEngine.AnimationEvent (Unity engine): a named call at a time in a clip, with an optional argument.
namespace UnityEngine {
    public sealed class AnimationEvent {
        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
        public Object objectReferenceParameter { get; set; }

        public AnimationEvent() { }

        public AnimationEvent(float time, string functionName) {
            this.time = time;
            this.functionName = functionName;
        }
    }
}
