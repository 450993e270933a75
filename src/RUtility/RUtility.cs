// Imported by Hydrate, PBJCrossFire and PizzaRace; nothing in it is used.
namespace RUtility {
}
