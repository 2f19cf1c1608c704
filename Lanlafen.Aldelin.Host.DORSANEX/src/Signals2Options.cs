/*
 * Optional timing and debug settings for the signals worker; null leaves a setting unset.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class Signals2Options
{
    public int? DelaySignalsWorkerMilliseconds { get; set; }
    public bool? IsDebugMode { get; set; }
    public int? StopTimeoutMilliseconds { get; set; }
    public int? StartTimeoutMilliseconds { get; set; }
}
