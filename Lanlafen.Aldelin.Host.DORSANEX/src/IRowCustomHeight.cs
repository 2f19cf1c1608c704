namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Grid columns contract
/// </summary>
public interface IRowCustomHeight
{
  /// <summary>
  /// Custom row height in px
  /// </summary>
  int? RowCustomHeight { get; }
}
