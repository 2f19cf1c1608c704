namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Interface <see cref="IShiftNameModel"/>.
/// </summary>
public interface IShiftNameModel : IModelWithId
{
  /// <summary>
  /// Name.
  /// </summary>
  string Name { get; set; }

  /// <summary>
  /// Color.
  /// </summary>
  string Color { get; set; }

  /// <summary>
  /// Is default.
  /// </summary>
  bool IsDefault { get; set; }

  /// <summary>
  /// Is the shift working time.
  /// </summary>
  bool IsWorkingTime { get; set; }
}
