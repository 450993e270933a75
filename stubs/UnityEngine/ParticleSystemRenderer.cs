// Stand-in for UnityEngine.ParticleSystemRenderer (Unity engine): the Renderer that a ParticleSystem draws with.
namespace UnityEngine {
    public class ParticleSystemRenderer : Renderer {
    }
}
