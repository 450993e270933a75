// Stand-in for UnityEngine.AnimationClip (Unity engine): a named clip with a length and its animation events.
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class AnimationClip : Object {
        public float length { get; set; }
        internal List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public AnimationClip() { }

        public AnimationClip(string name, float length = 1f, params AnimationEvent[] events) {
            m_Name = name;
            this.length = length;
            m_Events.AddRange(events);
        }

        public AnimationEvent[] events {
            get { return m_Events.ToArray(); }
            set { m_Events = new List<AnimationEvent>(value ?? new AnimationEvent[0]); }
        }

        public void AddEvent(AnimationEvent evt) {
            m_Events.Add(evt);
        }
    }
}
