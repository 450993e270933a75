/*
 * Holds a challenge card reference; its Awake does nothing.
 */
using UnityEngine;

namespace MITEVIK
{
    public class RChallenges : MonoBehaviour
    {
        public GameObject challengeCard;

        private void Awake()
        {
        }
    }
}
