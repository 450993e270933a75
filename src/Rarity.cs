/// <summary>
/// Card rarity of the older store; the names are the card and mod library folder keys
/// (CardLibrary.rarityFolderNames), so ToString() gives the key.
/// </summary>
public enum Rarity {
	Common,
	Uncommon,
	Rare,
	Legendary,
}
