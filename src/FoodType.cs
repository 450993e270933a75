/// <summary>
/// Food group of a food; the names are shown to the player in Sky Divers' tip.
/// </summary>
public enum FoodType {
	Fruit,
	Vegetable,
	Grain,
	Protein,
	Dairy,
}
