// Stand-in for UnityEngine.EventSystems.BaseEventData (Unity engine): the base of event payloads.
namespace UnityEngine.EventSystems {
    public class BaseEventData {
    }
}
