using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Причина приостановки выполнения.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class OperationSuspendReasonDto
  {
    /// <summary>
    /// Название причины приостановки выполнения операции.
    /// </summary>
    public string ReasonName { get; set; } = null!;
    /// <summary>
    /// Цвет причины приостановки выполнения операции.
    /// </summary>
    public string ReasonColor { get; set; } = null!;
  }
}
