/*
 * Moves a particle system's renderer onto the chosen sorting layer and order once, at Awake, so it
 * draws alongside sprites.
 */
using UnityEngine;

namespace MITEVIK {
    public class RParticleSorter : MonoBehaviour {
        public ParticleSystem ps;
        public string sortingLayerName;
        public int sortingOrder;
        
        public void Awake() {
            ps.GetComponent<Renderer>().sortingLayerName = this.sortingLayerName;
            ps.GetComponent<Renderer>().sortingOrder = this.sortingOrder;
        }
    }
}
