using DORSANEX.Core.Contracts;

namespace DORSANEX.Core.Cleaning;

/// <summary>
/// Grid row: stored fields plus in-memory run state.
/// </summary>
public class ClearSettingViewModel : IIdContainer
{
    public long Id { get; set; }

    /// <summary>
    /// Contains the raw key after mapping and the localized name once the grid is built.
    /// </summary>
    public required string EntityName { get; set; }

    /// <summary>
    /// Days.
    /// </summary>
    public int Days { get; set; }

    /// <summary>
    /// Max record count.
    /// </summary>
    public int? MaxRecordCount { get; set; }

    /// <summary>
    /// Is enabled.
    /// </summary>
    public bool Enabled { get; set; }

    /// <summary>
    /// True only while a cleanup for this data type is running in this process.
    /// </summary>
    public bool InProgress { get; set; }

    public ClearResult? ClearResult { get; set; }
}
