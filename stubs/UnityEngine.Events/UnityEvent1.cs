// Stand-in for UnityEngine.Events.UnityEvent<T0> (Unity engine): a one-argument event with persistent (Inspector) listeners.
using System;

namespace UnityEngine.Events {
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase {
        protected override Type[] EventArgumentTypes {
            get { return new[] { typeof(T0) }; }
        }

        // Dynamic persistent listeners get arg0, the others their own fixed arguments.
        public void Invoke(T0 arg0) {
            InvokePersistentCalls(arg0);
        }
    }
}
