/*
 * Attempt count and delay in milliseconds, with defaults of 5 and 200, bound from the Reprocess
 * section.
 */
namespace DORSANEX.Audit.Options;

public class ReprocessOptions
{
    public int Attempts { get; init; } = 5;
    public int DelayMilliseconds { get; init; } = 200;
}
