namespace Lanlafen.Aldelin.Host.Base {
  /// <summary>
  /// Assertion condition type
  /// </summary>
  public enum AssertionConditionType
  {
    /// <summary>
    /// Assert is true
    /// </summary>
    IS_TRUE = 0,
    /// <summary>
    /// Assert is false
    /// </summary>
    IS_FALSE = 1,
    /// <summary>
    /// Assert is null
    /// </summary>
    IS_NULL = 2,
    /// <summary>
    /// Assert is not null
    /// </summary>
    IS_NOT_NULL = 3,
  }

}
