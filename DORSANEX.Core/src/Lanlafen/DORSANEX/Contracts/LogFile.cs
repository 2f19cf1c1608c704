namespace Lanlafen.DORSANEX.Contracts;

/// <summary>
/// LogFile
/// </summary>
public class LogFile
{
    /// <summary>
    /// FileName
    /// </summary>
    public string FileName { get; set; }
    /// <summary>
    /// ModifiedDate
    /// </summary>
    public DateTimeOffset ModifiedDate { get; set; }
}
