namespace MITEVIK {
  /// <summary>
  /// Difficulty of a run's minigames, raised every fifth game.
  /// </summary>
  public enum Difficulty {
    EASY,
    MEDIUM,
    HARD
  }
}
