using DORSANEX.Core.Contracts;

namespace DORSANEX.Core.Cleaning;

/// <summary>
/// Editable fields of a setting; the data type it targets cannot be changed through this model.
/// </summary>
public class ClearSettingInputModel : IIdContainer
{
    public long Id { get; set; }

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
}
