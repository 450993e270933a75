// Stand-in for UnityEngine.UI.Text (Unity UI): a legacy UI text label.
namespace UnityEngine.UI {
    public class Text : MaskableGraphic {
        private string m_Text = string.Empty;
        private TextAnchor m_Alignment;   // TextAnchor.UpperLeft, Unity's default
        private bool m_BestFit;

        // Unity stores null as the empty string.
        public virtual string text {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public TextAnchor alignment {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        public bool resizeTextForBestFit {
            get { return m_BestFit; }
            set { m_BestFit = value; }
        }
    }
}
