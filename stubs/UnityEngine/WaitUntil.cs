// Stand-in for UnityEngine.WaitUntil (Unity engine): a coroutine wait until a condition holds (checked each frame).
using System;

namespace UnityEngine {
    public sealed class WaitUntil {
        internal Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate) {
            m_Predicate = predicate;
        }
    }
}
