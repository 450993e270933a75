// Stand-in for UnityEngine.RuntimeAnimatorController (Unity engine): the set of clips an Animator can play.
namespace UnityEngine {
    public class RuntimeAnimatorController : Object {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];

        // Host: the controller's default state (a state name), which an Animator enters whenever it is enabled.
        public string defaultState { get; set; }

        public RuntimeAnimatorController(params AnimationClip[] clips) {
            animationClips = clips;
        }
    }
}
