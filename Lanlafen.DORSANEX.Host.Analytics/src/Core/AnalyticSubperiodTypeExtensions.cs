using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Analytics.Core
{
  /// <summary>
  /// The subperiod counterpart of the host's FilterPeriodTypeExtensions.IsWholeNumberOfDays, written from
  /// WorkloadWithProductionAnalytic's call.
  /// </summary>
  public static class AnalyticSubperiodTypeExtensions
  {
    /// <summary>
    /// Steps of a day or longer, and Default (the whole period as one step), are whole days; hour and
    /// minute steps are not.
    /// </summary>
    public static bool IsWholeNumberOfDays(this AnalyticSubperiodType subperiodType) =>
      subperiodType switch
      {
        AnalyticSubperiodType.Month => true,
        AnalyticSubperiodType.Quarter => true,
        AnalyticSubperiodType.Week => true,
        AnalyticSubperiodType.Day => true,
        AnalyticSubperiodType.Default => true,
        _ => false,
      };
  }
}
