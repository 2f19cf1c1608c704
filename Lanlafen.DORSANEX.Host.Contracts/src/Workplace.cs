namespace Lanlafen.DORSANEX.Host.Contracts
{
  /// <summary>
  /// Platform workplaces.
  /// </summary>
  public enum Workplace
  {
    /// <summary>
    /// Operator.
    /// </summary>
    Operator = 1,
    /// <summary>
    /// Master.
    /// </summary>
    Master = 3
  }
}
