/*
 * Holds nullable limits for log retention; the file count limit has no default.
 */
namespace DORSANEX.Core.Logging;

public class LogRetentionOptions
{
    public int? RetainedFileCountLimit { get; set; }

    /// <summary>
    /// 5 MiB plus 90 KiB: 5,242,880 + 92,160 = 5,335,040 bytes.
    /// </summary>
    public int? FileSizeLimitBytes { get; set; } = 5 * 1024 * 1024 + 90 * 1024;

    public int? RetainedFileTimeLimitDays { get; set; } = 31;
}
