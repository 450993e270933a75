/*
 * Holds three bulb objects, a gem bulb, and their lit and unlit sprites for other code to swap; it
 * has no behavior of its own.
 */
using UnityEngine;

namespace MITEVIK
{
    public class RBulbGroup : MonoBehaviour
    {
        public GameObject bulb1;
        public GameObject bulb2;
        public GameObject bulb3;
        public GameObject gemBulb;

        public Sprite unlitBulb;
        public Sprite litBulb;
        public Sprite unlitGem;
        public Sprite litGem;
    }
}
