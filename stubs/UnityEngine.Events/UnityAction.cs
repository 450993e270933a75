// Stand-in for UnityEngine.Events.UnityAction (Unity engine): the parameterless listener delegate.
namespace UnityEngine.Events {
    public delegate void UnityAction();
}
