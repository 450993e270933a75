// Stand-in for UnityEngine.ParticleSystem (Unity engine, legacy pre-5.5 API): nothing is drawn; Play and startColor are taken and do nothing.
namespace UnityEngine {
    // As in Unity, adding a ParticleSystem adds its ParticleSystemRenderer (GetComponent<Renderer>() finds it).
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component {
        public Color startColor { get; set; } = Color.white;

        public void Play() {
        }
    }
}
