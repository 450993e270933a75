/*
 * Holds the ModifierType that RGame.applyMod reads to change lives or multipliers.
 */
using UnityEngine;

public class RModifier : MonoBehaviour {

    public ModifierType type;
}
