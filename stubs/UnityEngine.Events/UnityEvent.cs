// Stand-in for UnityEngine.Events.UnityEvent (Unity engine): a parameterless event with persistent and code listeners.
using System;

namespace UnityEngine.Events {
    [Serializable]
    public class UnityEvent : UnityEventBase {
        public void AddListener(UnityAction call) {
            AddCall(call);
        }

        // Persistent listeners first, then the code listeners present when Invoke began.
        public void Invoke() {
            foreach (Delegate d in InvokePersistentCalls()) {
                ((UnityAction)d)();
            }
        }
    }
}
