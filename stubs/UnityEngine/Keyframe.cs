// Stand-in for UnityEngine.Keyframe (Unity engine): one key of an AnimationCurve, a value at a time.
namespace UnityEngine {
    public struct Keyframe {
        public float time { get; set; }
        public float value { get; set; }

        public Keyframe(float time, float value) {
            this.time = time;
            this.value = value;
        }
    }
}
