namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Type of schedule.
/// </summary>
public enum ScheduleType
{
  /// <summary>
  /// Unknown.
  /// </summary>
  Unknown,

  /// <summary>
  /// External.
  /// </summary>
  External,

  /// <summary>
  /// Internal own.
  /// </summary>
  InternalOwn
}
