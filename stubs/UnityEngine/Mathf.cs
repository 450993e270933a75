// Stand-in for UnityEngine.Mathf (Unity engine): only the members the game calls.
using System;

namespace UnityEngine {
    public struct Mathf {
        public const float Infinity = float.PositiveInfinity;

        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int value) { return Math.Abs(value); }

        public static float Ceil(float f) { return (float)Math.Ceiling(f); }

        public static float Clamp(float value, float min, float max) {
            if (value < min) return min;
            if (value > max) return max;
            return value;
        }

        public static float Clamp01(float value) {
            if (value < 0f) return 0f;
            if (value > 1f) return 1f;
            return value;
        }

        // t is clamped to 0..1.
        public static float Lerp(float a, float b, float t) {
            return a + (b - a) * Clamp01(t);
        }

        // Goes 0 -> length -> 0 as t grows.
        public static float PingPong(float t, float length) {
            float l2 = length * 2f;
            float m = t - (float)Math.Floor(t / l2) * l2;
            return length - Math.Abs(m - length);
        }
    }
}
