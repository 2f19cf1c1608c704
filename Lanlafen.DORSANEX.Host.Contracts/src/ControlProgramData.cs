namespace Lanlafen.DORSANEX.Host.Contracts
{
  /// <summary>
  /// Control program data status.
  /// </summary>
  public enum ControlProgramDataStatus
  {
    /// <summary>
    /// Data is available.
    /// </summary>
    Text = 0,
    /// <summary>
    /// Error occurs while data listing.
    /// </summary>
    Error = 1
  }

  /// <summary>
  /// Control program data.
  /// </summary>
  public class ControlProgramData
  {
    /// <summary>
    /// Data listing status.
    /// </summary>
    public ControlProgramDataStatus Status { get; set; } = default!;

    /// <summary>
    /// Control program.
    /// </summary>
    public string Text { get; set; } = default!;
  }
}
