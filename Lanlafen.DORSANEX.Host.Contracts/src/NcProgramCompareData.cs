namespace Lanlafen.DORSANEX.Host.Contracts
{
  /// <summary>
  /// NC program to be compared.
  /// </summary>
  public class NcProgramCompareData
  {
    /// <summary>
    /// Prepared program from WEB.
    /// </summary>
    public ControlProgramData Planned { get; set; } = default!;
    /// <summary>
    /// Actually loaded program.
    /// </summary>
    public ControlProgramData Actual { get; set; } = default!;
    /// <summary>
    /// Diff list.
    /// </summary>
    public string? DiffHtml { get; set; }
  }
}
