// Stand-in for UnityEngine.Coroutine (Unity engine): a running coroutine, stepped once per frame by the host loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour m_Owner;
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        object m_Waiting;        // what the coroutine yielded last
        int m_YieldFrame;        // Time.frameCount when it yielded
        float m_ResumeAt;        // for WaitForSeconds: Time.time to resume at
        Coroutine m_Waiter;      // the coroutine waiting for this one to end (yield return StartCoroutine(...))

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        bool Ready() {
            if (m_Waiting is WaitForSeconds) return Time.frameCount > m_YieldFrame && Time.Reached(m_ResumeAt);
            if (m_Waiting is WaitUntil wu) return Time.frameCount > m_YieldFrame && Holds(wu);
            if (m_Waiting is Coroutine co) return co.m_Done;
            return Time.frameCount > m_YieldFrame;
        }

        static bool Holds(WaitUntil wu) {
            try {
                return wu.m_Predicate == null || wu.m_Predicate();
            } catch (Exception e) {
                World.ReportException(e);
                return false;
            }
        }

        // Runs the coroutine until its next yield (or its end).
        internal void Step() {
            if (m_Done) return;
            while (!m_Done) {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try {
                    more = top.MoveNext();
                } catch (Exception e) {
                    World.ReportException(e);
                    Finish();
                    return;
                }
                if (m_Done) return;                 // stopped from inside its own step
                if (!more) {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Finish(); return; }
                    continue;                       // the nested routine ended: resume its parent now
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) {
                    m_Stack.Push(nested);           // a bare IEnumerator runs as a nested coroutine
                    continue;
                }
                if (cur is WaitUntil until && Holds(until)) continue;   // checked at once, as Unity's CustomYieldInstruction is
                m_Waiting = cur;
                m_YieldFrame = Time.frameCount;
                if (cur is Coroutine child && !child.m_Done) child.m_Waiter = this;
                if (cur is WaitForSeconds w) m_ResumeAt = Time.time + w.m_Seconds;
                return;
            }
        }

        // Called once per frame by the host loop.
        internal void Tick() {
            if (m_Done) return;
            if (m_Owner == null || !m_Owner.IsAlive || !m_Owner.m_GameObject.IsActiveChain) { Finish(); return; }
            if (!Ready()) return;
            m_Waiting = null;
            Step();
        }

        // Ends the coroutine; a coroutine waiting for it resumes at once (same frame), as in Unity.
        void Finish() {
            m_Done = true;
            if (m_Owner != null) m_Owner.m_Coroutines.Remove(this);
            Coroutine waiter = m_Waiter;
            m_Waiter = null;
            if (waiter != null && !waiter.m_Done && waiter.m_Waiting == this) {
                if (waiter.m_Owner == null || !waiter.m_Owner.IsAlive || !waiter.m_Owner.m_GameObject.IsActiveChain) return;
                waiter.m_Waiting = null;
                waiter.Step();
            }
        }
    }
}
