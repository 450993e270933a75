// Stand-in for UnityEngine.Audio.AudioMixer (Unity engine): an asset whose exposed parameters are recorded, not mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio {
    public class AudioMixer : Object {
        private readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();

        // Records the value; every name counts as an exposed parameter.
        public bool SetFloat(string name, float value) {
            m_Values[name] = value;
            return true;
        }

        // The last value set for name; false when it was never set.
        public bool GetFloat(string name, out float value) {
            return m_Values.TryGetValue(name, out value);
        }
    }
}
