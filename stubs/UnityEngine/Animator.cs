// Stand-in for UnityEngine.Animator (Unity engine): records states and parameters; sends the played clip's animation events and applies its active keys over scaled time.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class Animator : Behaviour {
        RuntimeAnimatorController m_Controller;

        // Runtime state, readable by the host (not copied by Instantiate).
        [NonSerialized] public string lastPlayedState;                       // name of the last state played (by name or known hash)
        [NonSerialized] public List<string> playedStates = new List<string>(); // every Play, in order
        [NonSerialized] public bool stopped;

        [NonSerialized] Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
        [NonSerialized] AnimationClip m_Clip;
        [NonSerialized] List<AnimationEvent> m_Pending;
        [NonSerialized] int m_Next;
        [NonSerialized] List<(float time, string path, bool active)> m_Keys;
        [NonSerialized] int m_NextKey;
        [NonSerialized] float m_StateTime;
        [NonSerialized] int m_PlayFrame;
        [NonSerialized] int m_Version;

        static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

        public RuntimeAnimatorController runtimeAnimatorController {
            get { return m_Controller; }
            set { m_Controller = value; }
        }

        // FNV-1a: a stable hash of the name (the names are remembered so hashes can be read back).
        public static int StringToHash(string name) {
            uint h = 2166136261;
            foreach (char ch in name ?? "") {
                h ^= ch;
                h *= 16777619;
            }
            int hash = (int)h;
            lock (s_Names) s_Names[hash] = name;
            return hash;
        }

        public void Play(string stateName) {
            Play(StringToHash(stateName));
        }

        public void Play(int stateNameHash) {
            m_Version++;
            stopped = false;
            string name;
            lock (s_Names) s_Names.TryGetValue(stateNameHash, out name);
            lastPlayedState = name ?? ("#" + stateNameHash);
            playedStates.Add(lastPlayedState);
            m_Clip = null;
            if (m_Controller != null && m_Controller.animationClips != null) {
                foreach (var clip in m_Controller.animationClips) {
                    if (clip != null && StringToHash(clip.name) == stateNameHash) { m_Clip = clip; break; }
                }
            }
            m_Pending = null;
            if (m_Clip != null) {
                m_Pending = new List<AnimationEvent>(m_Clip.m_Events);
                m_Pending.Sort((a, b) => a.time.CompareTo(b.time));
                m_Keys = new List<(float time, string path, bool active)>();
                foreach (var curve in m_Clip.m_ActiveCurves) {
                    foreach (Keyframe key in curve.Value.keys) m_Keys.Add((key.time, curve.Key, key.value > 0.5f));
                }
                m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
            }
            m_Next = 0;
            m_NextKey = 0;
            m_StateTime = 0f;
            m_PlayFrame = Time.frameCount;
        }

        public void Stop() {
            m_Version++;
            m_Pending = null;
            stopped = true;
        }

        public void SetBool(string name, bool value) { m_Parameters[StringToHash(name)] = value; }
        public void SetInteger(string name, int value) { m_Parameters[StringToHash(name)] = value; }
        public void SetFloat(string name, float value) { m_Parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Parameters[id] = value; }

        public bool GetBool(string name) { return m_Parameters.TryGetValue(StringToHash(name), out object v) && v is bool b && b; }

        // Enabling the Animator (or activating its object) enters the controller's default state, as Unity does.
        void OnEnable() {
            if (m_Controller != null && m_Controller.defaultState != null) Play(m_Controller.defaultState);
        }

        // Called by the frame loop after coroutines and invokes, as Unity's animation step comes after them, while
        // the Animator is enabled and its object active: applies due active keys, then fires due events.
        void ProcessAnimation() {
            if (m_Pending == null || Time.frameCount <= m_PlayFrame) return;
            m_StateTime += Time.deltaTime;
            int version = m_Version;
            while (m_NextKey < m_Keys.Count && m_Keys[m_NextKey].time <= m_StateTime + Time.Epsilon) {
                var key = m_Keys[m_NextKey++];
                Transform target = Descendant(key.path);
                if (target != null) target.gameObject.SetActive(key.active);
                if (version != m_Version || !m_EnabledCalled || m_Destroyed) return;
            }
            List<AnimationEvent> pending = m_Pending;
            string clipName = m_Clip != null ? m_Clip.name : lastPlayedState;
            while (m_Next < pending.Count && pending[m_Next].time <= m_StateTime + Time.Epsilon) {
                AnimationEvent ev = pending[m_Next++];
                Messages.SendAnimationEvent(gameObject, ev, clipName);
                if (version != m_Version || !m_EnabledCalled || m_Destroyed) return;
            }
        }

        // The object at a '/'-separated path of child names below this one, as a clip's curve names it.
        Transform Descendant(string path) {
            Transform t = transform;
            foreach (string name in path.Split('/')) {
                Transform next = null;
                for (int i = 0; i < t.childCount && next == null; i++) {
                    if (t.GetChild(i).name == name) next = t.GetChild(i);
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }
}
