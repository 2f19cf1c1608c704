namespace Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

/// <summary>
/// Model for inserting into the DB static data.
/// </summary>
internal class ShiftTypeModel
{
  /// <summary>
  /// Static Guid.
  /// </summary>
  internal Guid Guid { get; set; }

  /// <summary>
  /// Shift color.
  /// </summary>
  internal string Color { get; set; }

  /// <summary>
  /// Is default shift for alternative shifts.
  /// </summary>
  internal bool IsDefault { get; set; }

  /// <summary>
  /// Is shift is a working.
  /// </summary>
  internal bool IsWorkingTime { get; set; }

  /// <summary>
  /// Shift name.
  /// </summary>
  internal LanguageValuesModel Name { get; set; }
}
