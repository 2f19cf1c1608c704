/*
 * Pairs a downtime reason id with a duration in seconds.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SplittedReason
    {
        public long DurationSeconds { get; set; }

        public long ReasonId { get; set; }
    }
}
