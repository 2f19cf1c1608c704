namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Type of owner for schedule.
/// </summary>
public enum ScheduleOwnerType
{
  /// <summary>
  /// Unknown owner type.
  /// </summary>
  Unkwnown,

  /// <summary>
  /// Equipment owner type.
  /// </summary>
  Equipment,

  /// <summary>
  /// Department owner type.
  /// </summary>
  Department,

  /// <summary>
  /// Site owner type.
  /// </summary>
  Site,

  /// <summary>
  /// Enterprise owner type.
  /// </summary>
  Enterprise
}
