using UnityEngine;

namespace MITEVIK {
    /// <summary>
    /// A stat total is the sum of the levels of each stat; stat2 set to Stats.NULL means the
    /// modifier has only one stat.
    /// </summary>
    public class RModifier : MonoBehaviour {
        public string modName;
        public Sprite avatar;
        public Sprite background;

        // Each modifier has two stats it can modify
        public Stats stat1;
        public int stat1Level;
        public Stats stat2;
        public int stat2Level;
    }
}
