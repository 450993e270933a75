/// <summary>
/// Names a food in the Inspector (RFood.FoodName).
/// </summary>
public enum FoodName {
	Apple,
	Broccoli,
	Eggplant,
	Pretzel,
	Pizza,
}
