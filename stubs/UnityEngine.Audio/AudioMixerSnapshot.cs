// Stand-in for UnityEngine.Audio.AudioMixerSnapshot (Unity engine): a mixer state; TransitionTo records which one is current.
namespace UnityEngine.Audio {
    public class AudioMixerSnapshot : Object {
        // Host-readable: the snapshot most recently transitioned to and the transition time it was given.
        public static AudioMixerSnapshot lastTransitioned;
        public static float lastTransitionTime;

        static AudioMixerSnapshot() {
            Host.Resetting += () => {
                lastTransitioned = null;
                lastTransitionTime = 0f;
            };
        }

        public void TransitionTo(float timeToReach) {
            lastTransitioned = this;
            lastTransitionTime = timeToReach;
        }
    }
}
