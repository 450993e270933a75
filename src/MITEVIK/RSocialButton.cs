/*
 * Opens a link with Application.OpenURL, using the given string or the url field when that string
 * is null or empty.
 */
using UnityEngine;

namespace MITEVIK
{
    public class RSocialButton : MonoBehaviour
    {
        public string url;

        public virtual void navigateToURL(string tUrl = null)
        {
            if (string.IsNullOrEmpty(tUrl)){ tUrl = url; }
            Application.OpenURL(tUrl);
        }
    }
}
