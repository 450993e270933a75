// Stand-in for UnityEngine.UI.Image (Unity UI): a UI sprite with an optional override sprite and a fill amount.
namespace UnityEngine.UI {
    public class Image : MaskableGraphic {
        private Sprite m_Sprite;
        private Sprite m_OverrideSprite;
        private float m_FillAmount = 1f;

        public Sprite sprite {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        // Reads back the sprite actually shown: the override when set, else sprite.
        public Sprite overrideSprite {
            get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
            set { m_OverrideSprite = value; }
        }

        // Clamped to 0..1 as in Unity.
        public float fillAmount {
            get { return m_FillAmount; }
            set { m_FillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }
    }
}
