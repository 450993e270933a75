// Stand-in for UnityEngine.ParticleSystem (Unity engine, legacy pre-5.5 API): Play and startColor, recorded.
namespace UnityEngine {
    // As in Unity, adding a ParticleSystem adds its ParticleSystemRenderer (GetComponent<Renderer>() finds it).
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component {
        bool playing;
        Color startColorValue = Color.white;

        // Host record: how many times Play was called.
        public int playCount;

        // The systems are looping (Unity's default), so once started they keep playing.
        public bool isPlaying { get { return playing; } }

        public Color startColor {
            get { return startColorValue; }
            set { startColorValue = value; }
        }

        public void Play() {
            playing = true;
            playCount++;
        }
    }
}
