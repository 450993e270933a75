/*
 * Writes "version " followed by Application.version into a UI Text once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MITEVIK
{
    public class RVersionTextSetter : MonoBehaviour
    {
        public Text buildVersionText;

        private void Start()
        {
            buildVersionText.text = "version " + Application.version.ToString();
        }
    }
}
