// Stand-in for UnityEngine.Events.UnityEvent<T0> (Unity engine): a one-argument event with persistent and code listeners.
using System;

namespace UnityEngine.Events {
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) {
            AddCall(call);
        }

        protected override Type[] EventArgumentTypes {
            get { return new[] { typeof(T0) }; }
        }

        // Persistent listeners first (Dynamic ones get arg0, the others their own fixed arguments), then the code listeners.
        public void Invoke(T0 arg0) {
            foreach (Delegate d in InvokePersistentCalls(arg0)) {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
