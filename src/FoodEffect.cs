/*
 * Seven kinds of effect a food item can produce.
 */
using UnityEngine;

public enum FoodEffect {
	Happiness,
	Energy,
	Sleep,
	Immunity,
	Concentration,
	BloodPressure,
	StressRelief,
}
