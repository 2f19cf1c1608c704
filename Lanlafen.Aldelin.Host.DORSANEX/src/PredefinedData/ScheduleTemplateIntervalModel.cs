namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

/// <summary>
/// Model for inserting into the DB static data.
/// </summary>
internal class ScheduleTemplateIntervalModel
{
  /// <summary>
  /// Interval start offset.
  /// </summary>
  internal TimeSpan Start { get; set; }

  /// <summary>
  /// Interval end offset.
  /// </summary>
  internal TimeSpan End { get; set; }

  /// <summary>
  /// Linked shift Guid.
  /// </summary>
  internal Guid ShiftGuid { get; set; }
}
