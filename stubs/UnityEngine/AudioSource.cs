// Stand-in for UnityEngine.AudioSource (Unity engine): plays clips silently, keeping time and recording the last one-shot.
namespace UnityEngine {
    public class AudioSource : Component {
        AudioClip clipValue;
        float pitchValue = 1f;
        bool loopValue;
        bool playing;
        float playTime;

        // Host record: the clip of the last PlayOneShot call.
        public AudioClip lastOneShot;

        public AudioClip clip {
            get { return clipValue; }
            set { clipValue = value; }
        }

        public float pitch {
            get { return pitchValue; }
            set { pitchValue = value; }
        }

        public bool loop {
            get { return loopValue; }
            set { loopValue = value; }
        }

        // True from Play until Stop or until a non-looping clip has played to its end.
        public bool isPlaying { get { return playing; } }

        public void Play() {
            if (clipValue == null) return;
            playing = true;
            playTime = 0f;
        }

        public void Stop() {
            playing = false;
            playTime = 0f;
        }

        public void PlayOneShot(AudioClip clip) {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale) {
            lastOneShot = clip;
        }

        // Audio runs in real time (not scaled by timeScale) at the source's pitch.
        void Update() {
            if (!playing) return;
            if (clipValue == null) {
                playing = false;
                return;
            }
            playTime += Time.unscaledDeltaTime * pitchValue;
            if (playTime >= clipValue.length) {
                if (loopValue && clipValue.length > 0f) playTime %= clipValue.length;
                else Stop();
            }
        }
    }
}
