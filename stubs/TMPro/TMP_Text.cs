// Stand-in for TMPro.TMP_Text (TextMesh Pro): the base of the TextMeshPro components; holds the text.
using UnityEngine.UI;

namespace TMPro {
    public abstract class TMP_Text : MaskableGraphic {
        private string m_text = string.Empty;

        public virtual string text {
            get { return m_text; }
            set { m_text = value; }
        }
    }
}
