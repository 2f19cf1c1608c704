using System;

namespace Lanlafen.DORSANEX.Common
{
  /// <summary>
  /// Defines limits for report retention.
  /// </summary>
  public class ReportRetentionOptions
  {
    /// <summary>
    /// Defines a limit for number of stored reports per user.
    /// </summary>
    /// <remarks>Default value is 100.</remarks>
    public int MaxStoredReports { get; set; } = 100;

    /// <summary>
    /// Defines a timeout, in seconds, after which a report should be deleted.
    /// </summary>
    /// <remarks>Default value is 60.</remarks>
    public int ReportTimeoutSeconds { get; set; } = 60;
    
    /// <summary>
    /// Defines a timeout, in minutes, after which a pending report file should be deleted.
    /// </summary>
    /// <remarks>Default value is 60.</remarks>
    public int PendingFileTimeoutMinutes { get; set; } = 60;
    
    /// <summary>
    /// Defines a timeout, in seconds, of delay before previous pending report file will be deleted.
    /// </summary>
    /// <remarks>Default value is 10.</remarks>
    public int PendingFileRemoveDelaySeconds { get; set; } = 10;

    /// <summary>
    /// Provides post configuration of instance.
    /// </summary>
    /// <param name="options">Options instance</param>
    public static void PostConfigure(ReportRetentionOptions options)
    {
      // The delay is clamped to between 10 and 3600 seconds. For example, 0 becomes 10 and 7200
      // becomes 3600. The other limits are used unchanged.
      options.PendingFileRemoveDelaySeconds = Math.Clamp(options.PendingFileRemoveDelaySeconds, 10, 3600);
    }
  }
}
