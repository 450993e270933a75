namespace MITEVIK {
  /// <summary>
  /// Richard's faces, in the order of his expressions sprite array.
  /// </summary>
  public enum ExpressionType {
    DEFAULT,
    EMBARRASSED,
    EVIL,
    EXCITED
  }
}
