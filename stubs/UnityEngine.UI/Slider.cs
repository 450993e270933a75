// Stand-in for UnityEngine.UI.Slider (Unity UI): a value kept within minValue..maxValue.
namespace UnityEngine.UI {
    public class Slider : Selectable {
        private float m_MinValue = 0f;
        private float m_MaxValue = 1f;
        private float m_Value = 0f;

        // Unity re-clamps the value when a bound changes.
        public float minValue {
            get { return m_MinValue; }
            set { m_MinValue = value; m_Value = Clamp(m_Value); }
        }

        public float maxValue {
            get { return m_MaxValue; }
            set { m_MaxValue = value; m_Value = Clamp(m_Value); }
        }

        public float value {
            get { return m_Value; }
            set { m_Value = Clamp(value); }
        }

        // (value - min) / (max - min), clamped to 0..1; 0 when min equals max.
        public float normalizedValue {
            get {
                if (m_MaxValue == m_MinValue) {
                    return 0f;
                }
                float t = (m_Value - m_MinValue) / (m_MaxValue - m_MinValue);
                return t < 0f ? 0f : (t > 1f ? 1f : t);
            }
        }

        private float Clamp(float v) {
            // Unity's Mathf.Clamp: the min bound wins when min > max.
            if (v < m_MinValue) {
                return m_MinValue;
            }
            if (v > m_MaxValue) {
                return m_MaxValue;
            }
            return v;
        }
    }
}
