// Stand-in for UnityEngine.Quaternion (Unity engine): only the members the game and the engine stand-ins use.
using System;

namespace UnityEngine {
    [Serializable]
    public struct Quaternion {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        // Unity's order: rotate about z, then x, then y (q = qy * qx * qz). Angles in degrees.
        public static Quaternion Euler(float x, float y, float z) {
            return AngleAxis(y, new Vector3(0f, 1f, 0f)) * AngleAxis(x, new Vector3(1f, 0f, 0f)) * AngleAxis(z, new Vector3(0f, 0f, 1f));
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis) {
            float m = axis.magnitude;
            if (m < 1e-6f) return identity;
            double half = angle * Math.PI / 360.0;
            float s = (float)Math.Sin(half) / m;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        // Unit quaternions only, as in Unity: the inverse is the conjugate.
        public static Quaternion Inverse(Quaternion q) {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        // Angles in degrees, each in 0..360, read back in Unity's ZXY convention.
        public Vector3 eulerAngles {
            // Only a getter here, while Unity's eulerAngles can also be set.
            get {
                Quaternion q = Normalized(this);
                float r12 = 2f * (q.y * q.z - q.w * q.x);
                float sx = Mathf.Clamp(-r12, -1f, 1f);
                double ax = Math.Asin(sx);
                double ay, az;
                if (Math.Abs(sx) < 0.99999f) {
                    ay = Math.Atan2(2f * (q.x * q.z + q.w * q.y), 1f - 2f * (q.x * q.x + q.y * q.y));
                    az = Math.Atan2(2f * (q.x * q.y + q.w * q.z), 1f - 2f * (q.x * q.x + q.z * q.z));
                } else {
                    // Gimbal lock: the z turn folds into y.
                    ay = Math.Atan2(-2f * (q.x * q.z - q.w * q.y), 1f - 2f * (q.y * q.y + q.z * q.z));
                    az = 0.0;
                }
                return new Vector3(Wrap(ax), Wrap(ay), Wrap(az));
            }
        }

        static float Wrap(double radians) {
            float d = (float)(radians * 180.0 / Math.PI) % 360f;
            if (d < 0f) d += 360f;
            if (d >= 360f) d -= 360f;
            return d + 0f;
        }

        // The all-zero quaternion (new Quaternion()) rotates nothing, as if it were identity.
        static Quaternion Normalized(Quaternion q) {
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            if (m < 1e-12f) return identity;
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point) {
            Quaternion q = rotation;
            if (q.x == 0f && q.y == 0f && q.z == 0f && q.w == 0f) q = identity;
            float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
            float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
            float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
            float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
                (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
                (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
        }
    }
}
