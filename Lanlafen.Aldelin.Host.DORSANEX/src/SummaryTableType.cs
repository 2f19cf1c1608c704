/*
 * Defines three summary table choices, numbered explicitly from one.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// A default-initialized value is zero, which names no member.
  /// </summary>
  public enum SummaryTableType
  {
    ShowProductRelease  = 1,

    GroupByProduct      = 2,

    GroupByProductStatus = 3
  }
}
