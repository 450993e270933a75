// Imported by RStoreDialogue; nothing in it is used.
namespace Stores {
}
