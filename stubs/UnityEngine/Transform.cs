// Stand-in for UnityEngine.Transform (Unity engine): local pose, world pose through the parent chain, hierarchy and sibling order.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        // Core bookkeeping (Instantiate copies the local pose by hand).
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

        internal Transform() { }

        bool NoParent => ReferenceEquals(m_Parent, null);

        public Vector3 localPosition {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position {
            get { return NoParent ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = NoParent ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return NoParent ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = NoParent ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 up => rotation * new Vector3(0f, 1f, 0f);

        // World scale, ignoring rotation (the product of the local scales up the chain).
        internal Vector3 LossyScale {
            get {
                Vector3 s = m_LocalScale;
                for (Transform p = m_Parent; !ReferenceEquals(p, null); p = p.m_Parent) s = Mul(s, p.m_LocalScale);
                return s;
            }
        }

        static Vector3 Mul(Vector3 a, Vector3 b) {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static float SafeDiv(float a, float b) {
            return b == 0f ? 0f : a / b;
        }

        public Vector3 TransformPoint(Vector3 p) {
            Vector3 inParent = m_LocalRotation * Mul(m_LocalScale, p) + m_LocalPosition;
            return NoParent ? inParent : m_Parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 inParent = NoParent ? p : m_Parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
            return new Vector3(SafeDiv(v.x, m_LocalScale.x), SafeDiv(v.y, m_LocalScale.y), SafeDiv(v.z, m_LocalScale.z));
        }

        public Transform parent {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays) {
            if (ReferenceEquals(p, m_Parent)) return;
            for (Transform a = p; !ReferenceEquals(a, null); a = a.m_Parent) {
                if (ReferenceEquals(a, this)) {
                    Debug.LogError("SetParent: a transform cannot be parented under itself or its children.");
                    return;
                }
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = LossyScale;
            if (!NoParent) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (!NoParent) p.m_Children.Add(this);
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
                Vector3 ps = NoParent ? new Vector3(1f, 1f, 1f) : p.LossyScale;
                m_LocalScale = new Vector3(SafeDiv(scale.x, ps.x), SafeDiv(scale.y, ps.y), SafeDiv(scale.z, ps.z));
            }
            World.RefreshTree(m_GameObject);
        }

        public int childCount => m_Children.Count;

        /// <summary>
        /// An index out of range throws List's ArgumentOutOfRangeException here, where Unity throws
        /// a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) {
            return m_Children[index];
        }

        public void SetAsLastSibling() {
            if (NoParent) return;
            m_Parent.m_Children.Remove(this);
            m_Parent.m_Children.Add(this);
        }

        public void Translate(Vector3 translation) {
            position = position + rotation * translation;
        }

        public void Rotate(Vector3 eulers) {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle) {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        // Index-based like Unity's own enumerator: walks the direct children in sibling order.
        public IEnumerator GetEnumerator() {
            for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i];
        }

        // Replaces this Transform by a RectTransform on the same object, keeping the pose, parent and children.
        internal RectTransform ConvertToRectTransform() {
            var rt = new RectTransform();
            rt.m_GameObject = m_GameObject;
            rt.m_LocalPosition = m_LocalPosition;
            rt.m_LocalRotation = m_LocalRotation;
            rt.m_LocalScale = m_LocalScale;
            rt.m_Parent = m_Parent;
            rt.m_Children = m_Children;
            foreach (var c in m_Children) c.m_Parent = rt;
            if (!NoParent) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = rt;
            m_GameObject.m_Components[0] = rt;
            m_Children = new List<Transform>();
            m_Parent = null;
            m_Destroyed = true;
            return rt;
        }
    }
}
