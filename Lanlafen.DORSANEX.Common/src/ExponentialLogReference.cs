/*
 * Tracks one repeated error: a random reference id, the first-seen time and an occurrence count.
 * It also holds a template extended with three placeholders for those values and decides which
 * repeats get logged.
 */
namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Reference for exponential logging strategy
/// </summary>
public class ExponentialLogReference
{
    public Guid Reference { get; }

    public ExponentialLogReference(string originalTemplate)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(originalTemplate, nameof(originalTemplate));
        Reference = Guid.NewGuid();
        FirstAppearenceTime = DateTimeOffset.Now;
        Template = originalTemplate + " [reference: {reference}, timestamp: {firstAppearenceTime}, counter: {currentCounter}]";
    }

    /// <summary>
    /// Gets the time of first occurence of exception
    /// </summary>
    public DateTimeOffset FirstAppearenceTime { get; }

    /// <summary>
    /// Gets the counter for the same error
    /// </summary>
    public ushort SameErrorCount { get; private set; } = 1;

    /// <summary>
    /// The template with addition
    /// </summary>
    public string Template { get; }

    /// <summary>
    /// Increments the count, then shifts a copy right while doubling iterator to find the largest
    /// power of two not above the count. For example, 5 gives 4 and returns false, while 8 gives 8
    /// and returns true, so logging happens at counts 2, 4, 8 and 16. After 65535 the count wraps
    /// to 0, which returns false.
    /// </summary>
    public bool ShouldLog()
    {
        SameErrorCount++;
        ushort value = SameErrorCount;
        var iterator = 1;
        while (value > 1)
        {
            value >>= 1;
            iterator <<= 1;
        }
        return iterator == SameErrorCount;
    }
}
