namespace MITEVIK {
  /// <summary>
  /// Card rarity. The values index the rarity-ordered template and folder arrays, so COMMON..LEGENDARY
  /// are 0..3; NULL means any rarity.
  /// </summary>
  public enum Rarity {
    COMMON = 0,
    UNCOMMON = 1,
    RARE = 2,
    LEGENDARY = 3,
    NULL = -1
  }
}
