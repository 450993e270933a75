// Stand-in for UnityEngine.RectTransform (Unity engine): the Transform of UI objects; anchors and size are stored values.
namespace UnityEngine {
    public sealed class RectTransform : Transform {
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        /// <summary>
        /// Simply localPosition's x and y here; Unity measures it from the anchors, which this
        /// ignores.
        /// </summary>
        public Vector2 anchoredPosition {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector2 sizeDelta {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 anchorMin {
            get { return m_AnchorMin; }
            set { m_AnchorMin = value; }
        }

        public Vector2 anchorMax {
            get { return m_AnchorMax; }
            set { m_AnchorMax = value; }
        }
    }
}
