// Stand-in for UnityEngine.AnimationCurve (Unity engine): the keys of a curve that an AnimationClip animates.
namespace UnityEngine {
    public sealed class AnimationCurve {
        public Keyframe[] keys { get; set; }

        public AnimationCurve(params Keyframe[] keys) {
            this.keys = keys;
        }
    }
}
