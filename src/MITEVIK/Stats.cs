namespace MITEVIK {
  /// <summary>
  /// Stats a card or modifier raises; the key of the equipped-modifier tally. NULL marks an unused second stat.
  /// </summary>
  public enum Stats {
    ENERGY,
    SLEEP,
    MOOD,
    BLOOD_PRESSURE,
    IMMUNITY,
    CONCENTRATION,
    NULL
  }
}
