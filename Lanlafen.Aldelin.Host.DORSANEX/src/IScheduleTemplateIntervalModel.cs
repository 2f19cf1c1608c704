namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Interface of the <see cref="IScheduleTemplateIntervalModel"/> type.
/// </summary>
public interface IScheduleTemplateIntervalModel
{
  /// <summary>
  /// Interval start offset.
  /// </summary>
  public TimeSpan Start {get; set;}

  /// <summary>
  /// Interval end offset.
  /// </summary>
  public TimeSpan End {get; set;}

  /// <summary>
  /// Linked shift id.
  /// </summary>
  public long ShiftId {get; set;}
}
