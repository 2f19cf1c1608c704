/*
 * Plain pair of a reason id and a duration counted in seconds.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SplitReason
    {
        public long DurationSeconds { get; set; }
        public long ReasonId { get; set; }
    }
}
