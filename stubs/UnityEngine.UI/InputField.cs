// Stand-in for UnityEngine.UI.InputField (Unity UI): an editable text field; only its text is used.
namespace UnityEngine.UI {
    public class InputField : Selectable {
        private string m_Text = string.Empty;

        // Unity stores null as the empty string.
        public string text {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }
}
