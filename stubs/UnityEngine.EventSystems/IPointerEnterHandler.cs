// Stand-in for UnityEngine.EventSystems.IPointerEnterHandler (Unity engine): receives the pointer entering this object.
namespace UnityEngine.EventSystems {
    public interface IPointerEnterHandler : IEventSystemHandler {
        void OnPointerEnter(PointerEventData eventData);
    }
}
