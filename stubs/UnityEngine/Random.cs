// Stand-in for UnityEngine.Random (Unity engine): the game's calls plus InitState for the host.
using System;

namespace UnityEngine {
    public static class Random {
        static System.Random rng = new System.Random();

        // Host: makes the sequence repeatable (tests).
        public static void InitState(int seed) {
            rng = new System.Random(seed);
        }

        // A number in 0..1, both ends included.
        public static float value {
            get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); }
        }

        // min included, max excluded; min when max <= min.
        public static int Range(int min, int max) {
            if (max <= min) return min;
            return rng.Next(min, max);
        }

        // Both ends included.
        public static float Range(float min, float max) {
            return min + (max - min) * value;
        }

        public static Vector3 insideUnitSphere {
            get {
                while (true) {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (Vector3.Dot(p, p) <= 1f) return p;
                }
            }
        }
    }
}
