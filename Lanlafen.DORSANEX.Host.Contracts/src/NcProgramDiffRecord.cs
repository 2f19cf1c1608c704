namespace Lanlafen.DORSANEX.Host.Contracts
{
  using Newtonsoft.Json;
  using Swashbuckle.AspNetCore.Annotations;
  using Lanlafen.DORSANEX.FileManager;

  /// <summary>
  /// Difference result.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class ProgramDiffDto
  {
    /// <summary>
    /// Before diff.
    /// </summary>
    public string? LeftHtml { get; set; }
    /// <summary>
    /// Differences.
    /// </summary>
    [SwaggerSchema(Nullable = false)]
    public TextDiff[]? LeftHtmlDiffs { get; set; }

    /// <summary>
    /// After diff.
    /// </summary>
    public string? RightHtml { get; set; }
    /// <summary>
    /// Differences.
    /// </summary>
    [SwaggerSchema (Nullable = false)]
    public TextDiff[]? RightHtmlDiffs { get; set; }

    /// <summary>
    /// Haw many differences was found.
    /// </summary>
    public int DiffCount { get; set; }
  }

  /// <summary>
  /// Record to be used in <see cref="ProgramDiffDto"/>.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class TextDiff
  {
    /// <summary>
    /// Rows count related to this operation.
    /// </summary>
    public int RowsCount { get; set; }
    /// <summary>
    /// Operation to be done.
    /// </summary>
    [SwaggerSchema(Nullable = false)]
    public Operation Operation { get; set; } = default!;
  }
}
