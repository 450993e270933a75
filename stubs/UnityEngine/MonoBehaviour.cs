// Stand-in for UnityEngine.MonoBehaviour (Unity engine): base of the game's scripts; coroutines and Invoke by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class MonoBehaviour : Behaviour {
        // Core bookkeeping (never copied by Instantiate).
        internal List<Coroutine> m_Coroutines = new List<Coroutine>();

        public MonoBehaviour() { }

        public Coroutine StartCoroutine(IEnumerator routine) {
            // A null routine is logged as an error and gives null here, while Unity throws a
            // NullReferenceException instead.
            if (routine == null) {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (m_GameObject == null || m_Destroyed || m_GameObject.m_Destroyed || !m_GameObject.IsLive) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            World.coroutines.Add(co);
            co.Step();      // the first step runs synchronously, as in Unity
            return co;
        }

        public Coroutine StartCoroutine(string methodName) {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value) {
            MethodInfo m = Messages.FindIterator(GetType(), methodName, value);
            if (m == null) {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? new object[0] : new object[] { value };
            IEnumerator it;
            try {
                it = (IEnumerator)m.Invoke(this, args);
            } catch (TargetInvocationException e) {
                World.ReportException(e.InnerException ?? e);
                return null;
            }
            return StartCoroutine(it);
        }

        public void StopAllCoroutines() {
            foreach (var co in m_Coroutines) co.m_Done = true;
            m_Coroutines.Clear();
        }

        public void Invoke(string methodName, float time) {
            World.invokes.Add(new World.InvokeEntry { owner = this, method = methodName, due = Time.time + time, rate = -1f });
        }

        /// <summary>
        /// Any repeatRate is queued here, while Unity throws a UnityException for a nonzero rate
        /// not above 0.00001.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            World.invokes.Add(new World.InvokeEntry { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName) {
            foreach (var e in World.invokes) if (e.owner == (object)this && e.method == methodName) e.cancelled = true;
            World.invokes.RemoveAll(e => e.cancelled);
        }
    }
}
