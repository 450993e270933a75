// Imported by RDialogueBox, RFoodGrab, RHotChocolate and RHotChocolateRotator; nothing in it is used.
namespace LP {
}
