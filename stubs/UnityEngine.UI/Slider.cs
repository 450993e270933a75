// Stand-in for UnityEngine.UI.Slider (Unity UI): a value kept within minValue..maxValue that tells onValueChanged when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Slider : Selectable {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        private float m_MinValue = 0f;
        private float m_MaxValue = 1f;
        private float m_Value = 0f;
        private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged {
            get { return m_OnValueChanged; }
        }

        // Unity re-clamps the value when a bound changes.
        public float minValue {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        public float value {
            get { return m_Value; }
            set { Set(value); }
        }

        // A changed (clamped) value is sent to onValueChanged, as when the player moves the handle.
        private void Set(float input) {
            float v = Clamp(input);
            if (v == m_Value) {
                return;
            }
            m_Value = v;
            m_OnValueChanged.Invoke(v);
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
