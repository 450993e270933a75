// Stand-in for UnityEngine.Animation (Unity engine): the legacy animation component, used only as a field type.
namespace UnityEngine {
    public sealed class Animation : Behaviour {
    }
}
