// Stand-in for UnityEngine.AnimationClip (Unity engine): a named clip with a length, its animation events and its active curves.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class AnimationClip : Object {
        public float length { get; set; }
        internal List<AnimationEvent> m_Events = new List<AnimationEvent>();
        internal List<KeyValuePair<string, AnimationCurve>> m_ActiveCurves = new List<KeyValuePair<string, AnimationCurve>>();

        public AnimationClip(string name, float length = 1f, params AnimationEvent[] events) {
            m_Name = name;
            this.length = length;
            m_Events.AddRange(events);
        }

        public void AddEvent(AnimationEvent evt) {
            m_Events.Add(evt);
        }

        // Only GameObject active curves ("m_IsActive") are animated: a key above 0.5 switches the object at
        // relativePath (from the Animator's object) on, any other key switches it off.
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) {
            if (type != typeof(GameObject) || propertyName != "m_IsActive") {
                throw new NotSupportedException("Only GameObject m_IsActive curves are animated, not " + type.Name + "." + propertyName);
            }
            m_ActiveCurves.Add(new KeyValuePair<string, AnimationCurve>(relativePath, curve));
        }
    }
}
