using UnityEngine;

namespace MITEVIK {
    /// <summary>
    /// Marker component; unequipModifier finds and destroys the highlight through it.
    /// </summary>
    public class RModHighlighter : MonoBehaviour {

        // Indicator that a mod gets highlighted and applied
    }
}
