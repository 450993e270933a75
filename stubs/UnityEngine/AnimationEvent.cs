// Stand-in for UnityEngine.AnimationEvent (Unity engine): a named call at a time in a clip, with an optional int argument.
namespace UnityEngine {
    public sealed class AnimationEvent {
        public float time { get; set; }
        public string functionName { get; set; }
        public int intParameter { get; set; }

        public AnimationEvent(float time, string functionName) {
            this.time = time;
            this.functionName = functionName;
        }
    }
}
